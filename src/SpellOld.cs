/*
 * A spell that takes effect as soon as its Id is set. The setter loads the spell's data, collects
 * targets and applies the effect in one go. castedOnTile and the object's position must therefore
 * be set beforehand, because targeting measures from them. Targets come from the game manager's
 * minion lists or from the cast tile, chosen by the data's target and effect types.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpellOld : MonoBehaviour {
	private int id = 1;
	private int dmg;
	private string spellName;
	private float range;
	public GameObject castedOnTile;
	private int transformToMinionWithID;
	private List<GameObject> targets = new List<GameObject>();
	private int duration;
	private TargetType targetType;
	private EffectType effectType;



	public int Id {
		set {
			id = value;
			Create();
			GetTargets();
			Execute();
		}
	}

	private void Create () {
		var spellData = SpellIOManager.Instance.GetDataByID(id);

		spellName = spellData["name"];
		gameObject.name = spellName;
		// The radius is scaled by 2.6, so a radius of 2 gives a range of 5.2 units.
		range = spellData["radius"].AsInt * 2.6f;
		duration = spellData["duration"].AsInt;
		// An effect or target string that is not matched below leaves the field at its default,
		// which is the first enum member (damage or lane).
		GetEffectType(spellData["effectType"]);
		GetTargetType(spellData["target"]);
		if(effectType == EffectType.transformation || effectType == EffectType.raise) {
			transformToMinionWithID = spellData["transformToMinionWithID"].AsInt;
		}
		dmg = spellData["dmg"].AsInt;
	}

	private void GetTargetType(string tt) {
		switch (tt) {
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

	private void GetEffectType(string et) {
		switch (et) {
			case "damage":
				effectType = EffectType.damage;
				break;
			case "tileModifier":
				effectType = EffectType.tileModifier;
				break;
			case "transformation":
				effectType = EffectType.transformation;
				break;
			case "dot":
				effectType = EffectType.dot;
				break;
			case "raise":
				effectType = EffectType.raise;
				break;
			case "heal":
				effectType = EffectType.heal;
				break;
		}
	}

	private void GetTargets() {
		// With "all", targets becomes the game manager's list itself rather than a copy, and range
		// is not checked.
		if(targetType == TargetType.all) {
			if(effectType == EffectType.raise) {
				targets = Common.gameManager.deadMinions;
			}else {
				targets = Common.gameManager.enemyMinions;
			}
			return;
		}
		// A tile modifier acts only on the tile the spell was cast on.
		if(effectType == EffectType.tileModifier) {
			targets.Add(castedOnTile);
			return;
		}

		List<GameObject> possibleTarget;
		if(effectType == EffectType.heal) {
			possibleTarget = Common.gameManager.playerMinions;
		}else {
			possibleTarget = Common.gameManager.enemyMinions;
		}
		foreach (GameObject enemy in possibleTarget) {
			if (enemy == null)
				continue;
			// Distance uses x and y only. The lane type also requires the minion's lane to match
			// the tile's lane.
			if (Vector2.Distance(enemy.transform.position, transform.position) < range) {
				if(targetType == TargetType.lane) {
					if(enemy.GetComponent<PixelMinionView>().Controller.Lane == castedOnTile.GetComponent<Tile>().lane){
						targets.Add(enemy);
					}
				}else if(targetType == TargetType.area) {
					targets.Add(enemy);
				}
			}
		}
	}
    
    private void Execute() {
		if(targets.Count == 0) {
			// With no targets, the spell object is removed after one second.
			Destroy(gameObject, 1);
			return;
		}
	    for (int i = 0; i < targets.Count; i++) {
		    GameObject target = targets[i];
			if(target == null) {
				continue;
			}
		    if (effectType == EffectType.damage) {
				PixelMinionView minion = target.GetComponent<PixelMinionView>();
			    minion.Controller.RecieveDamage(dmg, null, true);
		    }
			else if (effectType == EffectType.transformation) {
				PixelMinionView minion = target.GetComponent<PixelMinionView>();
				int lane = minion.Controller.Lane;
				var owner = minion.Controller.ObjectOwner;

				// The replacement keeps the lane, owner and position of the minion it replaces.
				var addedMinion = Common.gameManager.AddMinion(lane, transformToMinionWithID, owner);
				addedMinion.transform.position = target.transform.position;
				Destroy(target);
		    }else if (effectType == EffectType.dot) {	
				var dmgOverTime = target.AddComponent<DamageOverTime>();
				dmgOverTime.Duration = duration;
				dmgOverTime.Effect = gameObject;
				dmgOverTime.damage = dmg;
				
				// Destroy takes effect at the end of the frame, so the loop still gives every
				// target its damage over time.
				Destroy(gameObject);
			}else if(effectType == EffectType.tileModifier) {
				// An obstacle owned by the player is created on the tile.
				new PixelObstacle(target, -1, Owner.player, false);
			}else if(effectType == EffectType.raise){
				var deadMin = target.GetComponent<DeadMinion>();
				// The owner is fixed, so raised minions always belong to the player.
				var raisedMin = Common.gameManager.AddMinion(deadMin.lane, transformToMinionWithID, Owner.player);
				raisedMin.transform.position = target.transform.position;

				Destroy(target);
			}else if(effectType == EffectType.heal) {
				PixelMinionView minion = target.GetComponent<PixelMinionView>();
			}
	    }
    }

	private enum EffectType {
		damage,
		tileModifier,
		transformation,
		dot,
		raise,
		heal
	}

	private enum TargetType {
		lane,
		all,
		area
	}
}
