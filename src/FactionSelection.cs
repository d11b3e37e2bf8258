/*
 * Runs the faction selection screen. It shows the player's unlocked factions three per page on the
 * faction buttons. It also keeps a static list of three chosen faction IDs, where -1 means an
 * empty slot. A drop reports through AddToSelectedFaction, which raises a flag. The next Update
 * refreshes the buttons and, once no slot is empty, shows the start button and hands the list to
 * the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class FactionSelection : MonoBehaviour {

	public GameObject[] factionButtons;
	public GameObject startButton;
	public GameObject selectedDescription;

	private int page = 0;

	private static List<int> selectedFaction = null;
	public static int SelectedFactionCount {
		get {
			int ret = 0;

			foreach (int id in selectedFaction) {
				if(id >= 0) {
					ret++;
				}
			}

			return ret;
		}
	}
	public int Page {
		get {
			return page;
		}
		set {
			// The last page index is ceil(unlocked / 3) − 1, so seven unlocked factions give
			// ceil(2.33) − 1 = 2. Larger values are ignored, and negative ones become 0 without a
			// refresh.
			if(value > Mathf.CeilToInt(Common.player.UnlockedFaction.Count / 3f) - 1) {
				return;
			}

			page = value;
			if(page < 0) {
				page = 0;
			}else {
				UpdateFactionButtons();
			}
		}
	}

	void Awake () {
		checkIsOK = false;
		// The list is created before UpdateFactionButtons runs, because that method checks it for
		// factions already chosen.
		selectedFaction = new List<int>();
		Common.factionSelect = this;
		UpdateFactionButtons();
		page = 0;
		selectedFaction.Clear();
		selectedFaction.Add(-1);
		selectedFaction.Add(-1);
		selectedFaction.Add(-1);
	}

	void Start () {
	
	}

	void Update () {
		if(checkIsOK) {
			UpdateFactionButtons();
			foreach (int s in selectedFaction) {
				if(s == -1) {
					checkIsOK = false;
					startButton.SetActive(false);
					return;
				}
			}
			startButton.SetActive(true);
			checkIsOK = false;
			Common.player.ChosenFaction = selectedFaction;
		}
	}

	/// <summary>
	/// Button i shows the unlocked faction at index i + page × 3, so on page 1, button 2 shows
	/// index 5.
	/// </summary>
	private void UpdateFactionButtons() {
		for (int i = 0; i < factionButtons.Length; i++) {
			// A button with no faction on this page is hidden, so no faction of another page stays
			// on it.
			if(i > Common.player.UnlockedFaction.Count-1 || ((i + page * 3) > Common.player.UnlockedFaction.Count-1)) {
				factionButtons[i].SetActive(false);
				continue;
			}
			factionButtons[i].SetActive(true);
			//if exist and unlocked

			var data = FactionIOManager.Instance.GetDataByID(Common.player.UnlockedFaction[i + page * 3]);
			var buttonTransform = factionButtons[i].transform;
			var image = buttonTransform.Find("Image").GetComponent<SpriteRenderer>();
			var sprite = Resources.Load<Sprite>(data["image"]);
			image.sprite = sprite;
			factionButtons[i].GetComponent<FactionButton>().associatedFaction = data["id"].AsInt;

			// A button whose faction is already in a slot is marked so it cannot be dragged again.
			if(selectedFaction.Contains(factionButtons[i].GetComponent<FactionButton>().associatedFaction)) {
				factionButtons[i].GetComponent<FactionButton>().inSlot = true;
			}else {
				factionButtons[i].GetComponent<FactionButton>().inSlot = false;
			}
		}
	}

	public static void AddToSelectedFaction(int slot, int id) {
		// Slots are numbered from 1, so slot 1 is stored at index 0.
		selectedFaction[slot-1] = id;
		checkIsOK = true;
	}

	private static bool checkIsOK = false;
}
