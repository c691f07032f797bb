// The player that stands in for the Unity host: the typed commands (show, click, press, type, wait, key, swipe, headset, photo, quit).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class PlayerCommands
{
	public const float FrameTime = 1f / 30f;
	public static bool quit;

	public static void Boot()
	{
		quit = false;
		EngineHost.Reset();
		GameLayout.Register();
		EngineHost.LoadScene(EngineHost.firstScene);
	}

	// Steps frames for the given time: in real time at about 30 a second, else as fast as possible.
	public static void Wait(float seconds, bool realTime)
	{
		if (!realTime) { EngineHost.Run(seconds, FrameTime); return; }
		var clock = System.Diagnostics.Stopwatch.StartNew();
		for (int i = 1; i * FrameTime <= seconds + 1e-4f && !EngineHost.quitRequested; i++)
		{
			EngineHost.Step(FrameTime);
			int ms = (int)(i * FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (ms > 0) Thread.Sleep(ms);
		}
	}

	static List<GameObject> Roots()
	{
		var l = new List<GameObject>();
		foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.parent == null && t.gameObject.activeInHierarchy) l.Add(t.gameObject);
		return l;
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	static GameObject Search(Transform t, string path)
	{
		if (!t.gameObject.activeInHierarchy) return null;
		string p = PathOf(t);
		if (p == path || p.EndsWith("/" + path)) return t.gameObject;
		for (int i = 0; i < t.childCount; i++) { var g = Search(t.GetChild(i), path); if (g != null) return g; }
		return null;
	}

	// GameObject.Find first, then any active object whose transform path ends in path.
	public static GameObject Find(string path)
	{
		var g = GameObject.Find(path);
		if (g != null) return g;
		foreach (var r in Roots()) { g = Search(r.transform, path.Trim('/')); if (g != null) return g; }
		return null;
	}

	static void Tree(Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeInHierarchy) return;
		string d = NGUIState.Describe(t.gameObject);
		sb.Append(' ', depth * 2).Append(t.name).Append(d != null ? " [" + d + "]" : "").Append('\n');
		for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), depth + 1, sb);
	}

	public static string Show(string path)
	{
		var sb = new StringBuilder();
		if (string.IsNullOrEmpty(path)) foreach (var r in Roots()) Tree(r.transform, 0, sb);
		else { var g = Find(path); if (g == null) return "no object " + path; Tree(g.transform, 0, sb); }
		return sb.ToString().TrimEnd('\n');
	}

	static int Int(string s) { return int.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	// Takes the next word (or "quoted words") off rest, with the one space after it.
	static string Next(ref string rest)
	{
		rest = rest.TrimStart();
		int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
		if (end < 0) end = rest.Length;
		string word = rest.Substring(0, end).Trim('"');
		rest = rest.Substring(Math.Min(rest.Length, end + (rest.StartsWith("\"") ? 2 : 1)));
		return word;
	}

	// Runs one command line and returns what it prints; tests pass realTime = false.
	public static string Execute(string line, bool realTime)
	{
		string rest = (line ?? "").Trim();
		if (rest.Length == 0 || rest.StartsWith("#")) return "";
		string cmd = Next(ref rest).ToLowerInvariant(), all = rest.Trim().Trim('"'), output = "";
		int frames = 1;
		try
		{
			GameObject go = null;
			string path = cmd == "click" ? all : cmd == "press" || cmd == "type" ? Next(ref rest) : null;
			if (path != null && (path.Length == 0 || (go = Find(path)) == null))
				return path.Length == 0 ? "usage: " + cmd + " path" : "no object " + path;
			switch (cmd)
			{
				case "show": output = Show(all); break;
				case "click": if (!NGUIState.Click(go)) output = "not clickable " + path; break;
				case "press":
					string method = Next(ref rest), from = Next(ref rest);
					if (method.Length == 0) return "usage: press path Method [senderPath]";
					GameObject sender = go;
					if (from.Length > 0 && (sender = Find(from)) == null) return "no object " + from;
					NGUIState.Press(go, method, sender);
					break;
				case "type": if (!NGUIState.Type(go, rest)) output = "no input at " + path; break;
				case "wait":
					Wait(all.Length == 0 ? 1f : float.Parse(all, System.Globalization.CultureInfo.InvariantCulture), realTime);
					return "";
				case "key":
					KeyCode k;
					if (!Enum.TryParse(all, true, out k)) return "unknown key " + all;
					Input.SetKeyDown(k);
					break;
				case "swipe":
					int way = Array.IndexOf(new[] { "up", "down", "right", "left" }, all);
					if (way < 0) return "usage: swipe up|down|left|right";
					Vector2 mid = new Vector2(Screen.width / 2f, Screen.height / 2f), d = way < 2 ? new Vector2(0, Screen.height / 4f) : new Vector2(Screen.width / 4f, 0);
					if (way % 2 == 1) d = -d;
					Input.Swipe(mid - d / 2, mid + d / 2, 3);
					frames = 3;
					break;
				case "headset":
					string[] n = all.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					if (all == "off") Headset.Off();
					else if (n.Length >= 2) Headset.Send(Int(n[0]), Int(n[1]), n.Length > 2 ? Int(n[2]) : 0);
					else return "usage: headset attention meditation [signal] | headset off";
					break;
				case "photo":
					if (all.Length == 0) return "usage: photo file";
					GameControl.photoPath = Path.GetFullPath(all);
					break;
				case "quit": quit = true; return "";
				default:
					return "unknown command " + cmd + " (show, click, press, type, wait, key, swipe, headset, photo, quit)";
			}
		}
		catch (Exception e) { output = "error: " + e.Message; }
		for (int i = 0; i < frames && !EngineHost.quitRequested; i++) EngineHost.Step(FrameTime);
		return output;
	}
}
