/*
 * Routes ad requests to an ad network and reports a finished ad by sending OnAdDone to
 * callbackObj. Start turns on immersive mode, initializes the UM_AdManager singleton and seeds
 * lastAdTime. ShowAd picks the network from topPriorityPlatform. The Unity Ads and AdColony paths
 * each fall back on the other when their own ad isn't ready. Their completion paths update
 * lastAdTime and firstRun before sending the message.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {
	
	public GameObject callbackObj;
    public AdPlatform topPriorityPlatform; // READ ONLY, use SetAdPlatform!
    public AmazonAdsDemoWiz amazonAds;

    bool firstRun = true;
    float lastAdTime;
    public float adOfferFrequencyMinutes = 3;


    public enum AdPlatform {
        AD_MOB,
        UNITY_ADS,
        AD_COLONY
    }

    void Start(){
        SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode();
        SA_Singleton<UM_AdManager>.instance.Init();

        lastAdTime = Time.time;
    }

    /// <summary>
    /// Sets the priority of the ad platform. AdMob is always used.
    /// </summary>
    /// <param name="platform">Ignored.</param>
    public void SetAdPlatform(int platform){
        // Whatever value is passed, the field becomes AD_MOB, so ShowAd takes the interstitial
        // path.
        topPriorityPlatform = AdPlatform.AD_MOB;
    }
	
	public bool IsAdAvailable() {
		return true;
	}
	
	public void ShowAd(){
        if (topPriorityPlatform == AdPlatform.AD_MOB){
            // This path returns without touching lastAdTime, firstRun or the volume, and this
            // class sends no OnAdDone for it.
            SA_Singleton<UM_AdManager>.instance.StartInterstitialAd ();
            return;
        }

		// If neither network has an ad ready, nothing is shown and no callback fires.
		if (Advertisement.isReady("rewardedVideoZone") || AdColony.IsV4VCAvailable()){
			switch (topPriorityPlatform){
			case AdPlatform.UNITY_ADS:
				ShowUnityAd();
				break;
			case AdPlatform.AD_COLONY:
				ShowAdColonyAd();
				break;
			}
		}
	}
	
	void ShowUnityAd(){
		if (Advertisement.isReady("rewardedVideoZone"))
		{
			Advertisement.Show("rewardedVideoZone", new ShowOptions{
				pause = true,
				resultCallback = result => {
                    lastAdTime = Time.time;
                    firstRun = false;
                    callbackObj.SendMessage("OnAdDone");
			}});
		} else if (AdColony.IsV4VCAvailable()) {
			AdColony.ShowV4VC(false);
		}
	}
	
    void ShowAdColonyAd(){
        if (AdColony.IsV4VCAvailable()) {
           AdColony.ShowV4VC(false);
        }
        else if (Advertisement.isReady("rewardedVideoZone")){
            // Muted here so that AdDone, called when the Unity ad ends, can restore it.
            AudioListener.volume = 0;
            Advertisement.Show("rewardedVideoZone", new ShowOptions{
                pause = true,
                resultCallback = result => {
                AdDone();
            }});
        }

    }

    void OnACVideoStarted() {
        Debug.Log("AC ad playing.");
        AudioListener.volume = 0;
    }

    void OnV4VCResult(bool success, string name, int amount) {
        if (success) {
            Debug.Log("AC ad finished.");
            AdDone();
        }
    }

    void AdDone(){
        lastAdTime = Time.time;
        firstRun = false;
        // Volume goes back to 1 only while soundOff is 0; otherwise it stays muted after the ad.
        if (GameData.soundOff == 0)
            AudioListener.volume = 1;
        callbackObj.SendMessage("OnAdDone");
    }

}
