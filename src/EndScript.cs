/*
 * Runs an end-of-game screen: it turns the Music object down, pins itself to the camera's view
 * centre, and after a two-second delay lets a click reload the first scene.
 */
using UnityEngine;

public class EndScript : MonoBehaviour
{
    private bool canClick;

    private float delay = 2f;

     void Start()
    {
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        music.volume = 0.1f;
    	transform.parent = Camera.main.transform;
        transform.position = Camera.main.ViewportToWorldPoint( new Vector3( 0.5f, 0.5f ) );
        transform.position += Vector3.forward;
    }

    void Update()
    {
        if ( canClick )
        {
            return;
        }
        // Clicks are ignored until delay, counting down from 2 seconds, reaches zero.
        if ( delay <= 0 )
        {
            canClick = true;
        }
        else
        {
            delay -= Time.deltaTime;
        }
    }

    void OnMouseDown()
    {
        if ( canClick )
            Application.LoadLevel( 0 );
    }
}
