/*
 * Casts spells by dragging spell bar buttons onto terrain tiles, and by building spell components
 * directly. It then checks damage, healing, ownership, spawned units and mana. Place takes the
 * lane as its third argument and the column as its fourth, and Tile builds the matching tile path
 * from column and lane.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpellTests : GameTest
{
    /// <summary>
    /// Each constant addresses a spell bar button by the index after the # sign.
    /// </summary>
    const string Smite = "Main Camera/SpellBar/_action#1", RaiseDead = "Main Camera/SpellBar/_action#2",
        Hellfire = "Main Camera/SpellBar/_action#3", Polymorph = "Main Camera/SpellBar/_action#4",
        Mend = "Main Camera/SpellBar/_action#5", Possess = "Main Camera/SpellBar/_action#6",
        HolyNova = "Main Camera/SpellBar/_action#7";

    static string Tile(int column, int lane) => "PixelTerrain/Lane_" + lane + "/Tile_" + column + "x" + lane;

    [Fact]
    public void DraggingASpellOntoATileCastsItAndChargesMana()
    {
        StartEmptyTurn();
        PixelMinion paladin = Place(3, Owner.enemy, 0, 8);
        PixelMinion farAway = Place(3, Owner.enemy, 2, 8);
        Run("drag " + Smite + " " + Tile(8, 0));
        // Smite takes 15 HP only from the paladin on the target tile and costs 10 of the starting
        // 20 mana; Polymorph, which costs 15, is then refused with 10 left and changes nothing.
        Assert.Equal(50 - 15, paladin.ActualHP);
        Assert.Equal(50, farAway.ActualHP);
        Assert.Equal(20 - 10, Common.player.Mana);
        Assert.Contains("Main Camera/ManaCounter: 10", Run("look"));

        Run("drag " + Polymorph + " " + Tile(8, 0));
        Assert.Equal(50 - 15, paladin.ActualHP);
        Assert.Equal(10, Common.player.Mana);
    }

    [Fact]
    public void EachEffectReachesItsTargets()
    {
        StartEmptyTurn();
        Common.player.Mana = 200;

        PixelMinion inLane = Place(3, Owner.enemy, 1, 8);
        PixelMinion otherLane = Place(3, Owner.enemy, 2, 8);
        // Hellfire adds a damage over time effect of 3 only to the unit in the targeted lane.
        Run("drag " + Hellfire + " " + Tile(8, 1));
        Assert.Equal(3, inLane.GO.GetComponent<DamageOverTime>().damage);
        Assert.Null(otherLane.GO.GetComponent<DamageOverTime>());

        Run("drag " + Polymorph + " " + Tile(8, 2));
        Assert.True(otherLane.IsDead);
        // Polymorph kills its target and adds a Wolf, in the same lane, to the enemy list.
        GameObject wolf = Common.gameManager.enemyMinions.Last();
        Assert.Equal("Wolf", wolf.name);
        Assert.Equal(2, wolf.GetComponent<PixelMinionView>().Controller.Lane);

        PixelMinion footman = Place(1, Owner.player, 3, 8);
        footman.RecieveDamage(20, null);
        Run("drag " + Mend + " " + Tile(8, 3));
        Assert.Equal(footman.MaxHP, footman.ActualHP);

        PixelMinion brute = Place(8, Owner.enemy, 3, 9);
        footman.RecieveDamage(20, null);
        // HolyNova heals the friendly footman to full and takes 10 HP from the enemy brute in the
        // same lane.
        Run("drag " + HolyNova + " " + Tile(8, 3));
        Assert.Equal(footman.MaxHP, footman.ActualHP);
        Assert.Equal(brute.MaxHP - 10, brute.ActualHP);

        // Possess gives the brute to the player and moves it from the enemy list to the player
        // list.
        Run("drag " + Possess + " " + Tile(9, 3));
        Assert.Equal(Owner.player, brute.ObjectOwner);
        Assert.Contains(brute.GO, Common.gameManager.playerMinions);
        Assert.DoesNotContain(brute.GO, Common.gameManager.enemyMinions);

        Place(4, Owner.player, 0, 8).RecieveDamage(100, null);
        Place(1, Owner.enemy, 0, 10).RecieveDamage(100, null);
        // Of the two deaths, only one leaves a corpse; RaiseDead uses it up and spawns a Skeleton
        // for the player.
        GameObject corpse = Assert.Single(Common.gameManager.deadMinions);
        Run("drag " + RaiseDead + " " + Tile(2, 0));
        Run("wait 0.1");
        Assert.True(corpse == null);
        Assert.Equal("Skeleton", Common.gameManager.playerMinions.Last().name);
        // The casts cost 10, 15, 10, 15, 20 and 15 in order, leaving 200 - 85 = 115 mana.
        Assert.Equal(200 - 10 - 15 - 10 - 15 - 20 - 15, Common.player.Mana);

        Assert.NotNull(inLane.GO.transform.Find("Hellfire"));
        // Five seconds later, both the Hellfire effect and its child object are gone.
        Run("wait 5");
        Assert.Null(inLane.GO.GetComponent<DamageOverTime>());
        Assert.Null(inLane.GO.transform.Find("Hellfire"));
    }

    [Fact]
    public void TileModifierPutsAnObstacleForItsDuration()
    {
        StartEmptyTurn();
        GameObject tile = PixelTerrain.GetTile(1, 7);
        var spell = new GameObject("Entangle").AddComponent<PixelSpell>();
        spell.castedOnTile = tile;
        // Init(4) places a Bramble obstacle, owned by the player, as a child of the target tile;
        // it still stands at 9.9 seconds and is dead by 10.1.
        spell.Init(4);
        PixelInteractable bramble = Assert.Single(Units(), u => u.ObjectType == PixelObjectType.obstacle);
        Assert.Equal("Bramble", bramble.Name);
        Assert.Equal(Owner.player, bramble.ObjectOwner);
        Assert.Same(tile, bramble.Model.transform.parent.gameObject);
        Run("wait 9.9");
        Assert.False(bramble.IsDead);
        Run("wait 0.2");
        Assert.True(bramble.IsDead);
    }

    [Fact]
    public void SpellOldResolvesOnItsTileWhenItsIdIsSet()
    {
        StartEmptyTurn();
        PixelMinion paladin = Place(3, Owner.enemy, 0, 8);
        var spell = new GameObject("Spell").AddComponent<SpellOld>();
        spell.transform.position = PixelTerrain.GetTilePosition(8, 0);
        spell.castedOnTile = PixelTerrain.GetTile(0, 8);
        // Setting Id resolves the spell at once: it is renamed Smite and the paladin loses 15 HP.
        spell.Id = 1;
        Assert.Equal("Smite", spell.name);
        Assert.Equal(35, paladin.ActualHP);

        var raise = new GameObject("Spell").AddComponent<SpellOld>();
        raise.castedOnTile = PixelTerrain.GetTile(0, 8);
        raise.Id = 2;
        Run("wait 1.1");
        // The RaiseDead spell object built this way is destroyed within 1.1 seconds.
        Assert.True(raise == null);
    }
}
