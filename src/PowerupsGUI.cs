/*
 * Keeps the stack of on-screen powerup panels. Game code reports weapon ammo or pickup time by
 * type through the static instance set in Awake. That opens a panel for the type if needed and
 * passes it the value. Panels are ranked by their order in activePowerups.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerupsGUI : MonoBehaviour
{
	private static PowerupsGUI gui; // singleton
	
	public PowerupGUIItem pistolItem;
	public PowerupGUIItem m16Item;
	public PowerupGUIItem shotgunItem;
	public PowerupGUIItem laserItem;
	public PowerupGUIItem rpgItem;
	public PowerupGUIItem chainsawItem;
	public PowerupGUIItem lightningItem;
	public PowerupGUIItem speedupItem;
	public PowerupGUIItem shieldItem;
	public PowerupGUIItem magnetItem;

	private List<PowerupGUIItem> activePowerups;

	public static void UpdateGUI(WeaponType weaponType, float value)
	{
		// Does nothing before Awake or after OnDestroy, when no instance is registered.
		if (gui == null) { return; }
		gui.updateGUI(weaponType, value);
	}

	public void updateGUI(WeaponType weaponType, float value)
	{
		PowerupGUIItem item;
		// Weapon types without a panel are ignored.
		switch (weaponType) {
		case WeaponType.Pistol:
			item = pistolItem;
			break;
		case WeaponType.M16:
			item = m16Item;
			break;
		case WeaponType.Shotgun:
			item = shotgunItem;
			break;
		case WeaponType.Laser:
			item = laserItem;
			break;
		case WeaponType.RPG:
			item = rpgItem;
			break;
		case WeaponType.Chainsaw:
			item = chainsawItem;
			break;
		case WeaponType.Lightning:
			item = lightningItem;
			break;
		default:
			return;
		}

		if (!activePowerups.Contains(item)) {
			// A zero or negative value never opens a panel; it only updates one already shown.
			if (value <= 0) { return; }
			// The new panel takes the next free rank; e.g. with two panels active it gets rank 2,
			// the third slot.
			item.Show(activePowerups.Count);
			activePowerups.Add(item);

			if (audio != null) {
				audio.Play();
			}
		}
		item.SetValue(value);
	}

	public static void UpdateGUI(PickupType powerupType, float value)
	{
		if (gui == null) { return; }
		gui.updateGUI(powerupType, value);
	}

	public void updateGUI(PickupType powerupType, float value)
	{
		PowerupGUIItem item;
		switch (powerupType) {
		case PickupType.Speed:
			item = speedupItem;
			break;
		case PickupType.Shield:
			item = shieldItem;
			break;
		case PickupType.Magnet:
			item = magnetItem;
			break;
		default:
			return;
		}

		if (!activePowerups.Contains(item)) {
			if (value <= 0) { return; }
			item.Show(activePowerups.Count);
			activePowerups.Add(item);
			
			if (audio != null) {
				audio.Play();
			}
		}
		item.SetValue(value);
	}

	public static void RemoveItem(PowerupGUIItem item)
	{
		if (gui == null) { return; }
		gui.removeItem(item);
	}

	public void removeItem(PowerupGUIItem item)
	{
		activePowerups.Remove(item);
		// Renumbers from 0 so the remaining panels move up; removing the first of a, b, c gives b
		// rank 0 and c rank 1.
		for (int i = 0; i < activePowerups.Count; i++) {
			activePowerups[i].SetRank(i);
		}
	}

	private void Awake()
	{
		activePowerups = new List<PowerupGUIItem>();
		gui = this;
	}

	private void OnDestroy()
	{
		gui = null;
	}
}
