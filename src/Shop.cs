/*
 * The faction shop screen. It shows factions three at a time as item objects, each carrying a
 * ShopItem, and sells them for the player's rubies. Awake registers the shop in Common.shop, draws
 * page 0, shows the balance and works out the last page. The Page setter redraws whenever a valid
 * page is chosen. Owned factions get a permanent sold effect, which is listed in soldeffects so
 * the popup can hide it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Shop : MonoBehaviour {
	private const int maxItemToDisplay = 3;
	[SerializeField]
	private int page = 0;

	public GameObject shopItemPrefab;
	public GameObject itemHolder;
	public GameObject CoinText;
	public GameObject popUp;


	private int maxPage;
	[SerializeField]
	private GameObject message;
	private List<GameObject> items = new List<GameObject>();
	public List<GameObject> soldeffects;
	public ShopItem activeShopItem;
	
	public int Page {
		get {
			return page;
		}
		set {
			if(value > maxPage || value < 0){
				return;
			}
			page = value;
			ShowItems();
		}
	}

	void Awake() {
		page = 0;
		Common.shop = this;
		ShowItems();
		UpdateCoin();

		// Integer division already floors, so this gives the last page index: seven factions give
		// 6 / 3 = 2, which means pages 0 to 2.
		maxPage = Mathf.CeilToInt((FactionIOManager.Instance.DataCount - 1) / maxItemToDisplay);
	}

	public bool UnlockFaction(int id, int cost) {
		bool flag = false;
		// A faction that is already owned but costs more than the balance reports "Not enough
		// coin!", because that test comes first.
		if(!Common.player.UnlockedFaction.Contains(id) && Common.player.Ruby >= cost) {
			Common.player.Ruby -= cost;
			Common.player.UnlockFaction(id);
			flag = true;
			message.GetComponent<TextMesh>().text = "Purchased!";
			UpdateCoin();
		}else if(Common.player.Ruby < cost) {
			message.GetComponent<TextMesh>().text = "Not enough coin!";
		}else {
			message.GetComponent<TextMesh>().text = "Already purchased!";
		}

		return flag;
	}

	public void ShowItems() {
		soldeffects = new List<GameObject>();
		// Every redraw destroys the previous items first, so only the current page's objects
		// exist.
		foreach (GameObject item in items) {
			Destroy(item);
		}
		items.Clear();
		for(int i=1; i<=maxItemToDisplay; i++) {
			// Drawing stops at the end of the data. With seven factions, page 2 shows only ID 6,
			// because at i = 2 the test gives 8 > 7.
			if((i + page * maxItemToDisplay) > FactionIOManager.Instance.DataCount) {
				return;
			}

			var factionData = FactionIOManager.Instance.GetDataByID(i-1+page*maxItemToDisplay);
			var newItem = Instantiate(shopItemPrefab, itemHolder.transform.position, Quaternion.identity);
			newItem.name = "Item_"+ (i - 1);
			newItem.transform.parent = itemHolder.transform;
			// Items sit 8 units apart, at x = 0, 8 and 16 under itemHolder.
			newItem.transform.localPosition = new Vector3((8*i)-8, 0, 0.1f);
			newItem.transform.Find("name").gameObject.GetComponent<TextMesh>().text = factionData["name"];
			newItem.transform.Find("price").gameObject.GetComponent<TextMesh>().text = factionData["cost"];
			Sprite sprite = Resources.Load<Sprite>(factionData["image"]);
			newItem.transform.Find("Picture").gameObject.GetComponent<SpriteRenderer>().sprite = sprite;
			
			var shopItem = newItem.AddComponent<ShopItem>();
			shopItem.id = factionData["id"].AsInt;

			if(Common.player.UnlockedFaction.Contains(shopItem.id)) {
				var effect = Resources.Load("Graphics/Effects/SoldEffectPermanent") as GameObject;

				shopItem.purchased = true;
				var newEffect = Instantiate(effect);
				newEffect.transform.parent = newItem.transform;
				newEffect.transform.localPosition = new Vector3(0, 0, -0.1f);
				soldeffects.Add(newEffect);
			}

			shopItem.cost = factionData["cost"].AsInt;
			
			items.Add(newItem);
		}
		
	}

	public void UpdateCoin() {
		CoinText.GetComponent<TextMesh>().text = "Coins: " + Common.player.Ruby;
	}
}
