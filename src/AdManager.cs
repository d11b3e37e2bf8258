/*
 * Shows a full-screen ad at the game-over location and returns to the MainMenu scene when the ad
 * is dismissed or fails to load. If no ad has displayed within three seconds, Update returns to
 * the menu anyway. Once an ad displays, the countdown stops.
 */
using UnityEngine;
using ChartboostSDK;

public class AdManager : MonoBehaviour {
	private bool gotAd;
	private float timer = 3f;

	void Start () {
		Chartboost.showInterstitial(CBLocation.GameOver);

        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDisplayInterstitial +=didDisplayInterstitial;
	}

	void Update() {
		if(!gotAd) {
			timer -= Time.deltaTime;
		}
		if(timer <= 0) {
			Application.LoadLevel("MainMenu");
		}
	}

	void didDisplayInterstitial (CBLocation obj)
    {
	        //if we got here all is well
	        gotAd = true;
	}

	void didFailToLoadInterstitial (CBLocation arg1, CBImpressionError arg2)
	{
	        Application.LoadLevel("MainMenu");
    }

    void didDismissInterstitial (CBLocation obj)
    {
	        Application.LoadLevel("MainMenu");
    }
 
     /// <summary>
     /// The handlers are removed because the events are static and would otherwise keep calling
     /// into this destroyed object.
     /// </summary>
     void OnDestroy()
     {
	        // Remove event handlers
	        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
	        Chartboost.didDismissInterstitial -= didDismissInterstitial;
	        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
     }
}
