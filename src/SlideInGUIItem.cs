/*
 * Slides a GUI element sideways between its resting local position and a point slideDist to its
 * left. SlideIn records the rest position on first use, reactivates a hidden item at the offset
 * and targets the rest position; SlideOut targets the offset, and Update moves toward the target
 * and deactivates the item once an outward slide arrives, doing nothing while paused.
 */
using UnityEngine;

public class SlideInGUIItem : MonoBehaviour {
	protected Vector3 basePos;
	protected bool baseSet;
	public float slideSpeed = 1000;
	public float slideDist = 1000;
	protected Vector3 hideModifier;
	
	public virtual void SlideIn() {
		if(!baseSet) {
			basePos = transform.localPosition;
			baseSet = true;
		}


		if(!gameObject.activeSelf) {
				gameObject.SetActive(true);
				transform.localPosition = basePos + Vector3.left * slideDist;
		}
		hideModifier = Vector3.zero;
	}
	
	public virtual void hide() {
		gameObject.SetActive(false);
	}

	public virtual void SlideOut() {
		hideModifier = Vector3.left * slideDist;
	}
	
	protected virtual void Update() {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}

		Vector3 endPos = basePos + hideModifier;

		if(transform.localPosition != endPos) {
			// x and y each move at most slideSpeed units per second, while z jumps straight to the
			// target.
			transform.localPosition = new Vector3(Mathf.MoveTowards(transform.localPosition.x, endPos.x, slideSpeed * Time.deltaTime),
			                                      Mathf.MoveTowards(transform.localPosition.y, endPos.y, slideSpeed * Time.deltaTime),
			                                      endPos.z);
			if(transform.localPosition == endPos) {
				if(hideModifier != Vector3.zero) {
					hide ();
				}
			}
		}
	}
}
