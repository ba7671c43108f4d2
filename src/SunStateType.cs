/// <summary>
/// Weather and time of day.
/// </summary>
public enum SunStateType {
	Sunny,
	Rainy,
	Night
}
