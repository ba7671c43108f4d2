using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers for building the scenes in code: plain and UI objects, buttons wired to the game's
/// handlers, clips, and blank placeholders for the art and UI that the game's fields hold.
/// </summary>
static class Build
{
	/// <summary>A new active object under the parent.</summary>
	public static GameObject Object(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Object(name, parent).AddComponent<T>();
	}

	/// <summary>A UI object (with a RectTransform).</summary>
	public static GameObject Ui(string name, Transform parent)
	{
		return Object(name, parent, typeof(RectTransform));
	}

	public static Text Text(string name, Transform parent)
	{
		return Ui(name, parent).AddComponent<Text>();
	}

	/// <summary>A button whose click runs the handler.</summary>
	public static GameObject Button(string name, Transform parent, Action onClick)
	{
		GameObject go = Ui(name, parent);
		go.AddComponent<Image>();
		go.AddComponent<Button>().onClick.AddListener(() => onClick());
		return go;
	}

	/// <summary>A button the player holds down: press and release run the handlers.</summary>
	public static GameObject HoldButton(string name, Transform parent, Action down, Action up)
	{
		GameObject go = Button(name, parent, () => { down(); up(); });
		Hold hold = go.AddComponent<Hold>();
		hold.down = down;
		hold.up = up;
		return go;
	}

	public static AnimationClip Clip(Animation animation, string name, float length, params object[] timeAndEvent)
	{
		AnimationClip clip = new AnimationClip(name, length);
		for (int i = 0; i + 1 < timeAndEvent.Length; i += 2)
			clip.events.Add(new AnimationEvent(Convert.ToSingle(timeAndEvent[i]), (string)timeAndEvent[i + 1]));
		animation.AddClip(clip);
		return clip;
	}

	/// <summary>
	/// Gives every component in the tree what the engine's serializer would: empty arrays, lists
	/// and strings, and a blank placeholder for each art or UI field left empty (an object, a
	/// component on a child, a clip). References between the game's own components are not made
	/// up: the scene sets them.
	/// </summary>
	public static void Placeholders(GameObject root)
	{
		foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true))
			Fill(b, b.gameObject);
	}

	static void Fill(object owner, GameObject at)
	{
		for (Type t = owner.GetType(); t != null && t.Assembly == typeof(GameData).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsInitOnly) continue;
				object value = f.GetValue(owner);
				if (value is Array)
				{
					Array array = (Array)value;
					for (int i = 0; i < array.Length; i++)
						if (array.GetValue(i) == null) array.SetValue(Blank(f.FieldType.GetElementType(), f.Name + i, at), i);
					continue;
				}
				if (value != null && !(value is UnityEngine.Object && (UnityEngine.Object)value == null)) continue;
				if (f.FieldType.IsArray) f.SetValue(owner, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(owner, Activator.CreateInstance(f.FieldType));
				else if (f.FieldType == typeof(string)) f.SetValue(owner, "");
				else if (f.FieldType.IsClass && f.FieldType.Assembly == typeof(GameData).Assembly && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)
					&& f.FieldType.IsSerializable && !typeof(Delegate).IsAssignableFrom(f.FieldType))
				{
					object inner = Activator.CreateInstance(f.FieldType);
					Fill(inner, at);
					f.SetValue(owner, inner);
				}
				else f.SetValue(owner, Blank(f.FieldType, f.Name, at));
			}
	}

	static readonly Type[] artAndUi = {
		typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(Animation), typeof(Text), typeof(Image),
		typeof(AudioSource), typeof(ParticleSystem), typeof(Light), typeof(Renderer), typeof(LineRenderer),
		typeof(TrailRenderer), typeof(TextMesh), typeof(AudioClip), typeof(Sprite), typeof(Material), typeof(Texture2D),
		typeof(Texture)
	};

	/// <summary>
	/// A blank of an art or UI type, under the object that holds the field (a clip comes with a
	/// source to play it); null for any other type.
	/// </summary>
	static object Blank(Type type, string name, GameObject at)
	{
		if (Array.IndexOf(artAndUi, type) < 0) return null;
		if (type == typeof(AudioClip))
		{
			if (at.GetComponent<AudioSource>() == null) at.AddComponent<AudioSource>();
			return new AudioClip(name, 0.5f);
		}
		if (type == typeof(Sprite)) return new Sprite();
		if (type == typeof(Material)) return new Material();
		if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(4, 4);
		bool ui = at.transform is RectTransform || type == typeof(Text) || type == typeof(Image) || type == typeof(RectTransform);
		GameObject go = ui ? Ui(name, at.transform) : Object(name, at.transform);
		if (type == typeof(GameObject)) return go;
		if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
		return go.AddComponent(type);
	}
}

/// <summary>The press and release handlers of a button held down (the game's UI calls them on pointer down and up).</summary>
class Hold : MonoBehaviour
{
	public Action down, up;
}
