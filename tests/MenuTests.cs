/*
 * Clicks through the main menu, its panels and settings, and the ways out of the menu and the
 * match. After each step it checks scene names, visible labels, audio state and saved values.
 * Several tests leave a scene and come back to show that state survives the reload.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuShowsRubiesAndKeepsOneMenuMusic()
    {
        Saved(42);
        // The label reads 0 even though 42 rubies are saved; it shows 42 only after a round trip
        // through the shop, and coming back leaves exactly one playing menu music source.
        Assert.Contains("Canvas/Ruby: : 0", Run("look"));
        Run("click shop", "click menu");
        Assert.Contains("Canvas/Ruby: : 42", Run("look"));
        Assert.Equal(1, Count("MenuMusic"));
        Assert.True(Get<AudioSource>("MenuMusic").isPlaying);
    }

    [Fact]
    public void PanelsOpenAndClose()
    {
        Assert.Null(Find("Panel_newgameType"));
        Assert.Null(Find("Panel_Settings"));
        Run("click GameSelection");
        Assert.NotNull(Find("Panel_newgameType"));
        // Opening settings replaces the game type panel instead of stacking on it, while the
        // dialog button toggles its window open and shut.
        Run("click settings");
        Assert.Null(Find("Panel_newgameType"));
        Assert.NotNull(Find("Panel_Settings"));
        Run("click Panel_Settings/Window/Buttons/ClosePopUp");
        Assert.Null(Find("Panel_Settings"));
        Run("click dialog");
        Assert.NotNull(Find("Dialog"));
        Run("click dialog");
        Assert.Null(Find("Dialog"));
    }

    [Fact]
    public void SettingsToggleSoundAndSmackTalk()
    {
        Run("click settings", "click Panel_Settings/mute");
        // Mute switches AudioListener.volume between 0 and 1 and swaps the button caption.
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("Panel_Settings/mute/Text: Unmute", Run("look"));
        Run("click Panel_Settings/mute");
        Assert.Equal(1, AudioListener.volume);
        Assert.Contains("Panel_Settings/mute/Text: Mute", Run("look"));

        Run("click Panel_Settings/smackTalkSetting");
        Assert.True(GeneralSettings.SmackTalkEnabled);
        Assert.Contains("smackTalkSetting/Text: Disable SmackTalk", Run("look"));
        // This mutes again and reloads the menu through the shop; both captions keep their state.
        Run("click Panel_Settings/mute", "click shop", "click menu", "click settings");
        string shown = Run("look");
        Assert.Contains("smackTalkSetting/Text: Disable SmackTalk", shown);
        Assert.Contains("Panel_Settings/mute/Text: Unmute", shown);
        Run("click Panel_Settings/smackTalkSetting");
        Assert.False(GeneralSettings.SmackTalkEnabled);
        Assert.Contains("smackTalkSetting/Text: Enable SmackTalk", Run("look"));
    }

    [Fact]
    public void LeavingThroughMenuExitAndSocialLink()
    {
        StartSkirmish();
        Run("click Main Camera/menu");
        // The in-match menu button goes through the ads scene, which returns to MainMenu after
        // about three seconds.
        Assert.Equal("ads", Application.loadedLevelName);
        Run("wait 3.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);

        Assert.Contains("Open URL: https://www.facebook.com/examplegame", Run("click facebuke"));
        // The host still accepts commands after the link click, but refuses them once exit has
        // asked to quit.
        Assert.True(Host.Execute("look"));
        Run("click exit");
        Assert.True(Engine.QuitRequested);
        Assert.False(Host.Execute("look"));
    }

    [Fact]
    public void NewSkirmishLeadsToFactionSelectionWithFreshSides()
    {
        Player before = Common.player;
        Enemy enemyBefore = Common.enemy;
        Common.IsCampaignMode = true;
        Run("click GameSelection", "click newgame");
        Assert.Equal("FactionSelector", Application.loadedLevelName);
        // A new skirmish swaps in new player and enemy objects, turns campaign mode off and gives
        // the enemy three factions.
        Assert.NotSame(before, Common.player);
        Assert.NotSame(enemyBefore, Common.enemy);
        Assert.False(Common.IsCampaignMode);
        Assert.Equal(3, Common.enemy.ChosenFaction.Count);
    }

    [Fact]
    public void AdsSceneHasNoAdAndReturnsToTheMenu()
    {
        Application.LoadLevel("ads");
        Run("wait 0.1");
        Assert.Equal("ads", Application.loadedLevelName);
        Run("wait 3");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
