using UnityEngine;

/// <summary>
/// Every method is empty, so Open does nothing.
/// </summary>
public class ControlsMenuController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Open()
	{

	}
}
