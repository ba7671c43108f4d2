/// <summary>
/// Where a fence stands in a pen.
/// </summary>
public enum FencingType {
	Entrance,
	DoubleEntrance,
	Exit,
	DoubleExit,
	Interior
}
