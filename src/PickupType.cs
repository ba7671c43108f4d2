/// <summary>
/// What a pickup gives.
/// </summary>
public enum PickupType {
	Coin,
	Magnet,
	Shield,
	Speed,
	Weapon
}
