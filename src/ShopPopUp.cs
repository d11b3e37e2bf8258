/*
 * Holds references to the shop popup's parts, which ShopItem fills in and shows or hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPopUp : MonoBehaviour {
	public  GameObject[] MinionSlot;
	public GameObject Spell;
	public GameObject Building;
	public  GameObject Description;
	public GameObject FactionName;
	public GameObject purchaseButton;
}
