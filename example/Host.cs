// The host's part of the game: starts the engine stand-in with the example's scenes and turns typed
// commands into frames, clicks, keys, touches and tilt; `show` prints what is on screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static long lastFrame;

	/// <summary>A new start of the game: the stand-in's state cleared, the prefs file read, "menu" loaded and its first frame run.</summary>
	public static void Start(string prefsFile, RuntimePlatform platform, int? seed)
	{
		Engine.Reset();
		PlayerPrefs.file = prefsFile;
		UnityEngine.Application.platform = platform;
		if (seed.HasValue)
			UnityEngine.Random.InitState(seed.Value);
		Scenes.Register();
		Engine.LoadLevel("menu");
		Frame();
	}

	/// <summary>One frame; while a network connection is up it waits out its 0.02 s so that peers keep pace.</summary>
	public static void Frame()
	{
		if (Network.isServer || Network.isClient)
		{
			long wait = lastFrame + 20 - clock.ElapsedMilliseconds;
			if (wait > 0)
				Thread.Sleep((int)wait);
		}
		lastFrame = clock.ElapsedMilliseconds;
		int loads = Engine.levelsLoaded;
		Engine.Frame();
		// A level built at the end of this frame is on screen only once its scripts have started.
		if (Engine.levelsLoaded != loads)
			Frame();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !UnityEngine.Application.quitting; i++)
			Frame();
	}

	/// <summary>Every text on screen: "object: text" for uGUI texts, input fields and text meshes in active objects, "GUI kind: text" for last frame's OnGUI.</summary>
	public static List<string> Screen()
	{
		List<string> lines = new List<string>();
		foreach (Component c in Object.FindObjectsOfType<Component>())
		{
			string text = c is Text t ? t.text : c is InputField f ? f.text : c is TextMesh m ? m.text : string.Empty;
			if (text.Length > 0)
				lines.Add(c.name + ": " + Flat(text));
		}
		foreach (GUI.Entry e in GUI.lastFrame)
			lines.Add("GUI " + e.kind + ": " + (e.text.Length > 0 || e.style.Length == 0 ? Flat(e.text) : "[" + e.style + "]"));
		return lines;
	}

	static string Flat(string text)
	{
		return text.Replace("\n", " | ");
	}

	/// <summary>Sets the named control on screen and runs a frame; when there is none, says so as a click on a missing button does.</summary>
	static void Set<T>(string name, TextWriter output, Action<T> set) where T : Component
	{
		T control = Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
		if (control == null)
		{
			output.WriteLine("no " + typeof(T).Name.ToLowerInvariant() + ": " + name);
			return;
		}
		set(control);
		Frame();
	}

	/// <summary>Carries out one command line; false once the game has quit.</summary>
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0])
		{
			case "frames":
				Frames(int.Parse(words[1]));
				break;
			case "until":
				int most = 3000;
				if (words.Length > 2 && int.TryParse(words[words.Length - 1], out int n))
				{
					most = n;
					rest = string.Join(" ", words.Skip(1).Take(words.Length - 2));
				}
				int frames = 0;
				while (!Screen().Any(l => l.Contains(rest)) && frames < most && !UnityEngine.Application.quitting)
				{
					Frame();
					frames++;
				}
				output.WriteLine(Screen().Any(l => l.Contains(rest)) ? "found after " + frames + " frames" : "not found after " + frames + " frames");
				break;
			case "key":
				Input.SetKey(Enum.Parse<KeyCode>(words[1], true), words[2] == "down");
				break;
			case "touch":
				Input.SetTouches(new Touch { position = new Vector2(Number(words[1]), Number(words[2])), phase = TouchPhase.Stationary });
				break;
			case "swipe":
				Input.SetTouches(new Touch { position = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2), deltaPosition = new Vector2(0, words[1] == "up" ? 100 : -100), phase = TouchPhase.Moved });
				Frame();
				Input.SetTouches();
				break;
			case "release":
				Input.SetTouches();
				break;
			case "tilt":
				Input.SetTilt(Number(words[1]));
				break;
			case "click":
				Click(rest, output);
				break;
			case "choose":
				Set<Dropdown>(words[1], output, dropdown => dropdown.value = int.Parse(words[2]));
				break;
			case "slide":
				Set<Slider>(words[1], output, slider => slider.value = Number(words[2]));
				break;
			case "type":
				Set<InputField>(words[1], output, field => field.text = string.Join(" ", words.Skip(2)));
				break;
			case "toggle":
				Set<Toggle>(words[1], output, toggle => toggle.isOn = words[2] == "on");
				break;
			case "show":
				foreach (string l in Screen())
					output.WriteLine(l);
				break;
			case "quit":
				UnityEngine.Application.Quit();
				break;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
		return !UnityEngine.Application.quitting;
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A menu button by object name or label, else the game's OnGUI button by text or style name; one
	/// more frame then draws what the click changed.
	/// </summary>
	static void Click(string name, TextWriter output)
	{
		Button[] buttons = Object.FindObjectsOfType<Button>();
		Button button = buttons.FirstOrDefault(b => b.name == name) ?? buttons.FirstOrDefault(b => b.GetComponentInChildren<Text>()?.text == name);
		if (button != null)
		{
			if (button.interactable)
				button.onClick.Invoke();
			else
				output.WriteLine("not interactable: " + name);
			Frame();
			return;
		}
		GUI.pendingClick = name;
		Frame();
		if (GUI.pendingClick != null)
		{
			GUI.pendingClick = null;
			output.WriteLine("no button: " + name);
		}
		else
			Frame();
	}
}
