/*
 * Combat rules are checked through live play. Each test clears the field with StartEmptyTurn,
 * places chosen minions, obstacles or collectibles, and then advances game time with WaitFor or a
 * typed "wait". It then reads HP, attached components, the game manager's per-lane and per-owner
 * lists, and the lane results. Place takes a column and a lane, while PixelTerrain.GetTile takes a
 * lane and then a column.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    [Fact]
    public void MeleeFightKillsLeavesACorpseAndWinsTheLane()
    {
        StartEmptyTurn();
        // The footman (id 1) and the paladin (id 3) start two columns apart in lane 0, so they
        // meet and fight without any help from the test.
        PixelMinion footman = Place(1, Owner.player, 0, 6);
        PixelMinion paladin = Place(3, Owner.enemy, 0, 8);
        // WaitFor steps engine frames for up to 15 seconds of game time and returns as soon as the
        // footman is dead.
        Assert.True(WaitFor(() => footman.IsDead, 15));
        Assert.Equal(InteractableState.attack, paladin.State);
        Assert.True(paladin.ActualHP < paladin.MaxHP);
        // The footman deals 4 per hit, so a loss that is a multiple of 4 shows that every hit
        // landed at full damage.
        Assert.Equal(0, (paladin.MaxHP - paladin.ActualHP) % 4);
        Assert.Empty(Common.gameManager.playerMinions);
        GameObject corpse = Assert.Single(Common.gameManager.deadMinions);
        Assert.Equal(0, corpse.GetComponent<DeadMinion>().lane);
        Assert.Equal(Owner.player, corpse.GetComponent<DeadMinion>().owner);
        // Losing the only player minion in lane 0 records that lane as won by the enemy.
        Assert.Equal(Owner.enemy, TurnManager.Instance.lanesWin[0]);
        Assert.DoesNotContain(footman, Common.gameManager.interactableInGame[0]);
        // The corpse stays in deadMinions, but the footman's own GameObject is gone after about
        // three seconds.
        Run("wait 3.1");
        Assert.True(footman.GO == null);
    }

    [Fact]
    public void ArchersAndTowersHitWithProjectiles()
    {
        StartEmptyTurn();
        // Clearing both lane-1 towers means the projectile awaited below can only be the archer's.
        foreach (PixelInteractable tower in Common.gameManager.interactableInGame[1].ToList())
        {
            tower.Destroy();
        }
        PixelMinion archer = Place(2, Owner.player, 1, 3);
        PixelMinion skeleton = Place(4, Owner.enemy, 1, 8);
        Assert.True(WaitFor(() => Find("Archer_Projectile") != null, 4));
        // A fresh skeleton starts at 20 HP, as the tower check below also shows, so reaching 15
        // means one arrow dealt 5.
        Assert.True(WaitFor(() => skeleton.ActualHP == 15, 2));
        // The hit lands from more than 4 units away, which proves the attack is ranged and not
        // melee.
        Assert.True(skeleton.GO.transform.position.x - archer.GO.transform.position.x > 4);

        // Lane 0 still has its towers, so an enemy at column 4 draws fire from the player's lane-0
        // tower.
        PixelMinion target = Place(4, Owner.enemy, 0, 4);
        Assert.True(WaitFor(() => Find("Tower_Projectile") != null, 3));
        Assert.True(WaitFor(() => target.ActualHP < 20, 2));
        Assert.Equal(1, target.towerhit);

        PixelInteractable enemyTower = Common.gameManager.interactableInGame[0].First(u => u.ObjectOwner == Owner.enemy);
        // 20 damage is enough to swap the tower's texture to its first damage stage, while the
        // untouched lane-2 enemy tower keeps a null texture.
        enemyTower.RecieveDamage(20, null);
        Assert.Equal("Tower_Damage1", enemyTower.Model.GetComponent<Renderer>().material.mainTexture.name);
        Assert.Null(Common.gameManager.interactableInGame[2].First(u => u.ObjectOwner == Owner.enemy).Model.GetComponent<Renderer>().material.mainTexture);
        // The flag sprite name is built as "Flag0" followed by the owner's FlagID.
        Assert.Equal("Flag0" + Common.enemy.FlagID, enemyTower.Model.transform.Find("Flag").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void RooterHoldsWalkersUntilBrokenButNotFliers()
    {
        StartEmptyTurn();
        // The bramble sits in lane 2 at column 6, ahead of the skeleton that walks from column 3.
        var bramble = new PixelObstacle(PixelTerrain.GetTile(2, 6), 1, Owner.neutral, true);
        PixelMinion skeleton = Place(4, Owner.player, 2, 3);
        Assert.True(WaitFor(() => skeleton.GO.GetComponent<Rooted>() != null, 5));
        float heldAt = skeleton.GO.transform.position.x;
        Assert.True(WaitFor(() => bramble.IsDead, 6));
        // While the Rooted component holds it, the skeleton does not move at all, even as the
        // bramble is being broken.
        Assert.Equal(heldAt, skeleton.GO.transform.position.x);
        // Half a second after the bramble dies, the Rooted component is gone and the skeleton has
        // moved on.
        Run("wait 0.5");
        Assert.Null(skeleton.GO.GetComponent<Rooted>());
        Assert.True(skeleton.GO.transform.position.x > heldAt);

        // The obstacle is built with 0 as its second argument and placed in lane 3 at column 6,
        // and the banshee (id 6) flies past it without being rooted.
        new PixelObstacle(PixelTerrain.GetTile(3, 6), 0, Owner.neutral, true);
        PixelMinion banshee = Place(6, Owner.player, 3, 3);
        Run("wait 7");
        Assert.True(banshee.GO.transform.position.x > PixelTerrain.GetTilePosition(6, 3).x);
        Assert.Null(banshee.GO.GetComponent<Rooted>());
    }

    [Fact]
    public void TraitsChangeHits()
    {
        StartEmptyTurn();
        PixelMinion footman = Place(1, Owner.player, 0, 3);
        PixelMinion brute = Place(8, Owner.enemy, 1, 12);
        PixelMinion paladin = Place(3, Owner.player, 2, 3);
        PixelMinion imp = Place(7, Owner.enemy, 3, 12);
        Assert.Equal(4f, imp.Speed);

        // The brute (id 8) is a Demons minion, and the footman has the demonslayer trait, so its 4
        // damage becomes 8: 40 - 8 = 32, shown with a crit text.
        footman.DoDamage(brute);
        Assert.Equal(40 - 8, brute.ActualHP);
        Assert.NotNull(Find("TextEffect_Crit"));

        // The brute's hit stuns the footman for 2 seconds; waiting 3.1 seconds afterwards lets
        // that stun run out.
        brute.DoDamage(footman);
        Assert.Equal(2f, footman.GO.GetComponent<PixelMinionView>().stunDelay);
        Assert.NotNull(footman.GO.transform.Find("StunEffect"));
        Run("wait 3.1");
        // The paladin is immune, so its stun delay stays at 0 and a StunImmune text appears.
        brute.DoDamage(paladin);
        Assert.Equal(0f, paladin.GO.GetComponent<PixelMinionView>().stunDelay);
        Assert.NotNull(Find("TextEffect_StunImmune"));

        PixelMinion ghoul = Place(5, Owner.enemy, 3, 14);
        PixelMinion skeleton = Place(4, Owner.player, 3, 2);
        // The ghoul's hit attaches a DamageOverTime of 1 to the footman; the skeleton, an Undead
        // minion, gets none.
        ghoul.DoDamage(footman);
        Assert.Equal(1, footman.GO.GetComponent<DamageOverTime>().damage);
        ghoul.DoDamage(skeleton);
        Assert.Null(skeleton.GO.GetComponent<DamageOverTime>());
        int poisoned = footman.ActualHP;
        Run("wait 1.1");
        Assert.True(footman.ActualHP < poisoned);

        // The brute breaks a rock obstacle in one hit, while a ghoul hit leaves a second rock at 6
        // HP.
        var rock = new PixelObstacle(PixelTerrain.GetTile(1, 8), 0, Owner.neutral, true);
        brute.DoDamage(rock);
        Assert.True(rock.IsDead);
        var secondRock = new PixelObstacle(PixelTerrain.GetTile(1, 9), 0, Owner.neutral, true);
        ghoul.DoDamage(secondRock);
        Assert.Equal(6, secondRock.ActualHP);

        // Overkilling the skeleton leaves no corpse in deadMinions and plays the no-corpse death
        // effect.
        skeleton.RecieveDamage(100, null);
        Assert.Empty(Common.gameManager.deadMinions);
        Assert.NotNull(Find("DeathEffect_NoCorpse"));

        PixelMinion dryad = Place(11, Owner.enemy, 2, 12);
        PixelMinion archer = Place(2, Owner.player, 1, 3);
        // Ten 1-point hits from the paladin cost the dryad exactly 10 HP.
        for (int i = 0; i < 10; i++) dryad.RecieveDamage(1, paladin);
        Assert.Equal(dryad.MaxHP - 10, dryad.ActualHP);
        // The same ten hits from the archer cost it less than 10 in total, so the damage the dryad
        // takes depends on who hits it.
        for (int i = 0; i < 10; i++) dryad.RecieveDamage(1, archer);
        Assert.True(dryad.ActualHP > dryad.MaxHP - 20);
    }

    [Fact]
    public void CollectiblesGoToWhoPicksThemUp()
    {
        StartEmptyTurn();
        // The gold lies in the path of the player's skeleton in lane 0, and the mana lies in the
        // path of the enemy's skeleton in lane 1.
        new PixelCollectible(PixelTerrain.GetTile(0, 6), PixelCollectibleType.gold);
        new PixelCollectible(PixelTerrain.GetTile(1, 9), PixelCollectibleType.mana);
        Place(4, Owner.player, 0, 4);
        Place(4, Owner.enemy, 1, 11);
        int enemyMana = Common.enemy.Mana;
        Run("wait 3.5");
        // The player's gold is counted in the turn summary, while the enemy's mana goes straight
        // into its Mana, 10 each.
        Assert.Equal(10, TurnManager.Instance.summaryData.collectedGold);
        Assert.Equal(enemyMana + 10, Common.enemy.Mana);
        Assert.DoesNotContain(Units(), u => u.ObjectType == PixelObjectType.collectible);
        Assert.NotNull(Find("Gold_Prefab_PickupEffect"));
    }

    [Fact]
    public void EnemyReachingThePlayersEndScores()
    {
        StartEmptyTurn();
        PixelMinion imp = Place(7, Owner.enemy, 1, 0);
        // The imp starts at column 0 and is pushed half a unit further left, past the player's end
        // of lane 1.
        imp.GO.transform.position -= new Vector3(0.5f, 0, 0);
        Run("wait 0.1");
        // One frame later the enemy has scored, the imp has left enemyMinions, and lane 1 is
        // recorded as the enemy's.
        Assert.Equal(1, Common.enemy.Score);
        Assert.Equal(0, Common.player.Score);
        Assert.Empty(Common.gameManager.enemyMinions);
        Assert.Equal(Owner.enemy, TurnManager.Instance.lanesWin[1]);
    }
}
