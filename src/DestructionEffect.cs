/// <summary>
/// The effect shown when something is destroyed.
/// </summary>
public enum DestructionEffect {
	None,
	Fire,
	Explosion,
	Electricity,
	Laser
}
