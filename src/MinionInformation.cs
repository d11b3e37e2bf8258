using UnityEngine;

public class MinionInformation : MonoBehaviour
{
	// Use this for initialization
	protected void Awake()
	{
		// The text stays blank until minion details are written to it.
		GetComponent<UnityEngine.UI.Text>().text = string.Empty;
	}
	protected void Start()
	{
		// Registers itself with the game manager, which fills in the text.
		Common.gameManager.minionInfo = this;
	}
	
	// Update is called once per frame
	protected void Update ()
	{
	}
}
