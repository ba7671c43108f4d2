/*
 * Holds prefab references set in the inspector and instantiates them on request, reached through a
 * lazily found singleton that survives scene loads. Indexed creators bounds-check the index,
 * logging and returning null when it is bad. The _Random variants draw a uniform index over the
 * whole array. Every creator casts with as GameObject, so a prefab that is not a GameObject yields
 * null rather than an exception. CreateSlice looks prefabs up by string id instead of index.
 */
using UnityEngine;

[System.Serializable]
public class SlicePrefab
{
	public Object prefab;
	/// <summary>
	/// CreateSlice compares this with ==, an exact, case-sensitive match.
	/// </summary>
	public string id; //TerrainGenerator id
}

public class PrefabFactory : MonoBehaviour
{
	/// <summary>
	/// This is the cache behind Instance, filled on first access by searching the scene.
	/// </summary>
	static PrefabFactory _instance;
	public SlicePrefab[] slicePrefabs; //these fit in the terrain slice prefab list, not the slice prefabs list
	
	public Object[] burningCarPrefabs;
	public Object[] flippedCarPrefabs;
	public Object[] gasStationPrefabs;
	public Object flameEmitterPrefab;
	public Object barrelEmitterPrefab;
	public Object[] buildingPrefabs;
	public Object mausoleumPrefab;
	public Object swingPrefab;
	public Object fountainPrefab;
	public Object[] polePrefabs;
	public Object[] emergencyVehiclePrefabs;
	public Object[] regularVehiclePrefabs;
	public Object[] logPrefabs;
	
	/// <summary>
	/// CreatePickup_Random_NoCoin relies on index 0 being the coin, so the order of this array
	/// matters.
	/// </summary>
	public Object[] pickupPrefabs;
	public Object[] weaponPickupPrefabs;
	
	public Object zombiePrefab;
	public Object gunnerPrefab;
	public Object grenadierPrefab;
	
	public Object zombieScoreTagPrefab;
	public Object lineFaderPrefab;
	
	public Object lightningEffectPrefab;
	public Object zombieShockPrefab;
	public Object teslaCoilPrefab;
	public Object glowEffectPrefab;
	public Object groundShockEffectPrefab;
	
	public Object grenadePrefab;
	
	public Object raptorPrefab;
	public Object dilophosaurusPrefab;
	public Object rexPrefab;
	
	
	/// <summary>
	/// Returns the cached instance, searching the scene only while the cache is null. With no
	/// PrefabFactory present it returns null and searches again on every access. Unity's null check
	/// treats a destroyed object as null, so a destroyed instance is replaced on the next access.
	/// </summary>
	public static PrefabFactory Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType <PrefabFactory> ();
			}
			
			return _instance;
		}
	}
	
	// TERRAIN ==========================================================
	
	public GameObject CreateSlice (string sliceId)
	{
		// This is a linear scan on every call. Unknown ids are logged and give null, so callers
		// receive no slice.
		for (int i = 0; i < slicePrefabs.Length; i++)
		{
			SlicePrefab thisSlice = slicePrefabs[i];
			if (thisSlice.id == sliceId)
			{
				// Returns on the first match, so a later entry with a duplicate id is never used.
				return Instantiate (thisSlice.prefab) as GameObject;
			}
		}
		
		Debug.Log ("PrefabFactory: CreateSlice: Couldn't find slice with id '" + sliceId + "'");
		return null;
	}
	
	public GameObject CreateBurningCar_Random ()
	{
		// Integer Random.Range excludes its upper bound, so this spans 0 to Length-1; for example,
		// 4 prefabs give 0 to 3. An empty array yields 0, which CreateBurningCar rejects with a
		// log and null.
		return CreateBurningCar (Random.Range (0, burningCarPrefabs.Length));
	}
	
	public GameObject CreateBurningCar (int ind)
	{
		// Negative and too-large indices are logged and return null instead of throwing an index
		// exception.
		if (ind < 0 || ind >= burningCarPrefabs.Length)
		{
			Debug.Log ("PrefabFactory: CreateBurningCar: Tried to create a non-existent prefab!");
			return null;
		}
		
		return Instantiate (burningCarPrefabs[ind]) as GameObject;
	}
	
	public GameObject CreateFlippedCar_Random ()
	{
		return CreateFlippedCar (Random.Range (0, flippedCarPrefabs.Length));
	}
	
	public GameObject CreateFlippedCar (int ind)
	{
		if (ind < 0 || ind >= flippedCarPrefabs.Length)
		{
			Debug.Log ("PrefabFactory: CreateFlippedCar: Tried to create a non-existent prefab!");
			return null;
		}
		
		return Instantiate (flippedCarPrefabs[ind]) as GameObject;
	}
	
	/// <summary>
	/// Gas stations, buildings, poles and logs have no random variant, so callers always choose the
	/// index.
	/// </summary>
	public GameObject CreateGasStation (int ind)
	{
		if (ind < 0 || ind >= gasStationPrefabs.Length)
		{
			Debug.Log ("PrefabFactory: CreateGasStation: Tried to create a non-existent prefab!");
			return null;
		}
		
		return Instantiate (gasStationPrefabs[ind]) as GameObject;
	}
	
	public GameObject CreateFlameEmitter ()
	{
		// Single-prefab creators return the instance at the position and rotation stored in the
		// prefab; callers place it.
		return Instantiate (flameEmitterPrefab) as GameObject;
	}
	
	public GameObject CreateBarrelEmitter ()
	{
		return Instantiate (barrelEmitterPrefab) as GameObject;
	}
	
	public GameObject CreateBuilding (int ind)
	{
		if (ind < 0 || ind >= buildingPrefabs.Length)
		{
			Debug.Log ("PrefabFactory: CreateBuilding: Tried to create a non-existent prefab!");
			return null;
		}
		
		return Instantiate (buildingPrefabs[ind]) as GameObject;
	}
	
	public GameObject CreateMausoleum ()
	{
		return Instantiate (mausoleumPrefab) as GameObject;
	}
	
	public GameObject CreateSwing ()
	{
		return Instantiate (swingPrefab) as GameObject;
	}
	
	public GameObject CreateFountain ()
	{
		return Instantiate (fountainPrefab) as GameObject;
	}
	
	public GameObject CreatePole (int ind)
	{
		if (ind < 0 || ind >= polePrefabs.Length)
		{
			Debug.Log ("PrefabFactory: CreatePole: Tried to create a non-existent prefab!");
			return null;
		}
		
		return Instantiate (polePrefabs[ind]) as GameObject;
	}
	
	public GameObject CreateEmergencyVehicle_Random ()
	{
		return CreateEmergencyVehicle (Random.Range (0, emergencyVehiclePrefabs.Length));
	}
	
	public GameObject CreateEmergencyVehicle (int ind)
	{
		if (ind < 0 || ind >= emergencyVehiclePrefabs.Length)
		{
			Debug.Log ("PrefabFactory: CreateEmergencyVehicle: Tried to create a non-existent prefab!");
			return null;
		}
		
		return Instantiate (emergencyVehiclePrefabs[ind]) as GameObject;
	}
	
	public GameObject CreateRegularVehicle_Random ()
	{
		return CreateRegularVehicle (Random.Range (0, regularVehiclePrefabs.Length));
	}
	
	public GameObject CreateRegularVehicle (int ind)
	{
		if (ind < 0 || ind >= regularVehiclePrefabs.Length)
		{
			Debug.Log ("PrefabFactory: CreateRegularVehicle: Tried to create a non-existent prefab!");
			return null;
		}
		
		return Instantiate (regularVehiclePrefabs[ind]) as GameObject;
	}
	
	public GameObject CreateLog (int ind)
	{
		if (ind < 0 || ind >= logPrefabs.Length)
		{
			Debug.Log ("PrefabFactory: CreateLog: Tried to create a non-existent prefab!");
			return null;
		}
		
		return Instantiate (logPrefabs[ind]) as GameObject;
	}
	
	
	// PICKUPS
	// ======================================================================
	
	public GameObject CreatePickup_Random ()
	{
		return CreatePickup (Random.Range (0, pickupPrefabs.Length));
	}
	
	/// <summary>
	/// With a single pickup this draws 1, which CreatePickup rejects as out of range.
	/// </summary>
	public GameObject CreatePickup_Random_NoCoin ()
	{
		//starting at 1 removes the coin
		return CreatePickup (Random.Range (1, pickupPrefabs.Length));
	}
	
	public GameObject CreatePickup (int ind)
	{
		if (ind < 0 || ind >= pickupPrefabs.Length)
		{
			Debug.Log ("PrefabFactory: CreatePickup: Tried to create a non-existent prefab!");
			return null;
		}
		
		return Instantiate (pickupPrefabs[ind]) as GameObject;
	}
	
	public GameObject CreateWeaponPickup_Random ()
	{
		return CreateWeaponPickup (Random.Range (0, weaponPickupPrefabs.Length));
	}
	
	public GameObject CreateWeaponPickup (int ind)
	{
		if (ind < 0 || ind >= weaponPickupPrefabs.Length)
		{
			Debug.Log ("PrefabFactory: CreateWeaponPickup: Tried to create a non-existent prefab!");
			return null;
		}
		
		return Instantiate (weaponPickupPrefabs[ind]) as GameObject;
	}
	
	
	// ENEMIES
	// ========================================================================
	
	public GameObject CreateZombie ()
	{
		return Instantiate (zombiePrefab) as GameObject;
	}
	
	public GameObject CreateGunner ()
	{
		return Instantiate (gunnerPrefab) as GameObject;
	}
	
	public GameObject CreateGrenadier ()
	{
		return Instantiate (grenadierPrefab) as GameObject;
	}
	
	
	// MISC ========================================================
	
	public GameObject CreateZombieScoreTag ()
	{
		return Instantiate (zombieScoreTagPrefab) as GameObject;
	}
	
	public GameObject CreateLineFader ()
	{
		return Instantiate (lineFaderPrefab) as GameObject;
	}
	
	public GameObject CreateLightningEffect ()
	{
		return Instantiate (lightningEffectPrefab) as GameObject;
	}
	
	public GameObject CreateZombieShockEffect ()
	{
		return Instantiate (zombieShockPrefab) as GameObject;
	}
	
	public GameObject CreateTeslaCoil ()
	{
		return Instantiate (teslaCoilPrefab) as GameObject;
	}
	
	public GameObject CreateGlowEffect ()
	{
		return Instantiate (glowEffectPrefab) as GameObject;
	}
	
	public GameObject CreateGroundShockEffect ()
	{
		return Instantiate (groundShockEffectPrefab) as GameObject;
	}
	
	public GameObject CreateGrenade ()
	{
		return Instantiate (grenadePrefab) as GameObject;
	}
	
	public GameObject CreateRaptor ()
	{
		return Instantiate (raptorPrefab) as GameObject;
	}
	
	public GameObject CreateDilophosaurus ()
	{
		return Instantiate (dilophosaurusPrefab) as GameObject;
	}
	
	
	public GameObject CreateRex ()
	{
		return Instantiate (rexPrefab) as GameObject;
	}
	
	// ==========================================================
	
	void Awake ()
	{
		// Persisting the object keeps the cached _instance valid across scene changes.
		DontDestroyOnLoad (gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
