using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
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
		Environment.SetEnvironmentVariable("RANDOM_SEED", "1");
		UnityEngine.Random.seed = 1;
		Host.Reset();
		if (clean && File.Exists(save)) File.Delete(save);
		PlayerPrefs.Reload();
		foreach (KeyValuePair<FieldInfo, object> field in firstValues) field.Key.SetValue(null, Copy(field.Value));
	}

	/// <summary>The game's static fields as the process starts, taken before any test runs game code.</summary>
	static readonly List<KeyValuePair<FieldInfo, object>> firstValues = FirstValues();

	static List<KeyValuePair<FieldInfo, object>> FirstValues()
	{
		List<KeyValuePair<FieldInfo, object>> values = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type type in typeof(GameData).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) values.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
		}
		return values;
	}

	static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		if (value is ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	public static void Clean() { Restart(true); }
}
