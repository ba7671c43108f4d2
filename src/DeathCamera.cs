/*
 * Follows the target each frame at the offset captured from the camera's starting position, never
 * going below that starting height, and offers a lazily found shared instance and an on-demand
 * render.
 */
using UnityEngine; 

public class DeathCamera : MonoBehaviour 

	{ 

	public Transform target;
	 
	private static DeathCamera _instance; 

	public float aspect = 1f; 


	public static DeathCamera Instance 

	{ 
		get { 

			if (_instance == null) 
			{ 
				_instance = FindObjectOfType<DeathCamera>(); 
			} 
			return _instance; 
		} 
	}

	void Start() 

	{ 

		if (camera != null) 
		{ 
			camera.aspect = aspect; 
		} 
		offset = transform.position;
	} 

	Vector3 offset = Vector3.zero;

	void Update() 
	{ 
		// Height is the larger of offset.y and target y plus offset.y; with offset.y 5, target y
		// -2 gives 5 and target y 1 gives 6.
		transform.position = new Vector3(target.position.x + offset.x, Mathf.Max(offset.y, target.position.y + offset.y), target.position.z + offset.z);
	}

	public void TakeScreenshot() 
	{ 
		Camera camera = GetComponent<Camera>(); 

		if (camera == null) 
		{ 
			return; 
		} 

		camera.Render(); 
	}

} 
