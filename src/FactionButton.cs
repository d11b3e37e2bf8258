/*
 * A faction icon on the selection screen that the player drags onto one of the drop slots. A press
 * shows the faction's description and, unless the icon is already slotted, hides it and plays a
 * click. Dragging moves the icon under the cursor while Update raycasts for a slot beneath it.
 * Releasing snaps it back and, when it is over a slot, records the choice through
 * FactionSelection. Pressing and dragging do nothing until the player owns at least three
 * factions.
 */
using UnityEngine;

public class FactionButton : MonoBehaviour {

	void Awake() {
		// The effect prefab is static, so the first button loads it and every button shares it.
		if(effect == null) {
			effect = Resources.Load<GameObject>("Graphics/Effects/FactionSelectionEffect");
		}
	}

	void Start () {
		originalPos = transform.position;
	}

	void Update () {
		if(isDragging) {
			RaycastHit hit;
			// The layer index becomes a bitmask so the ray, cast along +z from the icon, only hits
			// objects on the Drop layer.
			int layerMask = 1 << LayerMask.NameToLayer("Drop"); 
			if(Physics.Raycast(transform.position, Vector3.forward, out hit, Mathf.Infinity, layerMask)) {
				targetSlot = hit.transform.gameObject;
			}else {
				targetSlot = null;
			}
		}
	}

	void OnMouseDown() {
		if(Common.player.UnlockedFaction.Count >= 3) {
			string factionDesc = FactionIOManager.Instance.GetDataByID(associatedFaction)["description"];
			GameObject.Find("Canvas/DescBG/Text").GetComponent<UnityEngine.UI.Text>().text = factionDesc;
		}else {
			//Not unlocked
			return;
		}

		if(inSlot) {//if already in a slot dont drag it
			return;
		}
		
		// The icon's screen depth is kept so that OnMouseDrag can place it at the same distance
		// from the camera.
		screenSpace = Camera.main.WorldToScreenPoint(transform.position);
		GetComponent<Renderer>().enabled = false;

		var sound = new GameObject("ClickSound");
		sound.AddComponent<AudioSource>();
		sound.AddComponent<AutoDestroy>();
		sound.GetComponent<AudioSource>().clip = Resources.Load("Sounds/_UI/Click") as AudioClip;
		sound.GetComponent<AudioSource>().Play();
		// The sound object is kept across scene loads, so the click keeps playing if the scene
		// changes.
		DontDestroyOnLoad(sound);
	}

	void OnMouseUp() {
		if(inSlot) {//if already in a slot dont drag it
			return;
		}

		isDragging = false;
		transform.position = originalPos;

		GetComponent<Renderer>().enabled = true;
		if(targetSlot != null) {
			PutInSlot();
		}

		if(FactionSelection.SelectedFactionCount < 1) {
			GameObject.Find("Canvas/DescBG/Text").GetComponent<UnityEngine.UI.Text>().text = "Drag three factions in the slots above to play with them";
		}
	}

	void OnMouseDrag() {
		// As with clicks, fewer than three unlocked factions cannot be picked.
		if(inSlot || Common.player.UnlockedFaction.Count < 3) {//if already in a slot dont drag it
			return;
		}

		isDragging = true;

		Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);

		Vector3 curPosition   = Camera.main.ScreenToWorldPoint(curScreenSpace);
		
		transform.position = curPosition;
	}

	private bool isDragging;
	private GameObject targetSlot;
	private Vector3 originalPos;
	private Vector3 screenSpace;
	public int associatedFaction  = -1;
	public bool inSlot = false;
	private static GameObject effect;

	void PutInSlot() {
		inSlot = true;
		targetSlot.transform.Find("Image").GetComponent<SpriteRenderer>().sprite = transform.Find("Image").GetComponent<SpriteRenderer>().sprite;
		// The slot number is the last character of the slot's name, so slot names must end in a
		// single digit: "Slot2" gives 2, which is stored at index 1.
		FactionSelection.AddToSelectedFaction(int.Parse(targetSlot.name[targetSlot.name.Length-1].ToString()), associatedFaction);

		var newEffect = Instantiate(effect);
		newEffect.transform.parent = targetSlot.transform;
		newEffect.transform.localPosition = new Vector3(0, 0, -3);
	}
}
