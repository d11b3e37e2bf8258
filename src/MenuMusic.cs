/*
 * Keeps its object alive across scene loads.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour {

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
}
