// Stand-in for the Everyplay video-sharing plugin. Sharing is not rebuilt: what would be shown is
// written to the log.
using UnityEngine;

public static class Everyplay
{
	public static void ShowWithPath(string path) { Debug.Log("Everyplay: show " + path); }

	public static void ShowSharingModal() { Debug.Log("Everyplay: sharing the last recording"); }
}
