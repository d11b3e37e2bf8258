/*
 * Creates the persistent MenuMusic object from its prefab unless one named MenuMusic already
 * exists, and shows the player's ruby count.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	public GameObject ruby;
	void Awake(){
		if(GameObject.Find("MenuMusic")==null){
			GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/MenuMusic"));
			go.name="MenuMusic";
		}
	}

	void Start(){
		ruby.GetComponent<UnityEngine.UI.Text>().text=": "+Common.player.Ruby;
	}

	void Update (){
	}
}
