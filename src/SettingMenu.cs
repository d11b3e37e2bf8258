/*
 * Sets the mute and smack-talk button labels on load to name what a click would do, matching the
 * labels MainButtons writes.
 */
using UnityEngine;

public class SettingMenu : MonoBehaviour {

	public GameObject muteButton;
	public GameObject SmackTalkButton;
	void Awake(){
		if(GeneralSettings.IsMute){
			muteButton.transform.Find("Text").GetComponent<TextMesh>().text="Unmute";
		}
		else{
			muteButton.transform.Find("Text").GetComponent<TextMesh>().text="Mute";
		}

		if(GeneralSettings.SmackTalkEnabled){
			SmackTalkButton.transform.Find("Text").GetComponent<TextMesh>().text="Disable SmackTalk";
		}
		else{
			SmackTalkButton.transform.Find("Text").GetComponent<TextMesh>().text="Enable SmackTalk";
		}
	}
}
