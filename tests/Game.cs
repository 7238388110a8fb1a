using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example as a new process of the game would, in this one, and types its commands.</summary>
static class Game
{
	public static string Prefs;
	static Dictionary<FieldInfo, object> initial;

	/// <summary>A new start: the game's statics as a fresh process has them, the same or a new prefs file.</summary>
	public static void Start(string prefs = null, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		if (initial == null)
			initial = typeof(GameManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
		foreach (KeyValuePair<FieldInfo, object> field in initial)
			field.Key.SetValue(null, field.Value is IList list ? Activator.CreateInstance(list.GetType()) : field.Value);
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		Host.Start(Prefs, platform, 1);
	}

	/// <summary>Runs frames until done, for a minute at most; false if it never was.</summary>
	public static bool RunUntil(Func<bool> done)
	{
		DateTime end = DateTime.Now.AddMinutes(1);
		while (!done())
		{
			if (DateTime.Now > end)
				return false;
			Host.Frame();
			if (!Network.isServer && !Network.isClient)
				Thread.Sleep(20);
		}
		return true;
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

	/// <summary>The scene now loaded, told by its objects.</summary>
	public static string Level { get { return GameObject.Find("GameManager") != null ? "game" : "menu"; } }

	public static bool Shows(string text) { return Screen.Any(l => l.Contains(text)); }

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>The shop entry whose first label reads label.</summary>
	public static Button Entry(string label)
	{
		return All<Button>().First(b => b.GetComponentInChildren<Text>()?.text == label);
	}

	/// <summary>The named text of that shop entry; null while it is hidden.</summary>
	public static Text EntryText(string label, string child)
	{
		return Entry(label).gameObject.GetComponentsInChildren<Text>().FirstOrDefault(t => t.name == child);
	}

	/// <summary>A new start, the mode picked from the play panel and the game's first frame run.</summary>
	public static WallSpawn StartGame(string command)
	{
		Start();
		Do("click Play", command, "frames 1");
		return Find<WallSpawn>("BlockSpawn");
	}

	/// <summary>A pickup of that kind handed to the player, as the host's RPC would drop it.</summary>
	public static void Collect(int pickupId)
	{
		Find<WallSpawn>("BlockSpawn").RPCSpawnPickup(pickupId, GameObject.Find("Player_Obj").transform.position, 0f);
		Do("frames 1");
	}

	/// <summary>What the game printed (Debug.Log) while the commands ran.</summary>
	public static string Printed(params string[] lines)
	{
		return Printed(() => Do(lines));
	}

	public static string Printed(Action run)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			run();
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	/// <summary>A block dropped straight onto the player's head.</summary>
	public static void Crush()
	{
		Find<WallSpawn>("BlockSpawn").SpawnBlock(0, GameObject.Find("Player_Obj").transform.position + new Vector3(0, 0.3f, 0), 1f);
	}

	public static T[] All<T>() where T : Object
	{
		return Object.FindObjectsOfType<T>();
	}
}
