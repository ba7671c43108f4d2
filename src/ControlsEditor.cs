/*
 * Lets the player resize and drag an on-screen control image and keeps the layout in PlayerPrefs.
 * Position, scale and side are static, so other code can read the current layout. Awake seeds them
 * from the image's anchored position and the screen size, OnEnable replaces them with any saved
 * values and applies them, and OnDisable writes them back.
 */
using UnityEngine;

public class ControlsEditor : MonoBehaviour
{
	/// <summary>
	/// width and height hold the image's x and y position, not its size.
	/// </summary>
	public static float width, height, scale;
	
	private Vector3 baseScale;

	public float largeScreenWidthInInches = 7.0f;
	public float largeScreenScaleFactor = 0.85f;

	public static int isOnLeft = 1;

	// Use this for initialization
	void Awake ()
	{
		UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image>();

		width = image.rectTransform.anchoredPosition.x;
		height = image.rectTransform.anchoredPosition.y;
		
		baseScale = transform.localScale;
		
		// Screen.dpi is 0 when unknown, which makes this division infinite and selects the
		// large-screen scale.
		float widthInInches = Screen.width / Screen.dpi;
		
		RectTransform rect = GetComponent<RectTransform>();
		if(widthInInches > largeScreenWidthInInches && rect != null)
		{
			scale = largeScreenScaleFactor;
		}
		else
		{
			scale = 1;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void OnBigger()
	{
		UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image>();

		Vector3[] v = new Vector3[4];
		image.rectTransform.GetWorldCorners(v);
		float oldWidth = Mathf.Abs(v[0].x - v[2].x);
		float oldHeight = Mathf.Abs(v[0].y - v[1].y);
		
		// Scale moves in steps of 0.1 within 0.5 to 1.5, in OnBigger and OnSmaller alike.
		scale = Mathf.Min(scale + 0.1f, 1.5f);
		transform.localScale = new Vector3(baseScale.x * scale, baseScale.y * scale, baseScale.z * scale);

		image.rectTransform.GetWorldCorners(v);
		float newWidth = Mathf.Abs(v[0].x - v[2].x);
		float newHeight = Mathf.Abs(v[0].y - v[1].y);

		// Half the size change is taken off the position: growing from 100 to 110 units wide moves
		// x 5 units left. The image's midpoint stays put when its position is its lower-left
		// corner.
		width += (oldWidth - newWidth) / 2;
		height += (oldHeight - newHeight) / 2;

		transform.position = new Vector3(width, height, 0);
	}

	public void OnSmaller()
	{
		UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image>();

		Vector3[] v = new Vector3[4];
		image.rectTransform.GetWorldCorners(v);
		float oldWidth = Mathf.Abs(v[0].x - v[2].x);
		float oldHeight = Mathf.Abs(v[0].y - v[1].y);
		
		scale = Mathf.Max(scale - 0.1f, 0.5f);
		transform.localScale = new Vector3(baseScale.x * scale, baseScale.y * scale, baseScale.z * scale);

		image.rectTransform.GetWorldCorners(v);
		float newWidth = Mathf.Abs(v[0].x - v[2].x);
		float newHeight = Mathf.Abs(v[0].y - v[1].y);

		width += (oldWidth - newWidth) / 2;
		height += (oldHeight - newHeight) / 2;

		transform.position = new Vector3(width, height, 0);
	}
	
	public void OnDrag()
	{
		UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image>();

		//get current widths + height
		Vector3[] v = new Vector3[4];
		image.rectTransform.GetWorldCorners(v);
		float currentWidth = Mathf.Abs(v[0].x - v[2].x);
		float currentHeight = Mathf.Abs(v[0].y - v[1].y);

		// The pointer is clamped to the screen, then offset by half the image's current size.
		width = Mathf.Max(0, Mathf.Min(Screen.width, Input.mousePosition.x)) - currentWidth / 2;
		height = Mathf.Max(0, Mathf.Min(Screen.height, Input.mousePosition.y)) - currentHeight / 2;
		transform.position = new Vector3(width, height, 0);
		// isOnLeft is 1 when the pointer is in the left half of the screen and 0 otherwise; it is
		// an int so it can be stored with PlayerPrefs.SetInt.
		isOnLeft = (Input.mousePosition.x / Screen.width < 0.5) ? 1 : 0;
	}

	void OnEnable()
	{
		// Each key is read only if it exists, so a missing key keeps the value from Awake or from
		// an earlier enable.
		if(PlayerPrefs.HasKey("controlsPosWidth"))
		{
			width = PlayerPrefs.GetFloat("controlsPosWidth");
		}
		if(PlayerPrefs.HasKey("controlsPosHeight"))
		{
			height = PlayerPrefs.GetFloat("controlsPosHeight");
		}
		if(PlayerPrefs.HasKey("controlsScale"))
		{
			scale = PlayerPrefs.GetFloat("controlsScale");
		}
		if(PlayerPrefs.HasKey("isOnLeft"))
		{
			isOnLeft = PlayerPrefs.GetInt("isOnLeft");
		}

		transform.position = new Vector3(width, height, 0);
		// This relies on baseScale being set in Awake, which runs before OnEnable.
		transform.localScale = new Vector3(baseScale.x * scale, baseScale.y * scale, baseScale.z * scale);
	}
	
	void OnDisable()
	{
		PlayerPrefs.SetFloat("controlsPosWidth", width);
		PlayerPrefs.SetFloat("controlsPosHeight", height);
		PlayerPrefs.SetFloat("controlsScale", scale);
		PlayerPrefs.SetInt("isOnLeft", isOnLeft);
	}
}
