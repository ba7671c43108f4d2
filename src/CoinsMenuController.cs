using UnityEngine;

/// <summary>
/// Owns the flag that mutes the first flick when the coins menu opens.
/// </summary>
public class CoinsMenuController : MonoBehaviour {

	public static bool scrollMakeSound = false;
	public ScrollBox3D scrollBox;


	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void Open() {
		scrollBox.ResetScrollPos();
	}
}
