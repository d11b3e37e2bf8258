/*
 * One region on the mission map. On load it is unlocked by a saved flag, unlocks its lock icon,
 * and gives its ID to its child quests. A click first clears any raised region and the start and
 * unlock panels. A locked region then opens the unlock panel for itself, and an unlocked one
 * enlarges, lifts and enables its quests' colliders.
 */
using UnityEngine;

public class MissionMapElement : MonoBehaviour {

	public int ID;
	private Quest[] quests;
	/// <summary>
	/// Shared by every region, so at most one region is raised at a time.
	/// </summary>
	private static MissionMapElement selected;
	private bool isUnlocked;
	float scaleFactor=1.5f;
	void Awake(){
		quests=gameObject.GetComponentsInChildren<Quest>();
		// The default mission is always unlocked; others need their saved flag.
		isUnlocked=(PlayerPrefs.GetInt("quest_"+ID)>0||ID==GeneralSettings.DefaultMission)?true:false;
		if(isUnlocked){
			transform.FindChild("Lock").gameObject.SetActive(false);
		}
		foreach(Quest q in quests){
			q.Init(ID); // pass ID as terrain ID
		}
	}

	void OnMouseDown(){

		Reset();

		if(!isUnlocked){
			// Tells the unlock panel which region to unlock if its cost is paid.
			UnlockQuest.go.GetComponent<UnlockQuest>().mme=this;
			UnlockQuest.go.SetActive(true);
			return;
		}

		if(selected!=this){
			if(selected!=null){
				selected.ScaleDown();
				selected.DisableQuests();
			}

			selected=this;
			EnableQuests();
			// ScaleDown reverses exactly this: a 1.5 scale and a lift of 10 units.
			transform.localScale*=scaleFactor;
			transform.localPosition+=new Vector3(0,10,0);
		}
	}
	void ScaleDown(){
		transform.localScale/=scaleFactor;
		transform.localPosition-=new Vector3(0,10,0);
	}
	void EnableQuests(){
		foreach(Quest q in quests){
			q.GetComponent<BoxCollider>().enabled=true;
			q.terrainID=ID;
		}
	}
	void DisableQuests(){
		foreach(Quest q in quests){
			q.GetComponent<BoxCollider>().enabled=false;
		}
	}
	public void Unlock(){
		isUnlocked=true;
		transform.FindChild("Lock").gameObject.SetActive(false);
	}

	public static void Reset(){
		if(selected!=null){
			selected.ScaleDown();
			selected.DisableQuests();
		}

		UnlockQuest.go.SetActive(false);
		StartQuest.go.SetActive(false);

		selected=null;
	}
}
