/// <summary>
/// How hard a hit is, weakest first.
/// </summary>
public enum ImpactStrength {
	Low,
	Medium,
	High,
	All
}
