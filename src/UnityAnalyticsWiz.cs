/*
 * Starts the Unity Analytics SDK at scene start with the project id set in the inspector.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsWiz : MonoBehaviour
{
	public string projID;
	
	void Start()
	{
		UnityAnalytics.StartSDK(projID);
	}
}
