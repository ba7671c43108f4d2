/*
 * Each time the button is enabled, it shows the pad sprite if an InControl device is attached and
 * padSprite is set, and the touch sprite otherwise. Clicking then opens the controls menu in touch
 * mode or activates obj in pad mode.
 */
using UnityEngine;

public class ControlButton : MonoBehaviour
{
	public GameController gameController;
	public Sprite touchSprite;
	public Sprite padSprite;

	public GameObject obj;
	private bool isTouch = true;

	void OnEnable()
	{
		UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image>();
		if(image == null)
		{
			return;
		}

		if(InControl.InputManager.ActiveDevice.IsAttached && padSprite != null)
		{
			image.sprite = padSprite;
			isTouch = false;
		}
		else
		{
			image.sprite = touchSprite;
			isTouch = true;
		}
	}

	public void OnClick()
	{
		if(isTouch)
		{
			gameController.OpenControlsMenu();
		}
		else
		{
			obj.SetActive(true);
		}
	}
}
