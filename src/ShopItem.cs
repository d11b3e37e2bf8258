/*
 * One faction card in the shop. A press fills the shared popup with the faction's name,
 * description, and minion, spell and building pictures. It shows the purchase button only if the
 * card is not yet bought and hides every sold effect. Buy goes through Shop.UnlockFaction and, on
 * success, marks the card as bought.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour {
	public int id;
	public int cost;
	public bool purchased;

	void OnMouseDown() {
		Common.shop.popUp.SetActive(true);
		Common.shop.activeShopItem = this;
		Common.shop.popUp.GetComponent<ShopPopUp>().purchaseButton.SetActive(!purchased);
		foreach (GameObject soldeffect in Common.shop.soldeffects){
			soldeffect.SetActive(false);
		}

		var popupComponent = Common.shop.popUp.GetComponent<ShopPopUp>();

		// Each minion takes the next slot, so the faction must have no more minions than the popup
		// has slots.
		List<int> minions_ids = MinionIOManager.Instance.GetMinionsByFaction(id);
		var factionData = FactionIOManager.Instance.GetDataByID(id);

		popupComponent.FactionName.GetComponent<TextMesh>().text = factionData["name"];
		popupComponent.Description.GetComponent<Text>().text = factionData["description"];

		int r = 0;

		foreach (int min in minions_ids) {
			var minionData = MinionIOManager.Instance.GetDataByID(min);

			popupComponent.MinionSlot[r].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/UnitPic/" + minionData["buttonImage"]);
			r++;
		}
		// Slots this faction does not fill are emptied.
		for (; r < popupComponent.MinionSlot.Length; r++) {
			popupComponent.MinionSlot[r].GetComponent<SpriteRenderer>().sprite = null;
		}

		int spell_id = SpellIOManager.Instance.GetSpellByFactionName(factionData["name"]);

		// A negative ID means no spell was found. The message is logged, and the spell picture
		// from an earlier card stays in place.
		if(spell_id >= 0) {
			var spellData = SpellIOManager.Instance.GetDataByID(spell_id);
			var spellImage = popupComponent.Spell.GetComponent<SpriteRenderer>();
			spellImage.sprite = Resources.Load<Sprite>("Graphics/SpellPic/" + spellData["buttonImage"]);
		}else {
			Debug.Log("Missing spell for faction: " + factionData["name"]);
		}

		int building_id = TerrainObjectIOManager.Instance.GetBuildingsByFactionName(factionData["name"]);

		if(building_id >= 0) {
			var buildingData = TerrainObjectIOManager.Instance.GetDataByID(building_id);
			var buildingImage = popupComponent.Building.GetComponent<SpriteRenderer>();
			buildingImage.sprite = Resources.Load<Sprite>("Graphics/BuildingPic/" + buildingData["buttonImage"]);
		}else {
			Debug.Log("Missing building for faction: " + factionData["name"]);
		}

		var soundObject = new GameObject("ClickSound");
		
		soundObject.AddComponent<AudioSource>();
		soundObject.AddComponent<AutoDestroy>();
		soundObject.GetComponent<AudioSource>().clip = Resources.Load("Sounds/_UI/Click") as AudioClip;
		soundObject.GetComponent<AudioSource>().Play();
		// The sound object is kept across scene loads, so the click finishes even if the scene
		// changes.
		DontDestroyOnLoad(soundObject);
	}

	public void Buy() {
		if (Common.shop.UnlockFaction(id, cost)) {
			// The new sold effect starts hidden, like the other effects hidden while the popup is
			// open. It is listed in soldeffects so it is handled with them.
			var effect = Resources.Load("Graphics/Effects/SoldEffectPermanent") as GameObject;
			var newEffect = Instantiate(effect);
			newEffect.transform.parent = gameObject.transform;
			newEffect.transform.localPosition = new Vector3(0, 0, -0.1f);
			Common.shop.soldeffects.Add(newEffect);
			newEffect.SetActive(false);
			purchased = true;
			Common.shop.popUp.GetComponent<ShopPopUp>().purchaseButton.SetActive(false);
		}
	}
}
