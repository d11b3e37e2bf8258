/*
 * Whole-game flow is driven through typed commands ("click", "drag", "wait", "look") from the base
 * class's Run, with the game state checked in between. The tests cover field and bar setup, paying
 * for and placing cards before a turn, wave-by-wave summoning, payouts and unlocks at turn end,
 * the character sheet, camera dragging, and sound objects. Messenger at the end reads the
 * on-screen message text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    [Fact]
    public void GameSetsUpTheFieldTheBarsAndTheEnemyWave()
    {
        StartSkirmish();
        // 64 tiles make 4 lanes of 16 columns, and Tile_15x3 is the last column of the last lane.
        Assert.Equal(64, Engine.LiveObjects().Count(g => g.GetComponent<Tile>() != null));
        Assert.NotNull(Find("PixelTerrain/Lane_3/Tile_15x3"));
        PixelInteractable[] units = Units();
        // The 8 buildings split 4 to each side, one per lane.
        Assert.Equal(8, units.Count(u => u.ObjectType == PixelObjectType.building));
        Assert.Equal(4, units.Count(u => u is PixelBuilding && u.ObjectOwner == Owner.enemy));
        Assert.Equal(8, units.Count(u => u.ObjectType == PixelObjectType.obstacle));
        Assert.Equal(4, units.Count(u => u.ObjectType == PixelObjectType.collectible));
        Assert.Equal("Flag0" + Common.player.FlagID, Get<UnityEngine.UI.Image>("Point/PlayerFlag").sprite.name);
        Assert.Equal("Flag0" + Common.enemy.FlagID, Get<UnityEngine.UI.Image>("Point/EnemyFlag").sprite.name);

        // Three chosen factions with three minions each give 9 action cards.
        Assert.Equal(9, Find("Main Camera/ActionBar").transform.childCount);
        // A "New Game Object" child marks a card that can't be played this turn: Archer and
        // Paladin carry it, Footman does not.
        Assert.Null(Find(Card("Footman")).transform.Find("New Game Object"));
        Assert.NotNull(Find(Card("Archer")).transform.Find("New Game Object"));
        Assert.NotNull(Find(Card("Paladin")).transform.Find("New Game Object"));
        // The spell bar is not found at its path before the turn starts, though TurnManager
        // already holds it with 7 cards.
        Assert.Null(Find("Main Camera/SpellBar"));
        Assert.Equal(7, TurnManager.Instance.spellBar.transform.childCount);
        Assert.Equal(24, Find("Spellbook/GridDisplay").transform.childCount);
        Assert.NotNull(Find("Main Camera/StartTurn"));

        // The enemy AI has already filled its grid with minions and spent its coin down below 10.
        Assert.Contains(Common.enemy.Ai.EnemyGrid.Cast<GridElementData>(), g => g != null && g.minionID > 0);
        Assert.True(Common.enemy.Coin < 10);
        // The player starts with 40 coin, as the counter shows.
        Assert.Contains("Main Camera/CoinCounter: 40", Run("look"));

        Tile evenLaneColumn2 = PixelTerrain.GetTile(0, 2).GetComponent<Tile>();
        evenLaneColumn2.IsTileEmpty();
        Common.pixelTerrain.RemoveObstacles();
        Assert.True(evenLaneColumn2.IsTileEmpty());
        Assert.False(PixelTerrain.GetTile(1, 2).GetComponent<Tile>().IsTileEmpty());
    }

    [Fact]
    public void PlacingMinionsChargesCoinOnlyForAPlayableCard()
    {
        StartSkirmish();
        // Placing a footman costs 10 (40 becomes 30) and stores minion id 1 and its sprite in the
        // grid slot.
        Run("drag " + Card("Footman") + " Spellbook/GridDisplay/Grid_0x0");
        Assert.Equal(30, Common.player.Coin);
        Assert.Equal(1, Get<GridElement>("Spellbook/GridDisplay/Grid_0x0").MinionID);
        Assert.Equal("Footman", Get<SpriteRenderer>("Spellbook/GridDisplay/Grid_0x0/Image").sprite.name);
        Assert.Contains("Main Camera/CoinCounter: 30", Run("look"));

        Run("drag " + Card("Paladin") + " Spellbook/GridDisplay/Grid_0x1");
        Assert.Equal("You can't play this minion this turn!", Messenger());
        Common.player.Coin = 5;
        // With 5 coin the skeleton can't be placed, so the slot stays at -1; the footman card is
        // also dropped on a bare screen point.
        Run("drag " + Card("Skeleton") + " Spellbook/GridDisplay/Grid_0x1", "drag " + Card("Footman") + " 640,360");
        Assert.Equal(-1, Get<GridElement>("Spellbook/GridDisplay/Grid_0x1").MinionID);
        Common.player.Coin = 30;
        // After the turn starts, even with 30 coin and the action bar shown again, a minion can't
        // be placed: coin stays 30, and the earlier spell drop left mana at 20.
        Run("click Main Camera/StartTurn", "drag Main Camera/SpellBar/_action#1 Spellbook/GridDisplay/Grid_0x1");
        Common.player.Coin = 30;
        TurnManager.Instance.actionBar.SetActive(true);
        Run("drag " + Card("Skeleton") + " Spellbook/GridDisplay/Grid_0x1");
        Assert.Equal(-1, Get<GridElement>("Spellbook/GridDisplay/Grid_0x1").MinionID);
        Assert.Equal(30, Common.player.Coin);
        Assert.Equal(20, Common.player.Mana);
    }

    [Fact]
    public void StartingTheTurnSummonsBothSidesWaveByWave()
    {
        StartSkirmish();
        // The first number of a grid slot is the lane and the second is the wave, so Grid_2x1
        // summons in lane 2 in the second wave.
        Run("drag " + Card("Footman") + " Spellbook/GridDisplay/Grid_0x0", "drag " + Card("Skeleton") + " Spellbook/GridDisplay/Grid_2x1");
        Run("wait 2", "click Main Camera/StartTurn");
        Assert.Null(Find("Main Camera/StartTurn"));
        Assert.Null(Find("Main Camera/ActionBar"));
        Assert.NotNull(Find("Main Camera/SpellBar"));
        Assert.Equal("Turn started", Messenger());
        // Right after the start, only the first wave has come out on each side; the enemy's count
        // matches its grid entries in column 0.
        Assert.Equal(new[] { "Footman" }, Common.gameManager.playerMinions.Select(m => m.name));
        Assert.Equal(0, Common.gameManager.playerMinions[0].GetComponent<PixelMinionView>().Controller.Lane);
        int enemyFirstWave = Common.enemy.Ai.EnemyGrid.Cast<GridElementData>().Count(g => g != null && g.col == 0);
        Assert.Equal(enemyFirstWave, Common.gameManager.enemyMinions.Count);
        Run("wait 3");
        // Null entries are skipped before the names are compared.
        Assert.Equal(new[] { "Footman", "Skeleton" }, Common.gameManager.playerMinions.Where(m => m != null).Select(m => m.name));
        Assert.Equal(2, Common.gameManager.playerMinions[1].GetComponent<PixelMinionView>().Controller.Lane);
    }

    [Fact]
    public void TurnEndPaysLiftsLocksAndStartsTheNextPreTurn()
    {
        StartEmptyTurn();
        // Destroying lane 0's enemy tower plus the imp's run and the gold pickup set up each
        // payout checked below.
        Common.gameManager.interactableInGame[0].First(u => u.ObjectOwner == Owner.enemy).RecieveDamage(1000, null);
        new PixelCollectible(PixelTerrain.GetTile(0, 12), PixelCollectibleType.gold);
        Place(7, Owner.player, 0, 11);
        Run("wait 5");
        Assert.Equal(1, Common.player.Score);
        Assert.Equal(Owner.player, TurnManager.Instance.lanesWin[0]);
        Assert.True(WaitFor(() => TurnManager.Instance.TurnCount == 1, 18));
        Run("wait 0.1");
        Assert.True(TurnManager.Instance.Paused);
        // After turn end, coin is 40 plus the round pay, the lane win, the 10 gold picked up and
        // the tower bonus.
        Assert.Equal(40 + GeneralSettings.goldPerRound + GeneralSettings.GoldForLaneWin + 10 + GeneralSettings.GoldForTower, Common.player.Coin);
        Assert.Equal(20 + GeneralSettings.manaPerRound, Common.player.Mana);
        // The archer becomes playable on the next turn, while the paladin stays locked.
        Assert.Null(Find(Card("Archer")).transform.Find("New Game Object"));
        Assert.NotNull(Find(Card("Paladin")).transform.Find("New Game Object"));
        Assert.NotNull(Find("Main Camera/StartTurn"));
        Assert.Equal("Turn ended", Messenger());
        // The field gets its 8 obstacles back for the next pre-turn.
        Assert.Equal(8, Units().Count(u => u.ObjectType == PixelObjectType.obstacle));
    }

    [Fact]
    public void TurnsGoOnWhenNothingIsLeftToRemoveAtTheirEnd()
    {
        StartEmptyTurn();
        for (int turn = 1; turn <= 3; turn++)
        {
            // Each round waits for its turn to end, then clears the enemy grid and every obstacle,
            // so the next turn must start with nothing to remove.
            Assert.True(WaitFor(() => TurnManager.Instance.TurnCount == turn, 20));
            System.Array.Clear(Common.enemy.Ai.EnemyGrid);
            foreach (PixelInteractable obstacle in Units().Where(u => u.ObjectType == PixelObjectType.obstacle))
            {
                obstacle.Destroy();
            }
            Run("wait 0.1");
            Assert.NotNull(Find("Main Camera/StartTurn"));
            Run("click Main Camera/StartTurn");
        }
    }

    [Fact]
    public void CharacterSheetShowsThePickedMinion()
    {
        StartSkirmish();
        Assert.Null(Find("Main Camera/CharacterSheet"));
        Run("click " + Card("Archer"));
        // Clicking the locked Archer card leaves the info name empty, while the Footman card fills
        // it.
        Assert.Contains("Main Camera/Info/Name: \n", Run("look"));
        Run("click " + Card("Footman"));
        Assert.Contains("Main Camera/Info/Name: Footman", Run("look"));
        // Clicking Info opens the sheet with the footman's stats, and clicking it again closes it.
        Run("click Main Camera/Info");
        string shown = Run("look");
        Assert.Contains("Main Camera/CharacterSheet/Name: Footman", shown);
        Assert.Contains("Main Camera/CharacterSheet/HP: hp: 30", shown);
        Assert.Contains("Main Camera/CharacterSheet/Damage: damage: 4", shown);
        Assert.Contains("Main Camera/CharacterSheet/Traits: demonslayer", shown);
        Run("click Main Camera/Info");
        Assert.Null(Find("Main Camera/CharacterSheet"));
    }

    [Fact]
    public void CameraDragsAlongTheFieldWithinItsLimits()
    {
        StartSkirmish();
        Transform camera = Find("Main Camera").transform;
        // The camera starts at x -30; dragging the first tile to screen x 540 moves it to -22, to
        // x 100 moves it to -0.7, and to x 1280 brings it back to -30.
        Assert.Equal(-30, camera.position.x, 2);
        Run("drag PixelTerrain/Lane_0/Tile_0x0 540,360");
        Assert.Equal(-22, camera.position.x, 2);
        Run("drag PixelTerrain/Lane_0/Tile_0x0 100,360");
        Assert.Equal(-0.7f, camera.position.x, 2);
        Run("drag PixelTerrain/Lane_0/Tile_0x0 1280,360");
        Assert.Equal(-30, camera.position.x, 2);
    }

    [Fact]
    public void SoundsPlayForClicksAndMinions()
    {
        Run("click shop");
        // The click sound object plays the "Click" clip and is gone after about a second.
        Assert.True(Get<AudioSource>("ClickSound").isPlaying);
        Assert.Equal("Click", Get<AudioSource>("ClickSound").clip.name);
        Run("wait 1.1");
        Assert.Null(Find("ClickSound"));

        // "click menu" goes back to the main menu, so StartEmptyTurn can start a fresh skirmish.
        Run("click menu");
        StartEmptyTurn();
        PixelMinion footman = Place(1, Owner.player, 0, 5);
        Run("wait 0.1");
        // Minion sounds are objects named after the minion and the event: summon, select, attack
        // and death.
        Assert.True(Get<AudioSource>("Footman_Summon").isPlaying);
        Run("wait 1.1", "click MinionGenerator/Footman");
        Assert.NotNull(Find("Footman_Select"));
        Place(4, Owner.enemy, 0, 6);
        Run("wait 2");
        Assert.NotNull(Find("Footman_Attack"));
        PixelMinion skeleton = Place(4, Owner.enemy, 3, 12);
        Run("wait 1.1");
        skeleton.RecieveDamage(100, null);
        Assert.True(Get<AudioSource>("Skeleton_Death").isPlaying);
    }

    string Messenger() => Get<UnityEngine.UI.Text>("Main Camera/Messenger/Text").text;
}
