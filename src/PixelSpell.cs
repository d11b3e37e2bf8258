/*
 * Applies a one-shot spell. PixelAction places the spell object on the chosen tile, sets
 * castedOnTile and calls Init. Init then runs three steps in a fixed order: Create reads the
 * spell's JSON record into fields, GetTargets collects targets, and Execute applies the effect to
 * each one. Create must come first because the other two steps branch on effectType and
 * targetType.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;

// represents spell actions which are getting played from the action window
public class PixelSpell : MonoBehaviour
{
    // types of targets (single not implemented!)
    private enum TargetType
    {
        /// <summary>
        /// As the first member, single is the default value of targetType, so it stays in effect
        /// for any target string other than lane, area or all. In that case GetTargets adds no
        /// minion, because its loop only adds minions for lane and area.
        /// </summary>
        single,
        lane,
        all,
        area
    }

    // types of spell effects
    private enum EffectType
    {
        /// <summary>
        /// damage is the default value of effectType, so a name that Enum.Parse rejects in
        /// GetEffectType leaves the spell dealing damage.
        /// </summary>
        damage,
        tileModifier,
        transformation,
        dot,
        raise,
        heal,
        possess,
        healdamage
    }

    // default id
    private int id = 1;

    // damage of spell (negative to heal)
    private int dmg;

    // name of the spell
    private string spellName;

    // radius of the effect
    private float range;

    // duration of the effect
    private int duration;

    // type of target
    private TargetType targetType;

    // type of effect
    private EffectType effectType;

    // collection of targets being hit
    private List<GameObject> targets = new List<GameObject>();

    // the tile on which the spell is being casted
    public GameObject castedOnTile;

    // minion ID for transformation
    private int transformToMinionWithID;

    // terrain ID for modification
    private int terrainObjectID;
    /// <summary>
    /// Holds the obstacle made by a tileModifier spell with a positive duration, so the private
    /// Destroy method can remove it later.
    /// </summary>
    private PixelObstacle toDestroy;


    // initilizes the spell
    public void Init(int ID)
    {
        id = ID;
        Create();
        GetTargets();
        Execute();
    }

    // sets the spell effects by reading the data from the xml
    private void Create()
    {
        var data  = SpellIOManager.Instance.GetDataByID(id);
        spellName = (string) data["name"];
        name      = spellName;
        // Radius is read as an integer and scaled by 2.6 world units, e.g. radius 2 gives range
        // 5.2.
        range     = data["radius"].AsInt*2.6f;
        duration  = data["duration"].AsInt;
        GetEffectType((string) data["effectType"]);
        GetTargetType((string) data["target"]);

        // transformToMinionWithID and terrainObjectID are read only for the effects that use them,
        // so other spells need not carry those keys.
        if (effectType == EffectType.transformation || effectType == EffectType.raise)
        {
            transformToMinionWithID = data["transformToMinionWithID"].AsInt;
        }
        if (effectType == EffectType.tileModifier)
        {
            terrainObjectID = data["terrainObjectID"].AsInt;
        }
        dmg = data["dmg"].AsInt;
        Debug.Log(spellName + " casted");
    }

    // gets all targets which are in range of the spell
    private void GetTargets()
    {
        // For all, range and lane are ignored and a whole list is taken: corpses for raise, the
        // player's minions for heal, and the enemy's minions for every other effect.
        if (targetType == TargetType.all)
        {
            if (effectType == EffectType.raise)
            {
                // This assigns the game manager's own list rather than a copy, so the loop in
                // Execute walks the live dead-minion, player or enemy list.
                targets = Common.gameManager.deadMinions;
            }
            else if (effectType == EffectType.heal)
            {
                targets = Common.gameManager.playerMinions;
            }
            else
            {
                targets = Common.gameManager.enemyMinions;
            }
        }
        else
        {
            // A tile modifier acts on the tile itself, so its only target is castedOnTile and no
            // minion search is done.
            if (effectType == EffectType.tileModifier)
            {
                targets.Add(castedOnTile);
                return;
            }
            List<GameObject> possibleTargets;
            if (effectType == EffectType.heal)
            {
                possibleTargets = Common.gameManager.playerMinions;
            }
            else if(effectType == EffectType.healdamage)
            {
                // healdamage looks at both sides, so a fresh list joins enemy and player minions.
                // Execute later heals or damages each minion by its owner.
                possibleTargets = new List<GameObject>();
                possibleTargets.AddRange(Common.gameManager.enemyMinions);
                possibleTargets.AddRange(Common.gameManager.playerMinions);
            }
            else
            {
                possibleTargets = Common.gameManager.enemyMinions;
            }

            foreach (GameObject minion in possibleTargets)
            {
                if (minion == null)
                {
                    continue;
                }
                // Distance uses only x and y, so the spell's z of -3 plays no part. A minion
                // exactly at range is left out because the test is strict.
                if (Vector2.Distance(minion.transform.position, transform.position) < range)
                {
                    if (targetType == TargetType.lane)
                    {
                        // For lane spells, a minion must also be in the same lane as the tile the
                        // spell was cast on.
                        if (minion.GetComponent<PixelMinionView>().Controller.Lane == 
                            castedOnTile.GetComponent<Tile>().lane)
                        {
                            targets.Add(minion);
                        }
                    }
                    else if (targetType == TargetType.area)
                    {
                        targets.Add(minion);
                    }
                }
            }   
        }
    }

    // executes the spell effect
    private void Execute()
    {
        if (targets.Count == 0)
        {
            Destroy(gameObject, 1);
        }
        for (int i = 0; i < targets.Count; i++)
        {
            GameObject target = targets[i];
            if (target == null)
            {
                continue;
            }
            // damage effect
            if (effectType == EffectType.damage)
            {
                PixelMinionView mv = target.GetComponent<PixelMinionView>();
                mv.Controller.RecieveDamage(dmg, null, true);
            }
            // transformation effect
            else if (effectType == EffectType.transformation)
            {
                PixelMinionView mv     = target.GetComponent<PixelMinionView>();
                int lane              = mv.Controller.Lane;
                Owner owner           = mv.Controller.ObjectOwner;
                GameObject transformed = Common.gameManager.AddMinion(lane, transformToMinionWithID, owner);
                transformed.transform.position = target.transform.position;
                target.GetComponent<PixelMinionView>().Controller.Destroy();
            }
            //damage over time
            else if (effectType == EffectType.dot)
            {
                // Each target gets its own DamageOverTime component carrying dmg, duration and
                // this game object. Unity's Destroy waits until the end of the frame, so the loop
                // still reaches the remaining targets.
                DamageOverTime dot = target.AddComponent<DamageOverTime>();
                dot.Duration = duration;
                dot.Effect = gameObject;
                dot.damage = dmg;
                Destroy(gameObject);
            }
            // modify terrain
            else if (effectType == EffectType.tileModifier)
            {
                // With a positive duration the obstacle is kept in toDestroy. Invoke then calls
                // the private Destroy method below by name after that many seconds.
                var o = new PixelObstacle(target, terrainObjectID, Owner.player, true);
                if (duration > 0)
                {
                    toDestroy = o;
                    Invoke("Destroy", duration);
                }
            }
            // raise dead minions
            else if (effectType == EffectType.raise)
            {
                DeadMinion corpse     = target.GetComponent<DeadMinion>();
                GameObject undead      = Common.gameManager.AddMinion(corpse.lane, transformToMinionWithID, Owner.player);
                undead.transform.position = target.transform.position;
                Destroy(target);
            }
            // heal
            else if (effectType == EffectType.heal)
            {
                PixelMinionView mv = target.GetComponent<PixelMinionView>();
                mv.Controller.Heal(mv.Controller.MaxHP);
            }
            // possess
            else if (effectType == EffectType.possess)
            {
                PixelMinionView mv          = target.GetComponent<PixelMinionView>();
                // Possess targets come only from the enemy list, so SetOwner moves an enemy minion
                // to the player's side.
                mv.Controller.SetOwner(Owner.player);
                Debug.Log("Possess casted on :" + target.name);
            }
            // heal damage
            else if (effectType == EffectType.healdamage)
            {
                // The owner decides the branch: the player's minions are healed by their MaxHP,
                // and any other minion takes dmg.
                if (target.GetComponent<PixelMinionView>().Controller.ObjectOwner == Owner.player)
                {
                    PixelMinionView mv = target.GetComponent<PixelMinionView>();
                    mv.Controller.Heal(mv.Controller.MaxHP);
                }
                else
                {
                    PixelMinionView mv = target.GetComponent<PixelMinionView>();
                    mv.Controller.RecieveDamage(dmg, null, true);
                }
            }
        }
    }

    // setting target type from string
    private void GetTargetType(string tt)
    {
        switch (tt)
        {
            case "lane":
                targetType = TargetType.lane;
                break;
            case "area":
                targetType = TargetType.area;
                break;
            case "all":
                targetType = TargetType.all;
                break;
        }
    }

    // setting effect type from string
    private void GetEffectType(string et)
    {
        try
        {
            effectType = (EffectType) Enum.Parse(typeof (EffectType), et);
        }
        catch (ArgumentException)
        {
            Debug.LogError(et + " is not a member of EffectType!");
        }
    }

    /// <summary>
    /// Runs only through Invoke. It has no parameters, unlike Object.Destroy, and does nothing if
    /// no obstacle was stored.
    /// </summary>
    private void Destroy()
    {
        if (toDestroy != null)
        {
            toDestroy.Destroy();
        }
    }
}
