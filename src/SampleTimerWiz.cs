using UnityEngine;
using System;

/// <summary>
/// Countdown to the next free reward, in real time so it keeps running while the app is away.
/// </summary>
public class SampleTimerWiz : MonoBehaviour {

	public float durationSeconds = 600f;

	private DateTime endTime;

	void Awake () {
		endTime = DateTime.Now.AddSeconds(durationSeconds);
	}

	/// <summary>
	/// Minutes and seconds left, or "END" once the countdown has run out.
	/// </summary>
	public string GetTimeLeftString() {
		TimeSpan left = endTime - DateTime.Now;
		if (left <= TimeSpan.Zero) {
			return "END";
		}
		return string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
	}
}
