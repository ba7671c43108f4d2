// Stand-in for the Unity engine's player loop: object registry, MonoBehaviour messages, the frame
// loop the host drives (Host.Step), coroutines, Instantiate, Destroy, scenes and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	/// <summary>
	/// What the host (the start program or a test) calls to do Unity's part: build scenes, run frames,
	/// send application events.
	/// </summary>
	public static class Host
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>Registers the builder that creates a scene's objects when the scene is loaded.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Loads a scene at once: the same as Application.LoadLevel at the end of a frame.</summary>
		public static void LoadScene(string name) { Engine.LoadLevelNow(name); }

		/// <summary>
		/// Builds objects as one scene does: no Awake or OnEnable runs until all of them exist and
		/// their fields are set.
		/// </summary>
		public static void Build(Action build)
		{
			Engine.building++;
			try { build(); }
			finally { Engine.building--; }
			if (Engine.building == 0) Engine.RefreshAll();
		}

		/// <summary>Every live object, in creation order.</summary>
		public static IEnumerable<GameObject> Objects { get { return Engine.objects.ToArray(); } }

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Step(float deltaTime) { Engine.Step(deltaTime); }

		/// <summary>Runs frames of frameTime until the given seconds have passed.</summary>
		public static void Run(float seconds, float frameTime)
		{
			for (float t = 0; t < seconds - 1e-4f; t += frameTime) Engine.Step(frameTime);
		}

		public static void ApplicationPause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }

		public static void ApplicationQuit()
		{
			Engine.Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>Destroys every object and sets the clock back to zero (a fresh start).</summary>
		public static void Reset()
		{
			foreach (GameObject go in new List<GameObject>(Engine.objects))
				if (go.transform.parent == null) Engine.DestroyNow(go);
			Engine.objects.Clear();
			Engine.behaviours.Clear();
			Engine.coroutines.Clear();
			Engine.pendingDestroy.Clear();
			Engine.pendingLevel = null;
			Engine.ResetSystems();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Application.loadedLevelName = "";
			AudioListener.volume = 1;
			Input.touches = new Touch[0];
			Input.mouseButtonHeld = false;
			Input.keysDown.Clear();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeTime;
		internal bool atEndOfFrame, done;
		internal Coroutine waitingFor;
		internal WWW waitingForWWW;
		internal int lastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
	}

	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>The method a script declares under that name, whatever its access, most derived first.</summary>
		internal static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > 0)) found = m;
			return byName[name] = found;
		}

		/// <summary>Calls the message if the script has it; an exception is logged as the engine does.</summary>
		internal static bool Call(MonoBehaviour target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				args = new object[] { arg != null || !p.IsValueType ? arg : Activator.CreateInstance(p) };
			}
			try
			{
				object result = m.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) target.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (Component c in new List<Component>(go.components))
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && Call(b, name, value)) received = true;
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		internal static int building;

		/// <summary>Per-frame work of the other parts (animation, physics contacts, input), in order.</summary>
		internal static event Action BeforeUpdate, AfterUpdate, Reset;

		static Engine()
		{
			Animation.Init();
			Physics.Init();
		}

		internal static void ResetSystems() { if (Reset != null) Reset(); }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static Component Attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) behaviours.Add(b);
			return c;
		}

		internal static void RefreshAll()
		{
			foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours)) Refresh(b);
		}

		internal static void RefreshTree(GameObject go)
		{
			if (building > 0) return;
			foreach (Component c in new List<Component>(go.components)) Refresh(c);
			foreach (Transform child in new List<Transform>(go.transform.children)) RefreshTree(child.gameObject);
		}

		/// <summary>Sends Awake, OnEnable or OnDisable as the component's active state has changed.</summary>
		internal static void Refresh(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed || building > 0) return;
			bool active = b.gameObject.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				Messages.Call(b, "Awake", null);
			}
			bool live = active && b.enabled && !b.destroyed;
			if (live == b.live) return;
			b.live = live;
			Messages.Call(b, live ? "OnEnable" : "OnDisable", null);
			if (!b.gameObject.activeInHierarchy) StopCoroutines(b);
		}

		internal static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours))
				if (!b.destroyed && b.live) Messages.Call(b, message, arg);
		}

		internal static void Step(float dt)
		{
			// Unity would also call FixedUpdate and OnGUI, but this loop never calls either, so
			// scripts that rely on them do nothing here.
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			if (BeforeUpdate != null) BeforeUpdate();
			List<MonoBehaviour> snapshot = new List<MonoBehaviour>(behaviours);
			foreach (MonoBehaviour b in snapshot)
				if (b.live && !b.started && !b.destroyed)
				{
					b.started = true;
					Messages.Call(b, "Start", null);
				}
			foreach (MonoBehaviour b in snapshot)
				if (b.live && b.started && !b.destroyed) Messages.Call(b, "Update", null);
			RunCoroutines(false);
			if (AfterUpdate != null) AfterUpdate();
			foreach (MonoBehaviour b in snapshot)
				if (b.live && b.started && !b.destroyed) Messages.Call(b, "LateUpdate", null);
			RunCoroutines(true);
			Input.keysDown.Clear();
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			List<KeyValuePair<Object, float>> due = pendingDestroy.FindAll(p => p.Value <= Time.time + 1e-4f);
			pendingDestroy.RemoveAll(p => p.Value <= Time.time + 1e-4f);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
			}
		}

		internal static void LoadLevelNow(string name)
		{
			foreach (GameObject go in new List<GameObject>(objects))
				if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
			Application.loadedLevelName = name;
			Action build;
			if (Host.scenes.TryGetValue(name, out build)) Host.Build(build);
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			co.lastFrame = Time.frameCount;
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner) co.done = true;
			coroutines.RemoveAll(co => co.done);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in new List<Coroutine>(coroutines))
			{
				if (co.done || co.atEndOfFrame != endOfFrame) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (!endOfFrame && co.lastFrame == Time.frameCount) continue;
				if (co.waitingFor != null && !co.waitingFor.done) continue;
				if (co.waitingForWWW != null && !co.waitingForWWW.isDone) continue;
				// A wait ends once the time is within 0.1 ms of its target, so float rounding does
				// not push it a frame late: five 0.1 s steps end a 0.5 s wait on the fifth frame.
				if (Time.time + 1e-4f < co.resumeTime) continue;
				co.lastFrame = Time.frameCount;
				Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		/// <summary>Runs the coroutine up to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			co.atEndOfFrame = false;
			co.waitingFor = null;
			co.waitingForWWW = null;
			co.resumeTime = 0;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is WaitForEndOfFrame) co.atEndOfFrame = true;
				else if (y is Coroutine) co.waitingFor = (Coroutine)y;
				else if (y is WWW) co.waitingForWWW = (WWW)y;
				return;
			}
			co.done = true;
		}

		// ---- destroy ----

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				DestroyTree(go);
				return;
			}
			Component c = (Component)obj;
			// Destroying a Transform is silently ignored here, where Unity logs an error that a
			// Transform can't be destroyed.
			if (c is Transform) return;
			Retire(c);
			c.owner.components.Remove(c);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in new List<Component>(go.components)) Retire(c);
			foreach (Transform child in new List<Transform>(go.transform.children)) DestroyTree(child.gameObject);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Retire(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !b.destroyed)
			{
				if (b.live) { b.live = false; Messages.Call(b, "OnDisable", null); }
				StopCoroutines(b);
				if (b.awoken) Messages.Call(b, "OnDestroy", null);
				behaviours.Remove(b);
			}
			c.destroyed = true;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			// A child object, or a component on one, marks its root as kept here, where Unity
			// accepts only root objects and logs a warning for any other.
			go.transform.root.gameObject.keptOnLoad = true;
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		// ---- instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			finally { building--; }
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			if (building == 0) RefreshTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			string name = source.name + (parent == null ? "(Clone)" : "");
			RectTransform rect = source.transform as RectTransform;
			GameObject copy = rect != null ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			if (rect != null) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
			if (parent != null) copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) map[c] = Attach(copy, c.GetType());
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// Copies what the engine serializes: the game's public and SerializeField fields of
		/// serializable types, and the whole state of the engine's own components; references into the
		/// copied tree point at the copies.
		/// </summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(FieldFlags))
				{
					bool engineOwn = t.Assembly == typeof(Object).Assembly;
					if (f.IsInitOnly || f.IsNotSerialized || !Serialized(f.FieldType)) continue;
					if (!engineOwn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			Behaviour b = from as Behaviour;
			if (b != null) ((Behaviour)to).enabledValue = b.enabledValue;
		}

		static bool Serialized(Type type)
		{
			if (type.IsArray) return Serialized(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(type.GetGenericArguments()[0]);
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.Assembly == typeof(Object).Assembly
				|| (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !type.IsGenericType);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (value is IList)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsClass && type != typeof(string) && !(value is Delegate))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
