using UnityEngine;

/// <summary>
/// Amazon ads holder that AdsManager keeps a reference to.
/// </summary>
public class AmazonAdsDemoWiz : MonoBehaviour {
}
