/// <summary>
/// The store build this game runs as.
/// </summary>
public enum Platform {
	GOOGLE,
	AMAZON_TV
}
