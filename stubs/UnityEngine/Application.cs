// Stand-in for Unity's Application, SceneManager, PlayerPrefs (a file under GAME_DATA), Screen, Debug and Input (with setters for the host).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Home = 278, Menu = 319 }

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor = false;
		/// <summary>
		/// Always true here, while Unity's isPlaying is false in the editor outside Play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool runInBackground;

		static string Data() { return Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") is string s && s.Length > 0 ? s : "data"); }
		/// <summary>
		/// Here the folder comes from the GAME_DATA variable, or from a data folder under the
		/// working directory, and is created when read, rather than Unity's own per-platform
		/// application folder.
		/// </summary>
		public static string persistentDataPath { get { var p = Data(); Directory.CreateDirectory(p); return p; } }
		public static string dataPath { get { return Path.Combine(Data(), "Assets"); } }

		/// <summary>
		/// Only prints the URL, where Unity opens it in the system browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); Console.Out.Flush(); }
		public static void Quit() { PlayerPrefs.Flush(); EngineHost.quitRequested = true; Console.Out.WriteLine("Application.Quit"); Console.Out.Flush(); }

		public static void LoadLevel(string name) { EngineHost.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.QueueLoad(name, true); }
		public static string loadedLevelName { get { return EngineHost.loadedScene; } }

		internal static void ResetAll()
		{
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			platform = RuntimePlatform.Android;
			isEditor = false;
		}
	}

	public static class Debug
	{
		static void Line(string s) { Console.Out.WriteLine(s); Console.Out.Flush(); }
		static string S(object o) { return o == null ? "Null" : o.ToString(); }
		public static void Log(object message) { Line(S(message)); }
		public static void Log(object message, Object context) { Line(S(message)); }
		public static void LogWarning(object message) { Line("Warning: " + S(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.errors.Add(S(message)); Line("Error: " + S(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { EngineHost.errors.Add(e.ToString()); Line("Exception: " + e); }
		public static void LogException(Exception e, Object context) { LogException(e); }
	}

	/// <summary>
	/// Values persist as a tab-separated text file under persistentDataPath rather than in Unity's
	/// per-platform preference store.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static bool dirty;
		static string loadedFrom;
		static bool hooked;

		static string FilePath() { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		static Dictionary<string, object> V()
		{
			if (values == null) Reload();
			return values;
		}
		internal static void Reload()
		{
			Flush();
			values = new Dictionary<string, object>();
			dirty = false;
			loadedFrom = FilePath();
			if (!hooked) { hooked = true; AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush(); }
			if (!File.Exists(loadedFrom)) return;
			foreach (var line in File.ReadAllLines(loadedFrom, Encoding.UTF8))
			{
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), val = Unescape(p[2]);
				if (p[0] == "int" && int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
				else if (p[0] == "float" && float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
				else if (p[0] == "string") values[key] = val;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
		internal static void Flush()
		{
			if (!dirty || values == null) return;
			dirty = false;
			var sb = new StringBuilder();
			foreach (var kv in values)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, sb.ToString(), new UTF8Encoding(false));
		}
		static void Set(string key, object v) { V()[key] = v; dirty = true; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return V().TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return V().TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return V().TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return V().ContainsKey(key); }
		public static void DeleteKey(string key) { if (V().Remove(key)) dirty = true; }
		public static void DeleteAll() { V().Clear(); dirty = true; }
		public static void Save() { V(); dirty = true; Flush(); }
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static int sleepTimeout = -2;
		internal static void ResetAll() { width = 720; height = 1280; orientation = ScreenOrientation.Portrait; sleepTimeout = -2; }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), nextDown = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]>();

		public static void SetKeyDown(KeyCode key) { nextDown.Add(key); }
		public static void QueueTouches(params Touch[] touches) { touchFrames.Enqueue(touches); }
		public static void Swipe(Vector2 from, Vector2 to, int frames = 3)
		{
			frames = Math.Max(frames, 2);
			for (int i = 0; i < frames; i++)
			{
				var p = Vector2.Lerp(from, to, i / (float)(frames - 1));
				QueueTouches(new Touch { position = p, phase = i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Moved });
			}
		}

		internal static void BeginFrame()
		{
			down.Clear();
			down.UnionWith(nextDown);
			nextDown.Clear();
			touchList.Clear();
			if (touchFrames.Count > 0) touchList.AddRange(touchFrames.Dequeue());
		}
		internal static void ResetAll() { down.Clear(); nextDown.Clear(); touchList.Clear(); touchFrames.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Gives the same answer as GetKeyDown, true only in the frame after SetKeyDown, while
		/// Unity's GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Always 0 whatever the axis name, where Unity returns the axis value and throws for an
		/// axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static bool anyKey { get { return down.Count > 0 || touchList.Count > 0; } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string sceneName;
		public string name { get { return sceneName; } }
	}
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { sceneName = EngineHost.loadedScene }; }
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Application.LoadLevelAsync(sceneName); }
	}
}
