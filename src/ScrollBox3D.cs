/*
 * Moves a 3D list of items to follow a UI scroll panel. Awake stores the starting positions and
 * the first-to-last distance. Scrolled shifts this object along its local x axis in proportion to
 * the scroll value. ResetScrollPos puts both this object and the panel back where Awake found
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollBox3D : MonoBehaviour {

	public Transform firstInList;
	public Transform lastInList;
	public RectTransform scrollPanel;

	private Transform thisTransform;
	private Vector3 initialPos;
	private float fullDistance;
	private Vector3 initialScrollPanelPos;

	// Use this for initialization
	void Awake () {
		thisTransform = transform;
		initialPos = thisTransform.position;
		// The list length is measured once, so items moved after Awake do not change the scroll
		// range.
		fullDistance = Vector3.Distance(lastInList.position, firstInList.position);
		initialScrollPanelPos = scrollPanel.position;
	}
	
	public void ResetScrollPos() {
		thisTransform.position = initialPos;
		scrollPanel.position = initialScrollPanelPos;
	}

	public void ResetScrollPosOnCharacter() {
	}

	public void Scrolled(Vector2 vec) {
		// With a list length of 10 and vec.x of 0.5, the list moves back along its local x axis by
		// 5 units times this transform's scale.
		thisTransform.position = initialPos + thisTransform.TransformVector(1, 0, 0) * -vec.x * fullDistance;
	}
}
