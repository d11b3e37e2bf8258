/*
 * Shows a timed message banner: setting the static Message stores the text and starts a
 * three-second timer, and Update keeps the background and text visible until the timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Messenger : MonoBehaviour
{
    private static string message;

    private static GameObject bg;

    private static Text text;

    //This will happen at the next update

    private static float messageDelay=0;

    public static string Message
    {
        set
        {
 		     // Each new message restarts the full three seconds and replaces any text still
 		     // showing.
 		     messageDelay = 3f;
             message = value;
        }
    }

    void Start()
    {
        GameObject textObj = transform.Find("Text").gameObject;
        bg = transform.Find("bg").gameObject;
        text = textObj.GetComponent<Text>();
        bg.SetActive( false );
    }

    void Update()
    {
        if (messageDelay > 0)
        {
            bg.SetActive(true);
            text.text = message;
            messageDelay -= Time.deltaTime;
        }
        else
        {
            text.text = string.Empty;
            bg.SetActive(false);
        }
    }
}
