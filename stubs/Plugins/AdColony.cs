// Stand-in for the AdColony ads plugin (AdColony, ADCVideoZoneType). Ads are not rebuilt: no video
// is ever available.
using UnityEngine;

public enum ADCVideoZoneType { None, Interstitial, V4VC }

public static class AdColony
{
	public static bool IsV4VCAvailable() { return false; }

	public static void ShowV4VC(bool popup) { Debug.Log("AdColony: no video to show"); }
}
