/*
 * Keeps the game's settings and progress counters in static fields that any code can read, and
 * moves them to and from Unity's PlayerPrefs. Load reads each key, fills in defaults and lower
 * bounds, then sets loaded. Save writes the fields back and flushes them to storage. Small helpers
 * turn values into display labels and read device tilt.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

	public static int ControlMode;
	public static float GS_Sensivity = 0.1f;
	
	public static bool FrameLimiter;

	public static int Coins;
	public static int DeathCounter;
	public static bool ShowFPS;
	public static bool ShowCurrentHeightLine;
	/// <summary>
	/// Becomes true only at the end of Load, once every field has been read.
	/// </summary>
	public static bool loaded = false;
	public static int MusicSound = 100;
	public static int EffectSound = 100;
	
	public static int SelectedBlockStyle;
	
	public static string multiplayer_name = "Player";

	public static void Load () {
		ControlMode = PlayerPrefs.GetInt ("UseG_Sensor");
		Coins = PlayerPrefs.GetInt("Current_Coins");
		DeathCounter = PlayerPrefs.GetInt ("DeathCounter");
		ControlMode = PlayerPrefs.GetInt ("ControlMode");
		SelectedBlockStyle = PlayerPrefs.GetInt ("SelectedBlockStyle");
		
		if (PlayerPrefs.GetInt ("ShowFPS") == 1) {
			ShowFPS = true;
		}
		
		// A missing key reads as 0.1, and a stored value below 0.1 is raised to 0.1.
		GS_Sensivity = PlayerPrefs.GetFloat ("GS_Sensivity", 0.1f);
		if (GS_Sensivity < 0.1f) {
			GS_Sensivity = 0.1f;
		}

		MusicSound = PlayerPrefs.GetInt("MusicSound", 100);
		EffectSound = PlayerPrefs.GetInt("EffectSound", 100);
		// A negative volume resets to the full value of 100, not to 0; values above 100 pass
		// through unchanged.
		if (MusicSound < 0) {
			MusicSound = 100;
		}
		if (EffectSound < 0) {
			EffectSound = 100;
		}

		FrameLimiter = PlayerPrefs.GetInt("Framelimiter") == 1;
		ShowCurrentHeightLine = PlayerPrefs.GetInt("ShowCurrentHeightLine") == 1;
		multiplayer_name = PlayerPrefs.GetString("multiplayer_name");
		// A null, empty or whitespace-only name, such as "  ", which trims to length 0, falls back
		// to Player.
		if (multiplayer_name == null || multiplayer_name == string.Empty || multiplayer_name.Trim().Length == 0)
			multiplayer_name = "Player";
		last_lan_ip = PlayerPrefs.GetString("last_lan_ip");
		
		loaded = true;
	}

	public static void Save () {
		PlayerPrefs.SetInt ("ControlMode", ControlMode);
		PlayerPrefs.SetInt ("Current_Coins", Coins);
		PlayerPrefs.SetInt ("DeathCounter", DeathCounter);
		PlayerPrefs.SetFloat ("GS_Sensivity", GS_Sensivity);
		
		PlayerPrefs.SetInt ("MusicSound",MusicSound);
		PlayerPrefs.SetInt ("EffectSound",EffectSound);
		PlayerPrefs.SetInt ("ShowFPS", ShowFPS ? 1 : 0);
		PlayerPrefs.SetInt ("Framelimiter", FrameLimiter ? 1 : 0);
		PlayerPrefs.SetInt ("ShowCurrentHeightLine", ShowCurrentHeightLine ? 1 : 0);
		PlayerPrefs.SetString ("multiplayer_name", multiplayer_name);
		
		PlayerPrefs.SetInt ("SelectedBlockStyle", SelectedBlockStyle);
		PlayerPrefs.SetString ("last_lan_ip", last_lan_ip);
		
		PlayerPrefs.Save ();
	}
	
	public static string last_lan_ip = string.Empty;

	public static string TranslateBool (bool b) {
		if (b) { return "On"; }
		return "Off";
	}
	
	public static string Translate_GS_Sensivity (float sensivity) {
		// The comparisons are exact, so only these five values match; any other, such as 0.12,
		// gives Error.
		if (sensivity == 0.1f) { return "++"; }
		if (sensivity == 0.15f) { return "+"; }
		if (sensivity == 0.2f) { return "/"; }
		if (sensivity == 0.25f) { return "-"; }
		if (sensivity == 0.3f) { return "--"; }
		
		return "Error";
	}
	
	public static float GetTilt () {
		// Returns only the sideways (x) component of the device acceleration, measured in g.
		return Input.acceleration.x;
	}

}
