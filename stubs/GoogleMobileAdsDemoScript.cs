// A plain stand-in for the ad script (mobile ads): it loads nothing, shows no ad and is never paid for;
// a request for an interstitial is only logged.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    private static GoogleMobileAdsDemoScript instance;
    public static GoogleMobileAdsDemoScript Instance{ get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public void ShowInterstitial()
    {
        Debug.Log("interstitial requested: no ad is shown");
    }
}
