using UnityEngine;

public class WeaponMenuController : MonoBehaviour {
	public ScrollBox3D scrollBox;

	public static bool scrollMakeSound = false;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void Open() {//called when weapon tab is opened
		scrollBox.ResetScrollPos();
	}
}
