using UnityEngine;

public class TextShadow : MonoBehaviour {
	// Update is called once per frame
	void Update ()
	{
		// This runs every frame so the Shadow child always shows the same text.
		transform.Find("Shadow").GetComponent<TextMesh>().text = GetComponent<TextMesh>().text;
	}
}
