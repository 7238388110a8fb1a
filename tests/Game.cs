using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example as a new process of the game would, in this one, and types its commands.</summary>
static class Game
{
	public static string Prefs;

	/// <summary>A new start: the game's statics as a fresh process has them, the same or a new prefs file.</summary>
	public static void Start(string prefs = null, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		foreach (Type t in typeof(GameManager).Assembly.GetTypes())
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			t.TypeInitializer?.Invoke(null, null);
		}
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		Host.Start(Prefs, platform, 1);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public static string Do(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
			Host.Run(line, output);
		return output.ToString();
	}

	public static List<string> Screen { get { return Host.Screen(); } }

	public static bool Shows(string text) { return Screen.Any(l => l.Contains(text)); }

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static T[] All<T>() where T : Object
	{
		return Object.FindObjectsOfType<T>();
	}
}
