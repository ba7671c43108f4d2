using UnityEngine;

/// <summary>
/// Removes this object at startup on Amazon TV builds.
/// </summary>
public class DeleteInAmazonTV : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
		if(GameData.platform == Platform.AMAZON_TV)
		{
			Destroy(gameObject);
		}
	}
}
