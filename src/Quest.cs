/*
 * A quest marker on a map region. It shows the completed image when its saved flag is set. A click
 * stores the region and quest IDs in StartQuest's statics, shows the start panel and spawns the
 * selection effect the first time only.
 */
using UnityEngine;

public class Quest : MonoBehaviour {

	[HideInInspector]public int terrainID;
	public int missionID;
	
	public Texture completedImage;

	public GameObject selectEffect;
	private bool hasEffect;

	public void Init(int ID){
		terrainID=ID;
		if(PlayerPrefs.GetInt("Quest_"+terrainID+"_"+missionID)>0){
			gameObject.GetComponent<MeshRenderer>().material.mainTexture=completedImage;
		}
	}

	void OnMouseDown(){
		StartQuest.MissionID=terrainID;
		StartQuest.QuestID=missionID;
		StartQuest.go.SetActive(true);

		if(!hasEffect){
			Instantiate(selectEffect,transform.position,transform.rotation);
			hasEffect=!hasEffect;
		}
	}
}
