// Stand-in for UnityEngine's Application, Time, Screen, SystemInfo, PlayerPrefs, Input and Debug, on a desktop console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum KeyCode { Escape = 27, A = 97 }

	public static class Application
	{
		public static string persistentDataPath { get { return EngineHost.dataPath; } }
		public static RuntimePlatform platform { get { return Environment.OSVersion.Platform == PlatformID.Unix ? RuntimePlatform.LinuxPlayer : RuntimePlatform.WindowsPlayer; } }
		public static string loadedLevelName { get { return EngineHost.sceneName; } }

		public static void LoadLevel(string name) { EngineHost.pendingScene = name; }

		/// <summary>
		/// Only logs the address, while Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			foreach (var m in EngineHost.live.OfType<MonoBehaviour>().ToList()) EngineHost.Send(m, "OnApplicationQuit");
			EngineHost.QuitRequested = true;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280x720 in this stub, unlike Unity, which reports the real screen or window
		/// size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class SystemInfo
	{
		// A GUID made once per persistentDataPath and kept in device_id.txt.
		public static string deviceUniqueIdentifier
		{
			get
			{
				var file = Path.Combine(Application.persistentDataPath, "device_id.txt");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}

	// Kept in persistentDataPath/PlayerPrefs.txt, one escaped "key<TAB>value" a line, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string loadedFrom;

		static string Store { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (loadedFrom == Store) return prefs;
				loadedFrom = Store;
				prefs = !File.Exists(Store) ? new Dictionary<string, string>() : File.ReadAllLines(Store).Select(l => l.Split('\t'))
					.Where(p => p.Length == 2).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]));
				return prefs;
			}
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Prefs.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { Prefs[key] = value; Save(); }

		public static void Save()
		{
			File.WriteAllLines(Store, Prefs.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value ?? "")));
		}
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineHost.down.Contains(key); }
		/// <summary>
		/// Same test as GetKeyDown, so a held key is never seen: a key counts only in the one frame
		/// after PressKey. Unity's GetKey stays true for every frame the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return EngineHost.down.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine("[log] " + (message ?? "Null")); }
		public static void LogError(object message) { Console.Out.WriteLine("[error] " + (message ?? "Null")); }
	}
}
