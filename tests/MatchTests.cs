/*
 * Runs whole matches through the input commands inherited from GameTest and checks how they end: a
 * campaign win at ten points with its ruby payout, saved coin and quest mark, a loss when the
 * enemy reaches ten, and taunt messages after kills. Each test sets scores, grids or settings
 * directly, then lets frames run with waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    [Fact]
    public void TenPointsWinPaysRubiesAndMarksTheCampaignQuest()
    {
        Run("click GameSelection", "click Mission", "click Mission2", "click Mission2/Quest1", "click StartQuest",
            "drag Faction1 Slot1", "drag Faction2 Slot2", "drag Faction3 Slot3", "click FactionSelection/StartButton", "wait 1",
            "click Main Camera/StartTurn");
        // With the enemy AI grid emptied and the score at 9, the player is one point short; the
        // unit placed next, nudged half a unit along x, takes the score to 10 within the 0.1
        // second wait.
        System.Array.Clear(Common.enemy.Ai.EnemyGrid);
        Common.player.Score = 9;
        Assert.Null(Find("EndScreen"));
        Place(7, Owner.player, 2, 15).GO.transform.position += new Vector3(0.5f, 0, 0);
        Run("wait 0.1");
        Assert.Equal(10, Common.player.Score);
        Assert.True(Common.gameEnded);
        Assert.Contains("Main Camera/EndScreen/Text: You won!", Run("look"));
        // Ruby and the saved coin both equal the win bonus, so the payout starts from zero and is
        // stored in PlayerPrefs at once.
        Assert.Equal(GeneralSettings.WinRubyBonus, Common.player.Ruby);
        Assert.Equal(GeneralSettings.WinRubyBonus, PlayerPrefs.GetInt("coin"));
        Assert.Equal(0.1f, Get<AudioSource>("Music").volume);

        // The first end screen click keeps the Game scene; a click loads the main menu only after
        // a 2 second wait.
        Run("click Main Camera/EndScreen");
        Assert.Equal("Game", Application.loadedLevelName);
        Run("wait 2", "click Main Camera/EndScreen");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Run("click GameSelection", "click Mission");
        // Only the quest that was played gets the completed texture, and its neighbour stays
        // untextured.
        Assert.Equal("QuestCompleted", Get<MeshRenderer>("Mission2/Quest1").material.mainTexture.name);
        Assert.Null(Get<MeshRenderer>("Mission2/Quest2").material.mainTexture);
    }

    [Fact]
    public void TenEnemyPointsLoseAndPayLess()
    {
        StartEmptyTurn();
        PixelMinion footman = Place(1, Owner.player, 1, 5);
        Common.enemy.Score = 10;
        Run("wait 0.1");
        Assert.Contains("Main Camera/EndScreenLose/Text: You lost!", Run("look"));
        Assert.Equal(GeneralSettings.LooseRubyBonus, Common.player.Ruby);
        // After the loss, units stop: the footman's x position is unchanged a second later and its
        // state is idle.
        float x = footman.GO.transform.position.x;
        Run("wait 1");
        Assert.Equal(x, footman.GO.transform.position.x);
        Assert.Equal(InteractableState.idle, footman.State);
    }

    [Fact]
    public void SmackTalkSpeaksWhenEnabled()
    {
        StartEmptyTurn();
        Run("wait 3.1");
        Place(1, Owner.player, 1, 5).RecieveDamage(100, null);
        Run("wait 0.1");
        // Smack talk starts off, so a player death leaves the messenger empty.
        Assert.Equal("", Messenger());

        GeneralSettings.SmackTalkEnabled = true;
        Place(4, Owner.enemy, 2, 5).RecieveDamage(100, null);
        Run("wait 0.1");
        string line = Messenger();
        // Once it is enabled, an enemy death shows one of three lines, and a later player death
        // leaves that line unchanged.
        Assert.Contains(line, new[] { "I have plenty more.", "A small loss.", "You will pay for that!" });
        Place(1, Owner.player, 1, 5).RecieveDamage(100, null);
        Run("wait 0.1");
        Assert.Equal(line, Messenger());
    }

    string Messenger() => Get<UnityEngine.UI.Text>("Main Camera/Messenger/Text").text;
}
