using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
public class admobcontroller : MonoBehaviour
{
    /// <summary>
    /// Static, so SpawnShootingBalls can show it. It is requested once at Start and is only shown
    /// when IsLoaded reports true.
    /// </summary>
    public static InterstitialAd interstitial;

    void RequestInterstitial()
    {
        //This is google ads ID
        string unitId = "ca-app-pub-0000000000000000/0000000000";

        // Create an interstitial.
        interstitial = new InterstitialAd(unitId);
        // Request an interstitial ad.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    // Use this for initialization
    void Start()
    {
        RequestInterstitial();
    }

}
