/*
 * Value record of one minion's stats, cost, effects and traits. Its lists and GameObject fields
 * are references, so copies of the struct share them.
 */
using UnityEngine;
using System.Collections.Generic;

public struct PixelMinionData
{
	public int id;
	public int tier;
	public List<string> subTypes;
	public int HP;
	public int range;
	public string name;
	public int playCost;
	public string minionDescription;
	public GameObject projectile;
	public GameObject attackEffect;
	public GameObject hitEffect;
	public int damage;
	public string prefabPath;
	public float attackSpeed;
	public List<string> traits;
}
