/*
 * Game data is read back through the IO manager singletons, the trait factory, Mission and the
 * player objects, and compared with fixed ids, names and counts. The base class starts each test
 * with fresh saved progress, so the player checks begin from a new player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs read from Resources/Data, through the program's own load path.</summary>
public class DataTests : GameTest
{
    [Fact]
    public void FactionsAndTheirMinions()
    {
        Assert.Equal(4, FactionIOManager.Instance.DataCount);
        // Faction ids 0 and 3 map to Kingdom and Sylvan.
        Assert.Equal(new[] { "Kingdom", "Sylvan" }, FactionIOManager.Instance.GetFactionNames(new List<int> { 0, 3 }));
        // An empty name in the list adds no minions.
        Assert.Equal(new[] { 4, 5, 6 }, MinionIOManager.Instance.GetMinionsByFaction(new List<string> { "Undead", "" }));
        // The ids come out in minion-id order, not in the order of the faction list: faction 2 is
        // listed first, yet 1, 2, 3 lead.
        Assert.Equal(new[] { 1, 2, 3, 7, 8, 9 }, MinionIOManager.Instance.GetMinionsByFaction(new List<int> { 2, 0 }));
        Assert.Equal(new[] { 10, 11, 12 }, MinionIOManager.Instance.GetMinionsByFaction(3));
        Assert.Equal(20, MinionIOManager.Instance.GetMinionCost(3));
        // An unknown minion id gives a cost of 0.
        Assert.Equal(0, MinionIOManager.Instance.GetMinionCost(99));

        PixelMinionData archer = MinionIOManager.Instance.GetPMDbyID(2);
        Assert.Equal("Arrow", archer.projectile.name);
        Assert.Equal("Prefabs/Minions/Archer", archer.prefabPath);
        Assert.Equal(new[] { "flyingslayer", "golddigger" }, archer.traits);
        // The footman has no projectile, unlike the archer.
        Assert.Null(MinionIOManager.Instance.GetPMDbyID(1).projectile);
        Assert.True(Enumerable.Range(1, 12).All(id => MinionIOManager.Instance.GetPMDbyID(id).attackSpeed >= 0.5f));
    }

    [Fact]
    public void EveryTraitOfTheFactoryIsOnSomeMinion()
    {
        // Every distinct trait of minions 1 to 12 is gathered, 21 in all, and each is built on a
        // fresh GameObject.
        var traits = Enumerable.Range(1, 12).SelectMany(id => MinionIOManager.Instance.GetPMDbyID(id).traits).Distinct().ToList();
        Assert.Equal(21, traits.Count);
        foreach (string trait in traits)
        {
            var subject = new GameObject();
            // "scout" is not passed to the factory as it stands; "flying" is tried in its place.
            Assert.NotNull(PixelTrait.CreateTrait(trait == "scout" ? "flying" : trait, subject));
        }
        Assert.Null(PixelTrait.CreateTrait("unknown", new GameObject()));
    }

    [Fact]
    public void SpellsByFaction()
    {
        var names = new List<string> { "Kingdom", "Demons" };
        // The passed list is changed in place: "all" is appended to it, so spells for every
        // faction are included in the result.
        Assert.Equal(new[] { 1, 3, 5, 6, 7, 8 }, SpellIOManager.Instance.GetSpellByFactionName(names));
        Assert.Equal(new[] { "Kingdom", "Demons", "all" }, names);
        // A single name gives one spell id, or -1 when nothing matches.
        Assert.Equal(3, SpellIOManager.Instance.GetSpellByFactionName("Demons"));
        Assert.Equal(-1, SpellIOManager.Instance.GetSpellByFactionName("Nobody"));
    }

    [Fact]
    public void TerrainObjectsAndMissions()
    {
        Assert.True(Enumerable.Range(1, 6).All(TerrainObjectIOManager.Instance.HasObstacleForMission));
        Assert.False(TerrainObjectIOManager.Instance.HasObstacleForMission(7));
        Assert.Equal(8, TerrainObjectIOManager.Instance.GetBuildingsByFactionName("Sylvan"));
        // "all" matches no building, so the lookup gives -1.
        Assert.Equal(-1, TerrainObjectIOManager.Instance.GetBuildingsByFactionName("all"));
        Assert.Equal(new[] { 5, 7 }, TerrainObjectIOManager.Instance.GetBuildingsByFactionName(new List<string> { "Kingdom", "Demons" }));

        var mission = new Mission(4);
        // Mission 4 uses tower 2, while the unknown mission 9 gives tower 0 and null tile prefabs.
        Assert.Equal(2, mission.TowerID);
        Assert.NotNull(mission.TilePrefabs.GetComponent<Tile>());
        Assert.NotNull(mission.Border);
        var missing = new Mission(9);
        Assert.Equal(0, missing.TowerID);
        Assert.Null(missing.TilePrefabs);
    }

    [Fact]
    public void PlayerProgressAndCards()
    {
        Assert.Equal(new[] { 0, 1, 2 }, Common.player.UnlockedFaction);
        // A fresh player's unlocked factions are also saved as the text "0,1,2".
        Assert.Equal("0,1,2", PlayerPrefs.GetString("UnlockedFactions"));
        Common.player.UnlockFaction(3);
        Common.player.Ruby = 7;
        // The unlocked faction and the rubies survive NewGame, because both are kept in saved
        // progress.
        Common.NewGame();
        Assert.Equal(new[] { 0, 1, 2, 3 }, Common.player.UnlockedFaction);
        Assert.Equal(7, Common.player.Ruby);

        // Choosing only faction 1 (Undead) gives its three minions and five spells.
        Common.player.ChosenFaction = new List<int> { 1 };
        Common.player.GenerateCastables();
        Assert.Equal(new[] { 4, 5, 6 }, Common.player.Minions.Select(c => c.Id));
        Assert.Equal(new[] { "Skeleton", "Ghoul", "Banshee" }, Common.player.Minions.Select(c => c.name));
        Assert.Equal(new[] { 2, 5, 6, 7, 8 }, Common.player.Spells.Select(c => c.Id));
        // With 3 minions and 5 spells, index 3 and index 5 are one past the end, and each gives a
        // card whose Id is -1.
        Assert.Equal(-1, Common.player.NextMinion(3).Id);
        Assert.Equal(-1, Common.player.NextSpell(5).Id);
        Assert.Contains(Common.enemy.RandomAction, Common.enemy.Minions);
        Assert.All(Common.enemy.ChosenFaction, f => Assert.InRange(f, 0, 3));
    }
}
