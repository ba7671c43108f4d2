using UnityEngine;

/// <summary>
/// Removes this object at startup on every platform except Amazon TV.
/// </summary>
public class DeleteInNonAmazonTV : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
		if(GameData.platform != Platform.AMAZON_TV)
		{
			Destroy(gameObject);
		}
	}
}
