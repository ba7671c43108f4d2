/// <summary>
/// Upgradable items; each value indexes a saved item level.
/// </summary>
public enum UpgradeItemType {
	MAGNET,
	PISTOL,
	M16,
	SHOTGUN,
	LASER,
	ROCKET,
	LIGHTNING,
	COUNT
}
