using UnityEngine;

public class Shocker : MonoBehaviour {
	/// <summary>
	/// Constant upward push of 250 units on the Y axis, returned fresh on every call.
	/// </summary>
	public Vector3 Force() {
		return Vector3.up * 250f;
	}
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		if (GameData.gameState == GameState.PAUSED) {
      return;
    }
	}
}
