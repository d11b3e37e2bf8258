/*
 * The start panel, hidden on Awake and reached through the static go. A click starts a new
 * campaign game for the stored IDs and loads faction selection.
 */
using UnityEngine;

public class StartQuest : MonoBehaviour {

	public static int MissionID;
	public static int QuestID;
	public static GameObject go;

	void Awake(){
		go=gameObject;
		go.SetActive(false);
	}

	void OnMouseDown(){
		GeneralSettings.MissionID=MissionID;

		Common.NewGame();
		Common.MissionID=MissionID;
		Common.QuestID=QuestID;
		Common.IsCampaignMode=true;
		Debug.Log("Quest "+QuestID+" started in map:"+MissionID);
		Application.LoadLevel("FactionSelector");

	}
}
