/*
 * Spawns herders that cross a slice built by one of two factory methods, all at one random speed
 * drawn per herd. Each herd copies the static direction when it starts, so SetDirection affects
 * only herds that start later. PreWarm fills the lane before play, and Update then adds one herder
 * per random interval while the game is playing.
 */
using UnityEngine;
using System.Collections.Generic;

// Simple herd control logic. Can try to contain the herd by setting a width and height.
public class Herd : Slice {
	public GameObject herderPrefab;
	public bool doOnce;

	public float minSpacing = 1.0f;
	public float maxSpacing = 1.0f;
	public float minSpeed = 1.0f;
	public float maxSpeed = 3.0f;
	public bool preWarm = true;

	float nextHerderTime;

	float speed;

	bool direction;

	bool hasHerders = true;

	Vector3 offset = Vector3.zero;
	
	static bool currentDirection = false;
	
	public static void SetDirection(bool dir){
		currentDirection = dir;
	}
	
	/// <summary>
	/// The slice sits at z equal to its index. Traversability is seeded from the previous slice
	/// before being computed.
	/// </summary>
	public static Slice CreateField(int index, bool[] previousTraversability) {
		GameObject herdObj = PrefabFactory.Instance.CreateSlice("fieldherd");
		Herd herd = herdObj.GetComponent<Herd> ();
		herd.index = index;
		herd.transform.position += Vector3.forward * index;
		herd.Color ();
		herd.makeExterior(false, true, true, true);
		herd.SetTraversability(previousTraversability);
		herd.ComputeTraversability();
		return herd;
	}

	public static Slice CreateJungle(int index, bool[] previousTraversability, bool hasHerders = true) {
		GameObject jungleGameObject = PrefabFactory.Instance.CreateSlice("jungleherd");
		Herd herd = jungleGameObject.GetComponent<Herd> ();
		herd.hasHerders = hasHerders;
		herd.offset = Vector3.forward * 0.5f;
		herd.index = index;
		herd.transform.position += Vector3.forward * index;
		herd.Color ();
		herd.makeExterior(false, true, true, true);
		herd.SetTraversability(previousTraversability);
		// Random.Range with integers excludes the upper bound, so the argument is 2, 3 or 4.
		herd.makeInterior(Random.Range(2, 5), false, true);
		herd.ComputeTraversability();
		return herd;
	}

	void Start () {
		if (!hasHerders) {
			return;
		}

		speed = Random.Range(minSpeed, maxSpeed);
		// The interval is spacing divided by speed, so herders end up spacing units apart: spacing
		// 1 at speed 2 gives 0.5 s.
		nextHerderTime = Time.time + Random.Range(minSpacing, maxSpacing) / speed;

		direction = currentDirection;

		PreWarm();
	}

	void PreWarm() {
		if (!hasHerders || !preWarm) {
			return;
		}

		float timeGap = 0f;
		List<Herder> herders = new List<Herder> ();
		while(true) {
			bool offscreen = false;

			// Each pass moves every herder by speed times the gap, which equals the drawn spacing.
			// With spacing 1, the first herder leaves the -5 to 15 band after 21 passes, so 21
			// herders are placed.
			foreach (Herder zombie in herders) {
				// Move the zombies along to where they should be once the level has scrolled into view
				zombie.transform.position += zombie.transform.forward * speed * timeGap;

				if (zombie.transform.position.x < -5 || zombie.transform.position.x > 15) {
					// If we find an offscreen zombie, stop the prewarming
					offscreen = true;
				}
			}

			if (offscreen) {
				break;
			}

			// Otherwise, create a zombie and keep going
			GameObject herderObj = (GameObject)Instantiate(herderPrefab);

			Herder herder = herderObj.GetComponent<Herder>();
			herder.Init (new Vector3(direction ? 15 : -5, SurfaceHeight(), index) + this.offset, direction ? Vector3.left : Vector3.right, speed);

			herders.Add (herder);

			timeGap = Random.Range (minSpacing, maxSpacing) / speed;
		}
	}

	void Update () {
		if (!hasHerders) {
			return;
		}

		if (GameData.gameState != GameState.PLAYING) {
			return;
		}

		if(Time.time >= nextHerderTime) {
			if (herderPrefab != null) {
				GameObject herderObj = (GameObject)Instantiate(herderPrefab);

				Herder herder = herderObj.GetComponent<Herder>();
				herder.Init (new Vector3(direction ? 15 : -5, SurfaceHeight(), index) + offset, direction ? Vector3.left : Vector3.right, speed);
			}
			
			// The timer advances even when herderPrefab is null, and doOnce ends spawning after
			// the first interval.
			nextHerderTime = Time.time + Random.Range(minSpacing, maxSpacing) / speed;

			if (doOnce) {
				hasHerders = false;
			}
		}
	}
}
