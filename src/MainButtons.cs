/*
 * Handles clicks on menu buttons. The button's type chooses between scene loads, quitting, opening
 * a page, showing or hiding panels, and toggling the mute and smack-talk settings. Every click
 * then plays a click sound on a separate object. In scene 0, the first button to start finds the
 * new-game and settings panels, keeps them in statics shared by every button, and hides them.
 */
using UnityEngine;

public class MainButtons : MonoBehaviour
{
	public enum ButtonType{
		newgame,
		shop,
		exit,
		menu,
		facebuke,
		GameSelection,
		ClosePopUp,
		mute,
		settings,
		smackTalkSetting,
		Mission,
		dialog
	}
	public ButtonType type;
	static GameObject newgameTypePanel;
	static GameObject settingsWindow;
	public GameObject dialog;

	void Start(){
		// Unity reports a destroyed object as equal to null. On a return to scene 0, the statics
		// therefore point at the panels of the reloaded scene.
		if(newgameTypePanel==null && Application.loadedLevel==0){
			newgameTypePanel=GameObject.Find("Panel_newgameType");
			newgameTypePanel.SetActive(false);
		}
		if(settingsWindow==null && Application.loadedLevel==0){
			settingsWindow=GameObject.Find("Panel_Settings");
			settingsWindow.SetActive(false);
		}
	}


	public void OnMouseDown(){

		switch(type){
			case ButtonType.newgame:
				Common.NewGame();
				Application.LoadLevel("FactionSelector");
			break;
			case ButtonType.GameSelection:
			settingsWindow.SetActive(false);
			newgameTypePanel.SetActive(true);
			break;
			case ButtonType.Mission:
				Application.LoadLevel("MissionSelector");
				break;
			case ButtonType.settings:
			settingsWindow.SetActive(true);
			newgameTypePanel.SetActive(false);
			break;

			case ButtonType.ClosePopUp:

				// Hides the object three levels above the button, so the button has to sit exactly
				// that deep inside its popup.
				transform.parent.parent.parent.gameObject.SetActive(false);
			break;

			case ButtonType.shop:
				Application.LoadLevel("Shop");
			break;

			case ButtonType.exit:
				Application.Quit();
			break;

			case ButtonType.menu:

				if(Application.loadedLevelName=="Game"){
					Application.LoadLevel("ads");
				}
				else{
					Application.LoadLevel("MainMenu");
				}
			break;

			case ButtonType.facebuke:
				Application.OpenURL("https://www.facebook.com/examplegame");
			break;

			case ButtonType.mute:
				ChangeAudioSettings();
			break;
			case ButtonType.smackTalkSetting:
				SmackTalkSettings();
			break;
			case ButtonType.dialog:
				dialog.SetActive(!dialog.activeInHierarchy);
			break;
		}

		// The sound object survives scene loads, so the click keeps playing after a LoadLevel
		// called in the switch. AutoDestroy then removes it.
		GameObject clickSound=new GameObject("ClickSound");
		clickSound.AddComponent<AudioSource>();
		clickSound.AddComponent<AutoDestroy>();
		clickSound.GetComponent<AudioSource>().clip=Resources.Load("Sounds/_UI/Click") as AudioClip;
		clickSound.GetComponent<AudioSource>().Play();
		DontDestroyOnLoad(clickSound);
	}

	private void ChangeAudioSettings(){
		// The label is chosen before the setting flips, so it names what the next click does. For
		// example, when the game is muted, the label becomes "Mute" and the click unmutes.
		if(GeneralSettings.IsMute){
			transform.Find("Text").GetComponent<TextMesh>().text="Mute";
		}
		else{
			transform.Find("Text").GetComponent<TextMesh>().text="Unmute";
		}
		GeneralSettings.IsMute=!GeneralSettings.IsMute;
	}

	private void SmackTalkSettings(){
		// Here the setting flips first, so the label tested below also names what the next click
		// does.
		GeneralSettings.SmackTalkEnabled=!GeneralSettings.SmackTalkEnabled;
		
		if(GeneralSettings.SmackTalkEnabled){
			transform.Find("Text").GetComponent<TextMesh>().text="Disable SmackTalk";
		}
		else{
			transform.Find("Text").GetComponent<TextMesh>().text="Enable SmackTalk";
		}
	}

}
