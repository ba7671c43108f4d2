/*
 * Builds road slices and runs one car along each. Start spawns the car off to the side, and Update
 * waits out a random cooldown. StartCar then places the car at one end and sets it going, and
 * StopCar parks it once it passes a bound and rolls the next wait. The car is a separate object,
 * so OnDestroy removes it along with the slice.
 */
using UnityEngine;

public class Road : Slice
{
	public GameObject carPrefab;
	
	public float minSpeed;
	public float maxSpeed;
	public float minCoolDown;
	public float maxCoolDown;

	private Car car; // the prefab car copy that drives on this road, might be null
	private int direction; // 0 is right to left, 1 is left to right, -1 is random for each new car
	private bool moveCar;
	private float nextStartTime;

	public static Slice CreateMudRoad(int index, bool[] previousTraversability)
	{
		GameObject clone = PrefabFactory.Instance.CreateSlice("mudroad");
		Road slice = clone.GetComponent<Road>();
		
		slice.index = index;
		slice.transform.position += Vector3.forward * index;

		// Mud and dust roads pick a new direction for every car, while tracks fix one direction
		// per slice.
		slice.direction = -1;
		slice.Color();
		slice.SetFullyTraversable();

		return slice;
	}

	public static Slice CreateDustRoad(int index, bool[] previousTraversability)
	{
		GameObject clone = PrefabFactory.Instance.CreateSlice("dustroad");
		Road slice = clone.GetComponent<Road>();
		
		slice.index = index;
		slice.transform.position += Vector3.forward * index;

		slice.direction = -1;
		slice.Color();
		slice.SetFullyTraversable();
		
		return slice;
	}

	public static Slice CreateTrackRoad(int index, bool[] previousTraversability)
	{
		GameObject clone = PrefabFactory.Instance.CreateSlice(Ride.inField ? "fieldtrack" : "track");
		Road slice = clone.GetComponent<Road>();
		
		slice.index = index;
		slice.transform.position += Vector3.forward * index;

		slice.direction = Random.Range(0, 2);
		slice.Color();
		slice.SetFullyTraversable();
		
		return slice;
	}

	private void Start()
	{
		if (carPrefab != null) {
			GameObject clone = Instantiate(carPrefab) as GameObject;
			// Spawned at x = -10, outside the stop bounds, and at the slice's z, so it drives
			// across this slice.
			clone.transform.position = new Vector3(-10, SurfaceHeight(), index);
			car = clone.GetComponent<Car>();
		}
		moveCar = false;
		// The first car starts within minCoolDown seconds; later gaps use the full cooldown range.
		nextStartTime = Time.time + Random.Range(0, minCoolDown);
		if (car != null) {
			// Muted until FadeInAudio runs on the first start.
			car.audio.volume = 0;
		}
	}
	
	private void StartCar()
	{
		if (car != null) {
			// Outside play the call returns without moving nextStartTime, so Update retries it
			// every frame.
			if (GameData.gameState != GameState.PLAYING) {
				return;
			}
			switch (direction) {
			case 0:
				car.transform.forward = Vector3.left;
				car.transform.position = new Vector3(15, car.transform.position.y, car.transform.position.z);
				break;
			case 1:
				car.transform.forward = Vector3.right;
				car.transform.position = new Vector3(-5, car.transform.position.y, car.transform.position.z);
				break;
			default:
				if (Random.Range(0, 2) == 0) {
					car.transform.forward = Vector3.left;
					car.transform.position = new Vector3(15, car.transform.position.y, car.transform.position.z);
				} else {
					car.transform.forward = Vector3.right;
					car.transform.position = new Vector3(-5, car.transform.position.y, car.transform.position.z);
				}
				break;
			}
			car.SetSpeed(Random.Range(minSpeed, maxSpeed));
			moveCar = true;
			car.Drive();
			car.PlayParticles();
			car.FadeInAudio();
		}
	}

	private void StopCar()
	{
		if (car == null) {
			return;
		}
		moveCar = false;

		car.StopParticles();
		nextStartTime = Time.time + Random.Range(minCoolDown, maxCoolDown);
		
		car.FadeOutAudio();
	}

	private void Update()
	{
		if (GameData.gameState == GameState.PAUSED || car == null) {
			return;
		}
		if (moveCar) {
			car.transform.position += Vector3.right * car.Speed() * Time.deltaTime;
			// The bounds -6 and 16 lie one unit beyond the spawn points at -5 and 15.
			if (car.transform.position.x <= -6 || car.transform.position.x >= 16) {
				StopCar();
			}
		} else if (Time.time >= nextStartTime) {
			StartCar();
		}
	}

	protected override void OnDestroy()
	{
		if (car != null) {
			Destroy(car.gameObject);
			car = null;
		}
		base.OnDestroy();
	}
}
