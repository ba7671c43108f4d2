/// <summary>
/// What a hit can pierce, weakest first.
/// </summary>
public enum Piercing {
	None,
	Flesh,
	Wood,
	Metal
}
