/*
 * Starts hidden and, when released, loads the Game scene and plays a click on an object kept
 * through the load.
 */
using UnityEngine;

public class StarButton : MonoBehaviour {

	void Awake () {
		gameObject.SetActive(false);
	}

	void Update () {
	
	}

	void OnMouseUp () {
		Application.LoadLevel("Game");

		var sound = new GameObject("ClickSound");
		sound.AddComponent<AudioSource>();
		sound.AddComponent<AutoDestroy>();
		sound.GetComponent<AudioSource>().clip = Resources.Load("Sounds/_UI/Click") as AudioClip;
		sound.GetComponent<AudioSource>().Play();
		DontDestroyOnLoad(sound);
	}
}
