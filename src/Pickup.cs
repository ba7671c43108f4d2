/*
 * Handles a collectible: static factories build coins, weapons and timed pickups through
 * PrefabFactory, and OnTriggerEnter hands the pickup to a touching MainPlayer. Update spins it and
 * pulls coins toward an enabled magnet. Timed pickups are hidden, reparented to the player and
 * counted down through Advance.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
	public PickupType pickupType;
	/// <summary>
	/// Seconds left on a timed pickup; GiveToPlayer extends it by the upgrade bonus.
	/// </summary>
	public float timer;
	public UpgradeItemType upgradeItemType;
	public float increasePerUpgrade;
	public CharacterType premiumBonusCharacter;
	public float premiumBonusAmount;

	public float multiplier = 1;

	private Magnet magnet;

	private float rotateSpeed = 160;

	/// <summary>
	/// Only coins react to magnets; for other kinds the call does nothing.
	/// </summary>
	public void AddMagnet(Magnet m)
	{
		if (pickupType != PickupType.Coin) {
			return;
		}
		magnet = m;
	}

	public void RemoveMagnet(Magnet m)
	{
		if (pickupType != PickupType.Coin) {
			return;
		}
		// Clears only when the leaving magnet is the one held, so another magnet leaving does not
		// detach it.
		if (magnet == m) {
			magnet = null;
		}
	}

	/// <summary>
	/// Returns true once the timer reaches zero or below; e.g. 0.3 left and t 0.5 gives -0.2 and
	/// true.
	/// </summary>
	public bool Advance(float t)
	{
		timer -= t;
		if (timer <= 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Forces expiry: the next Advance returns true for any non-negative step.
	/// </summary>
	public void Empty()
	{
		timer = 0;
	}

	public static Pickup CreatePistol()
	{
		GameObject clone = PrefabFactory.Instance.CreateWeaponPickup(1);
		return clone.GetComponent<Pickup>();
	}
	
	public static Pickup CreatePistolOrShotgun()
	{
		GameObject clone = PrefabFactory.Instance.CreateWeaponPickup(Random.Range(0, 2) == 0 ? 1 : 3);
		return clone.GetComponent<Pickup>();
	}

	public static Pickup CreateRPG()
	{
		GameObject clone = PrefabFactory.Instance.CreateWeaponPickup(5);
		Pickup pickup = clone.GetComponent<Pickup>();
		Weapon w = pickup.GetComponent<Weapon>();
		w.ammo = 1;
		
		return pickup;
	}

	public static Pickup CreateWeapon()
	{
		GameObject clone = PrefabFactory.Instance.CreateWeaponPickup_Random();
		return clone.GetComponent<Pickup>();
	}

	public static Pickup CreateCoin()
	{
		GameObject clone = PrefabFactory.Instance.CreatePickup(0);
		return clone.GetComponent<Pickup>();
	}

	public static Pickup CreateRandom()
	{
		// Random.Range(0, 5) yields 0 to 4, so a weapon and a non-coin pickup each come up one
		// time in five, and a coin three times in five.
		switch (Random.Range(0, 5)) {
		case 0:
			return CreateWeapon();
		case 1:
			GameObject clone = PrefabFactory.Instance.CreatePickup_Random_NoCoin();
			return clone.GetComponent<Pickup>();
		default:
			return CreateCoin();
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		MainPlayer player = other.gameObject.GetComponent<MainPlayer>();
		if (player == null) {
			return;
		}
		if (audio != null) {
			audio.Play();
		}
		GiveToPlayer(player);
	}

	public void GiveToPlayer(MainPlayer player)
	{
		if (pickupType == PickupType.Weapon) {
		} else if (pickupType == PickupType.Coin) {

			SoundsManager.PlaySound(SoundType.COIN, 0.25f);
			Destroy(gameObject);
		} else {
			// Extra time scales with the stored upgrade level; e.g. level 2 and 1.5 per upgrade
			// adds 3 seconds.
			timer += GameData.GetPickupLevel(upgradeItemType) * increasePerUpgrade;
			player.AddActivePickup(this);

			// Instead of being destroyed, the pickup is hidden and made to follow the player, so
			// it stays alive while active.
			Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>();
			foreach (Renderer rend in rends) {
				rend.enabled = false;
			}
			collider.enabled = false;
			transform.parent = player.transform;
		}
		if (audio) {	// sound effect
			audio.Play();
		}
	}

	private void Start()
	{
		transform.Rotate(0, Random.Range(0, 360), 0);
	}

	private void Update()
	{
		if (GameData.gameState == GameState.PAUSED) return;
		transform.Rotate(0, Time.deltaTime * rotateSpeed, 0);
		if (pickupType == PickupType.Coin && magnet != null && magnet.IsEnabled()) {
			// MoveTowards never overshoots the magnet; the step is the per-second attract speed
			// times frame time.
			transform.position = Vector3.MoveTowards(transform.position, magnet.transform.position, magnet.AttractSpeed(transform.position) * Time.deltaTime);
		}
	}
}
