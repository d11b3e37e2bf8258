/*
 * Walks the faction selector, the shop and the mission map from PlayerPrefs values set with Saved.
 * It checks what each screen offers, what it charges and what it stores. The faction test carries
 * its picks into a Game scene to inspect the action bar and spells, and the mission test carries a
 * quest choice through faction selection into the terrain.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectionTests : GameTest
{
    [Fact]
    public void FactionsDraggedIntoTheSlotsStartAGameWithTheirCards()
    {
        // Four unlocked factions give a page of three and a second page of one; with only two
        // slots filled there is no start button.
        Saved(0, "0,1,2,3");
        Run("click GameSelection", "click newgame");
        Assert.Null(Find("FactionSelection/StartButton"));
        Run("drag Faction1 Slot1", "drag Faction3 Slot2");
        Assert.True(Get<FactionButton>("Faction1").inSlot);
        Assert.Null(Find("FactionSelection/StartButton"));

        // On page 1 the first button shows faction 3 and there is no second button; pressing next
        // again keeps the page at 1.
        Run("click next");
        Assert.Equal(3, Get<FactionButton>("Faction1").associatedFaction);
        Assert.False(Get<FactionButton>("Faction1").inSlot);
        Assert.Null(Find("Faction2"));
        Run("click next");
        Assert.Equal(1, Common.factionSelect.Page);
        Assert.Contains("Canvas/DescBG/Text: Spirits and beasts of the deep forest.", Run("drag Faction1 Slot3", "look"));
        Assert.NotNull(Find("FactionSelection/StartButton"));
        Run("click prev");
        Assert.Equal(1, Get<FactionButton>("Faction2").associatedFaction);

        Run("click FactionSelection/StartButton");
        Assert.Equal("Game", Application.loadedLevelName);
        // The picks were 0 and 2 on page 0 (Faction1, Faction3) and 3 on page 1, stored in that
        // order; each faction adds its three minion cards to the bar in the same order.
        Assert.Equal(new[] { 0, 2, 3 }, Common.player.ChosenFaction);
        var cards = Find("Main Camera/ActionBar").transform.Cast<Transform>().Select(t => t.name).ToArray();
        Assert.Equal(new[] { "Footman_action", "Archer_action", "Paladin_action", "Imp_action", "Brute_action",
            "Warlock_action", "Wolf_action", "Dryad_action", "Treant_action" }, cards);
        Assert.Equal(new[] { 1, 3, 4, 5, 6, 7, 8 }, Common.player.Spells.Select(s => s.Id));
    }

    [Fact]
    public void FewerThanThreeFactionsCannotBePicked()
    {
        // With only two factions unlocked, a drag is refused and no third button exists, so a game
        // cannot start.
        Saved(0, "0,1");
        Run("click GameSelection", "click newgame", "drag Faction1 Slot1");
        Assert.False(Get<FactionButton>("Faction1").inSlot);
        Assert.Equal(0, FactionSelection.SelectedFactionCount);
        Assert.Null(Find("Faction3"));
    }

    [Fact]
    public void ShopPreviewsAndSellsFactions()
    {
        Run("click shop");
        Assert.Contains("Shop/CoinText: Coins: 0", Run("look"));
        Assert.Equal(3, Count("SoldEffectPermanent"));
        Run("click PageForward");
        Assert.Equal("Sylvan", Get<TextMesh>("Shop/ItemHolder/Item_0/name").text);
        Assert.Equal("100", Get<TextMesh>("Shop/ItemHolder/Item_0/price").text);
        Run("click PageForward");
        // A second PageForward keeps the page at 1, so paging stops at the last page.
        Assert.Equal(1, Common.shop.Page);

        Run("click Shop/ItemHolder/Item_0");
        Assert.Equal("Sylvan", Get<TextMesh>("PopUp/FactionName").text);
        Assert.Equal("Spirits and beasts of the deep forest.", Get<UnityEngine.UI.Text>("PopUp/Description").text);
        Assert.Equal(new[] { "Wolf", "Dryad", "Treant" }, new[] { 1, 2, 3 }.Select(i => Get<SpriteRenderer>("PopUp/Minion" + i).sprite.name));
        Assert.Equal("Entangle", Get<SpriteRenderer>("PopUp/Spell").sprite.name);
        Assert.Equal("Grove", Get<SpriteRenderer>("PopUp/Building").sprite.name);

        Run("click PopUp/Purchase");
        Assert.Equal("Not enough coin!", Get<TextMesh>("Shop/Message").text);
        // At 0 coins the price of 100 is refused; at 150 the purchase succeeds and leaves 50,
        // shown on the label and saved, and faction 3 is appended to the stored list.
        Common.player.Ruby = 150;
        Run("click PopUp/Purchase");
        Assert.Equal("Purchased!", Get<TextMesh>("Shop/Message").text);
        Assert.Equal("Shop/CoinText: Coins: 50", Run("look").Split('\n').First(l => l.StartsWith("Shop/CoinText")).Trim());
        Assert.Null(Find("PopUp/Purchase"));
        Assert.Equal("0,1,2,3", PlayerPrefs.GetString("UnlockedFactions"));
        Assert.Equal(50, PlayerPrefs.GetInt("coin"));
        // The sold marker for the bought item appears only after the pop-up closes.
        Assert.Null(Find("Shop/ItemHolder/Item_0/SoldEffectPermanent"));
        Run("click PopUp/Close");
        Assert.Null(Find("PopUp"));
        Assert.NotNull(Find("Shop/ItemHolder/Item_0/SoldEffectPermanent"));

        Run("click PageBack", "click Shop/ItemHolder/Item_1");
        Assert.Null(Find("PopUp/Purchase"));
        // An owned faction opens without a Purchase button, and calling UnlockFaction directly
        // still returns false.
        Assert.False(Common.shop.UnlockFaction(1, 0));
        Assert.Equal("Already purchased!", Get<TextMesh>("Shop/Message").text);
    }

    [Fact]
    public void MissionMapUnlocksRegionsAndStartsQuests()
    {
        Saved(250);
        Run("click GameSelection", "click Mission");
        Assert.Equal("MissionSelector", Application.loadedLevelName);
        Assert.Null(Find("Mission2/Lock"));
        Assert.NotNull(Find("Mission3/Lock"));

        // Unlocking region 3 takes 200 of the 250 saved rubies and stores quest_3 as 1; region 4
        // then fails on the 50 left, and its message clears after three seconds.
        Run("click Mission3");
        Assert.NotNull(Find("UnlockQuest"));
        Run("click UnlockQuest");
        Assert.Null(Find("Mission3/Lock"));
        Assert.Equal(50, Common.player.Ruby);
        Assert.Equal(1, PlayerPrefs.GetInt("quest_3"));

        Run("click Mission4", "click UnlockQuest");
        Assert.Equal("Not enough ruby!", Get<TextMesh>("Message").text);
        Run("wait 3.1");
        Assert.Equal("", Get<TextMesh>("Message").text);

        // A quest starts only in the selected region; selecting a region scales it to 1.5 and
        // selecting another resets it to 1.
        Run("click Mission2/Quest1");
        Assert.Null(Find("StartQuest"));
        Run("click Mission2");
        Assert.Equal(1.5f, Find("Mission2").transform.localScale.x);
        Run("click Mission3");
        Assert.Equal(1f, Find("Mission2").transform.localScale.x);
        Run("click Mission3/Quest2", "click StartQuest");
        Assert.Equal("FactionSelector", Application.loadedLevelName);
        Assert.True(Common.IsCampaignMode);
        Assert.Equal(3, Common.MissionID);
        Assert.Equal(2, Common.QuestID);

        Run("drag Faction1 Slot1", "drag Faction2 Slot2", "drag Faction3 Slot3", "click FactionSelection/StartButton");
        // The chosen mission is passed on to PixelTerrain when the game starts.
        Assert.Equal(3, PixelTerrain.MissionID);
    }
}
