/*
 * GoToAppUrl opens andAppUrl on every platform; the other two URL fields are not read.
 */
using UnityEngine;

public class OpenAppLink : MonoBehaviour {

	public string iosAppUrl;
	public string andAppUrl;
	public string amzAppUrl;

	// Use this for initialization
	void Start () {
	}

	void GoToAppUrl() {
		Application.OpenURL(andAppUrl);
	}
}
