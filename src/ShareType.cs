/// <summary>
/// Where a screenshot is shared.
/// </summary>
public enum ShareType {
	GENERAL,
	FACEBOOK,
	TWITTER
}
