/// <summary>
/// A run of lanes: the first lane and how many lanes it covers.
/// </summary>
public struct IndexSpan {
	public int startIndex;
	public int width;
}
