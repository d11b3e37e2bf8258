/*
 * A page button for the faction screen. A press asks FactionSelection for the next or previous
 * page, and that setter ignores pages past the last. It also plays a click on an object kept
 * across scene loads.
 */
using UnityEngine;

public class PrevNextFactionSelect : MonoBehaviour {
	public enum ButtonTypeSFaction {
		prev,
		next
	}
	public ButtonTypeSFaction buttonType;
	
	void OnMouseDown() {
		if(buttonType == ButtonTypeSFaction.next) {
			Common.factionSelect.Page = Common.factionSelect.Page + 1;
		}
		else if(buttonType == ButtonTypeSFaction.prev) {
			Common.factionSelect.Page = Common.factionSelect.Page - 1;
		}

		var sound = new GameObject("ClickSound");
		
		sound.AddComponent<AudioSource>();
		sound.AddComponent<AutoDestroy>();
		sound.GetComponent<AudioSource>().clip = Resources.Load("Sounds/_UI/Click") as AudioClip;
		sound.GetComponent<AudioSource>().Play();
		DontDestroyOnLoad(sound);
	}
}
