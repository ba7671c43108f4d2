// Stand-in for the Unity engine's services: Debug (standard output), Application, Screen,
// SystemInfo, Input (set by the host each frame), Resources, GUI and WWW (local files only).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate = -1;

		/// <summary>Loads the level at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 320;
	}

	public static class SystemInfo
	{
		public static int systemMemorySize = 4096;
		public static int graphicsMemorySize = 1024;
	}

	public enum KeyCode { None, Escape, Space, Return }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		/// <summary>Host side: where the mouse is, whether its first button is held, the touches.</summary>
		public static Vector3 mousePosition;
		public static bool mouseButtonHeld;
		public static Touch[] touches = new Touch[0];

		public static bool GetMouseButton(int button) { return button == 0 && mouseButtonHeld; }

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// <summary>Host side: the key goes down in the next frame only.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The folder of data files; the RESOURCES_PATH setting or the nearest Resources/ above the program.</summary>
		public static string folder = Environment.GetEnvironmentVariable("RESOURCES_PATH") ?? Find();

		static string Find()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Path.Combine(d.FullName, "Resources");
			return "Resources";
		}

		/// <summary>Host side: registers an asset (a prefab) under its path.</summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }

		public static Object Load(string path)
		{
			Object found;
			if (assets.TryGetValue(path, out found)) return found;
			string file = Path.Combine(folder, path);
			if (!File.Exists(file)) return null;
			TextAsset text = new TextAsset();
			text.name = Path.GetFileNameWithoutExtension(path);
			text.text = File.ReadAllText(file);
			return text;
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;

		/// <summary>There is no OnGUI host, so no button is ever pressed.</summary>
		public static bool Button(Rect position, string text) { return false; }
	}

	/// <summary>
	/// A download, done at once: a file:// URL is read from disk; any other URL fails, as there is no
	/// network.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		public readonly string url;
		public readonly string error;
		byte[] bytes = new byte[0];

		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? new Uri(url).LocalPath : null;
			if (path == null) error = "no network";
			else if (!File.Exists(path)) error = "Couldn't open file " + path;
			else bytes = File.ReadAllBytes(path);
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }

		public bool isDone { get { return true; } }
		public void Dispose() { bytes = new byte[0]; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>A texture of a PNG's size (the width and height in its header); null for other data.</summary>
		public Texture2D texture
		{
			get
			{
				if (bytes.Length < 24 || System.Text.Encoding.ASCII.GetString(bytes, 1, 3) != "PNG") return null;
				return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)));
			}
		}
	}
}
