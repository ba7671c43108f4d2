using UnityEngine;

/// <summary>
/// Casts a ray forward from this object each frame; whatever it hits makes this item the selected
/// one.
/// </summary>
public class MenuItemPicker : MonoBehaviour {

	public Transform objectTransform;
	public Transform selectSpot;
	public float growTime;
	public float growSize;
	public float selectedHeight;

	private Vector3 normSize;
	private Vector3 selectedSize;
	private float selectedTime;

	private bool isSelected = false;
	private Quaternion rot;
	private Transform thisTransform;
	private bool started = false;

	// Use this for initialization
	void Start () {
		thisTransform = transform;
		normSize = objectTransform.localScale;
		// Scale and rotation are captured once at start so deselection restores them exactly.
		selectedSize = objectTransform.localScale * growSize;
		rot = objectTransform.rotation;
		started = true;
    }

	void Update () {
		Vector3 fwd = thisTransform.TransformDirection(Vector3.forward);
		if(Physics.Raycast (thisTransform.position, fwd, 1000.0f)) {
			if(!isSelected) {
				selectedTime = Time.time;
				isSelected = true;
				gameObject.SendMessage("OnSelected");
			}
			// Grows over growTime seconds; Lerp clamps, so the size holds at selectedSize
			// afterwards.
			objectTransform.localScale = Vector3.Lerp(normSize, selectedSize, (Time.time - selectedTime)/growTime);
			Vector3 hei = selectSpot.position;
			hei.y += selectedHeight;
			objectTransform.position = hei;
			// Spins at 100 degrees a second around its own up axis while selected.
			objectTransform.RotateAround(objectTransform.position, objectTransform.up, Time.deltaTime*100);
		} else {
			if(isSelected) {
				objectTransform.localScale = normSize;
				isSelected = false;
				objectTransform.position = thisTransform.position;
				objectTransform.rotation = rot;
				gameObject.SendMessage("OnDeselected", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Resets the item when the menu is shown again, so it is not left enlarged or selected (a hidden
	/// object gets no message); skipped before Start has stored the original pose.
	/// </summary>
	void OnEnable() {
		if(started) {
			objectTransform.localScale = normSize;
			isSelected = false;
			objectTransform.position = thisTransform.position;
			objectTransform.rotation = rot;
			gameObject.SendMessage("OnDeselected", SendMessageOptions.DontRequireReceiver);
		}
	}
}
