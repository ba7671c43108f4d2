/// <summary>
/// How the player died; None while alive.
/// </summary>
public enum DeathState {
	None,
	Dead,
	Burn,
	Crumble,
	Drag,
	Drown,
	Shock,
	Squash,
	Sweep
}
