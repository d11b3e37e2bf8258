/*
 * Holds the effect objects used on damage and on death.
 */
using UnityEngine;

public class TerrainObjectEffect : MonoBehaviour {
	public GameObject damageEffect;
	public GameObject deathEffect;
}
