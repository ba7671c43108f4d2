/// <summary>
/// Tutorial steps, in the order they are shown.
/// </summary>
public enum TutorialTriggerType {
	Hop,
	TurnLeft,
	TurnRight,
	ShootLeft,
	ShootUp,
	Clear
}
