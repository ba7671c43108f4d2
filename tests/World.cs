using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the game's process for each test: no objects, the clock at zero, the game's
/// static fields back to their first values, and the save read from the test's own file.
/// </summary>
static class World
{
	static readonly string save = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId, "PlayerPrefs.txt");

	/// <summary>Starts the process again; the save written so far is kept unless clean.</summary>
	public static void Restart(bool clean = false)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", save);
		UnityEngine.Random.seed = 1;
		Host.Reset();
		if (clean && File.Exists(save)) File.Delete(save);
		PlayerPrefs.Reload();
		foreach (Type type in typeof(GameData).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
			if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
		}
	}

	public static void Clean() { Restart(true); }
}
