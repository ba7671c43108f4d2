/*
 * Spawns trigger objects from a prefab that is loaded from Resources once and then cached, each
 * trigger shifted along z by its index. Entering a trigger switches the ambient soundscape to its
 * stored type and destroys the trigger, so it fires only once.
 */
using UnityEngine;

public class AmbientSoundTrigger : MonoBehaviour
{
	private static string prefabPath = "Prefabs/Effects/AmbientSoundTrigger";
	
	private SoundscapeType soundscapeType;

	private static Object prefab = null;
	
	public static Object Prefab()
	{
		if(prefab != null){
			return prefab;
		}

		prefab = Resources.Load(prefabPath);
		return prefab;
	}
	
	public static AmbientSoundTrigger Create(int index, SoundscapeType soundscapeType)
	{
		GameObject go = Instantiate(Prefab()) as GameObject;
		AmbientSoundTrigger ast = go.GetComponent<AmbientSoundTrigger>();
		ast.transform.position += index * Vector3.forward;
		ast.soundscapeType = soundscapeType;
		return ast;
	}
	
	void OnTriggerEnter ()
	{
		Debug.Log("Soundscape trigger changing soundscape to " + soundscapeType);
		AmbientSoundManager.ChangeSoundscape(soundscapeType);
		Destroy(gameObject);
	}
}
