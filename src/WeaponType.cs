/// <summary>
/// Weapons a hero can carry.
/// </summary>
public enum WeaponType {
	Pistol,
	M16,
	Shotgun,
	Laser,
	RPG,
	Chainsaw,
	Lightning
}
