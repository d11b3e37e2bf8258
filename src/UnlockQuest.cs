/*
 * The unlock panel, hidden on Start and reached through the static go. A click buys the region it
 * was given.
 */
using UnityEngine;

public class UnlockQuest : MonoBehaviour {

	public static GameObject go;
	public MissionMapElement mme;
	public GameObject unlockEffect;

	void Start(){
		go=gameObject;
		go.SetActive(false);
	}

	void OnMouseUp(){
		UnlockMap();
	}

	void UnlockMap(){

		if(mme==null)
			return;

		// Costs 200 rubies and saves the "quest_" flag that MissionMapElement reads on load.
		if(Common.player.Ruby>=200){
			PlayerPrefs.SetInt("quest_"+mme.ID, 1);
			Common.player.Ruby-=200;
			Instantiate(unlockEffect,mme.transform.FindChild("Lock").position,mme.transform.FindChild("Lock").rotation);
			mme.Unlock();
			mme=null;
			go.SetActive(false);
		}
		else{
			// A short message shows for three seconds. The target is cleared either way, so a new
			// region click is needed before trying again.
			GameObject.Find("Message").GetComponent<TextMesh>().text="Not enough ruby!";
			Invoke("ResetText",3);
			Debug.Log("Not enough ruby");
			mme=null;
		}
	}
		void ResetText(){
			GameObject message=GameObject.Find("Message");
			if(message!=null){
				GameObject.Find("Message").GetComponent<TextMesh>().text=string.Empty;
			}
		}
}
