/*
 * Player data kept in PlayerPrefs. The constructor reads the saved ruby count, loads the unlocked
 * faction ids and their minions, picks a random flag and unlocks factions 0 to 2 when none are
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// represents a player and stores additional unlocking data
public class Player : PlayerBase
{
    public Player():base()
    {
        ruby = PlayerPrefs.GetInt("coin",0);
        LoadUnlockedFactions();
        // Random.Range with integers excludes the maximum, so FlagID is 1 to 4.
        FlagID = UnityEngine.Random.Range(1, 5);
        CreatePlayerData();
    }

    // unlock the three first factions at game start
    private void CreatePlayerData()
    {
        if (unlockedFaction.Count <= 0)
        {
            UnlockFaction(0);
            UnlockFaction(1);
            UnlockFaction(2);
        }
    }

    // unlock a specific faction
    public void UnlockFaction(int value)
    {
        if (!unlockedFaction.Contains(value))
        {
            // The stored value is rewritten as the known ids plus the new one, e.g. {0,1} and 2
            // give "0,1,2". It is then read back, so both lists match PlayerPrefs.
            string data = string.Empty;
            foreach (var i in unlockedFaction)
            {
                data += (i + ",");
            }
            data += value;
            PlayerPrefs.SetString("UnlockedFactions", data);
            LoadUnlockedFactions();
        }
    }

    // load unlocked factions from playerprefs and read corresponding minions
    public void LoadUnlockedFactions()
    {
        string[] factions = PlayerPrefs.GetString("UnlockedFactions").Split(',');
        List<string> allFactions = new List<string>(factions);
        unlockedFaction.Clear(); 
        foreach (var i in allFactions)
        {
            if (i.Trim() == string.Empty)
            {
                continue;
            }
            unlockedFaction.Add(int.Parse(i));
        }
        unlockedMinion.Clear();
        unlockedMinion = MinionIOManager.Instance.GetMinionsByFaction(allFactions);
    }
}
