/*
 * The computer opponent. On construction it gets its own AI, a random flag, three random factions
 * with their castables, and three random starting actions. UpdateTime counts the per-action delays
 * down, and SmackTalk posts a generated taunt to Messenger when the settings allow it.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Enemy : PlayerBase {
    private SmackTalk smackTalk;
    private AI ai;
    private int[] actions = new int[3];
    private float[] actionDelay = new float[3];

    public AI Ai {
        get {
            return ai;
        }
    }

    public List<int> AvailableMinions {
        get { return chosenMinions; }
    }

    public Enemy() {
        ai = new AI();
        // Random.Range with ints excludes the upper bound, so the flag is 5, 6 or 7.
        FlagID = Random.Range(5, 8);
        smackTalk = new SmackTalk();
        RandomFactions();
        GenerateCastables();

        for (int i = 0; i < 3; i++) {
            actions[i] = RandomAction.Id;
        }
    }

    public void RandomFactions() {
        var chosenFactions = new List<int>();

        // Each of the three picks is independent, so the same faction can come up more than once.
        for (int i = 0; i < 3; i++) {
            int ran = Random.Range(0, FactionIOManager.Instance.DataCount);
            chosenFactions.Add(ran);
        }

        ChosenFaction = chosenFactions;
    }

    /// <summary>
    /// Only positive delays are reduced, and one step can take a delay below zero.
    /// </summary>
    public void UpdateTime(float time) {
        for (int i = 0; i < actionDelay.Count(); i++) {
            if (actionDelay[i] > 0) {
                actionDelay[i] -= time;
            }
                
        }
    }

    public void SmackTalk(SmackTalkType type) {
        if(!GeneralSettings.SmackTalkEnabled) {
            return;
        }

        //Only if setting is turned on
        if(type == SmackTalkType.enemyMinionDied || type == SmackTalkType.playerMinionDied) {
            if (!Common.gameManager.SmackTalkEnabled) {
                return;
            }
        }

        // A minion-death taunt switches the game manager's flag off, so the next such taunt is
        // muted until that flag is set again.
        if(type == SmackTalkType.enemyMinionDied || type == SmackTalkType.playerMinionDied) {
            Common.gameManager.SmackTalkEnabled = false;
        }

        Messenger.Message = smackTalk.GenerateText(type);
    }
}
