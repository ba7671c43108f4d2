using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PowerupGUIItem : MonoBehaviour
{
	/// <summary>
	/// Vertical distance between stacked panels; rank 2 sits 90 units below basePos.
	/// </summary>
	private const float panelSpacing = 45f;
	private const float moveSpeedX = 1000f;
	private const float moveSpeedY = 300f;
	private const float hiddenX = 180f;

	public Image meterFill; // fill image

	private Vector3 basePos; // the starting position of this item in the center console (all other items are placed lower than this one)
	private bool baseSet;
	private Vector3 target; // the target position
	private Vector3 hideModifier; // position modifier used for time delayed hiding

	private int rank;
	private float maxValue;

	// call this to reveal a powerup interface
	public void Show(int rank)
	{
		// The editor position is captured once, on the first Show, as the top slot; Awake
		// deliberately leaves localPosition alone so this reads the layout value.
		if (!baseSet) {
			basePos = transform.localPosition;
			baseSet = true;
		}
		gameObject.SetActive(true);
		SetRank(rank);
		// Starts off to the left of its slot so Update slides it in.
		transform.localPosition = target + Vector3.left * hiddenX;
	}

	// call this to immediately hide this item - panels will move up to fill in the vacant node
	public void hide()
	{
		gameObject.SetActive(false);
		SetRank(0);
	}

	// use this to change the rank, moving the panel to a new position
	public void SetRank(int rank)
	{
		this.rank = rank;
		target = basePos + rank * panelSpacing * Vector3.down;
	}

	// run this to set the meter fill value, value is relative to the maximum value known for the powerup
	public void SetValue(float value)
	{
		// The largest value seen becomes full scale, so the first value shown fills the meter
		// completely; maxValue is never reset.
		if (value >= maxValue) {
			maxValue = value;
		}
		meterFill.fillAmount = Mathf.Max(0, value / maxValue);
		if (meterFill.fillAmount == 0) {
			// An empty meter triggers a delayed slide-out rather than an immediate hide.
			StartCoroutine(WaitAndHide(0.1f));
		} else {
			// A new value cancels a pending slide-out.
			hideModifier = Vector3.zero;
		}
	}

	private IEnumerator WaitAndHide(float waitTime)
	{
		yield return new WaitForSeconds(waitTime); // wait a bit, just in case a fill value comes in between
		if (meterFill.fillAmount == 0) {
			hideModifier = Vector3.left * hiddenX;
		}
	}

	private void Awake()
	{
		maxValue = 0f;
		SetRank(0); // doesn't set localposition
		hide(); // doesn't set localposition
	}

	private void Update()
	{
		if (GameData.gameState == GameState.PAUSED) return;

		// Only x moves fast; y moves slower so rank changes glide vertically.
		Vector3 actualTarget = target + hideModifier; // we add the two because one of them is going to be zero anyways
		if (transform.localPosition != actualTarget) {
			transform.localPosition = new Vector3(
				Mathf.MoveTowards(transform.localPosition.x, actualTarget.x, moveSpeedX * Time.deltaTime),
				Mathf.MoveTowards(transform.localPosition.y, actualTarget.y, moveSpeedY * Time.deltaTime),
				actualTarget.z
			);
			// Once fully slid out, the panel is hidden and the list reorders the remaining ranks.
			if (transform.localPosition == actualTarget && hideModifier != Vector3.zero) {
				hideModifier = Vector3.zero;
				hide();
				PowerupsGUI.RemoveItem(this);
			}
		}
	}
}
