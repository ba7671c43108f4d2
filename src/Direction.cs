/// <summary>
/// A hop or facing direction; None is the default of an unset field.
/// </summary>
public enum Direction {
	None,
	Forward,
	Back,
	Left,
	Right
}
