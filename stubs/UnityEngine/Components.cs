// Stand-in for Unity's plain components (camera, renderers, colliders, audio, legacy animation and particles), attributes and the Android bridge: they keep the values the code sets (an AudioSource's volume within 0..1, as Unity keeps it).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class Camera : Behaviour
	{
		public float depth, orthographicSize = 1f;
		/// <summary>
		/// Always projects orthographically from the camera's local frame, scaled by
		/// orthographicSize and the screen height; Unity uses the camera's own projection, which is
		/// perspective by default.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = transform.InverseTransformPoint(p);
			float half = Screen.height / 2f;
			return new Vector3(Screen.width / 2f + v.x / orthographicSize * half, half + v.y / orthographicSize * half, v.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Returns and sets the shared material itself, whereas Unity gives each renderer its own
		/// copy on first access of material or materials.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		Material[] mats;
		public Material[] materials { get { return mats ?? (mats = sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }); } set { mats = value; sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
	}
	public class MeshRenderer : Renderer { }

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float vol = 1f;
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public float panLevel = 1f;
		float startedAt, pausedAt;
		bool playing, paused;
		bool Ended() { return !loop && clip != null && clip.length > 0 && Time.time - startedAt >= clip.length; }
		public bool isPlaying { get { if (playing && !paused && Ended()) playing = false; return playing && !paused; } }
		public float time
		{
			get { if (paused) return pausedAt; if (!isPlaying) return 0f; float t = Time.time - startedAt; return loop && clip.length > 0 ? t % clip.length : t; }
			set { startedAt = Time.time - value; pausedAt = value; }
		}
		public void Play() { startedAt = Time.time - (paused ? pausedAt : 0f); playing = clip != null; paused = false; }
		public void Stop() { playing = paused = false; pausedAt = 0; }
		public void Pause() { if (isPlaying) { pausedAt = Time.time - startedAt; paused = true; } }
	}

	public class AnimationClip : Object { public float length = 1f; }
	[Serializable] public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
	}
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string current;
		float startedAt;
		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { name = newName, clip = clip, wrapMode = WrapMode.Default }; }
		public bool IsPlaying(string name)
		{
			if (current != name) return false;
			var s = states[name];
			if (s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong && s.wrapMode != WrapMode.ClampForever && Time.time - startedAt >= s.clip.length) current = null;
			return current == name;
		}
		public bool isPlaying { get { return current != null && IsPlaying(current); } }
		public bool Play(string name)
		{
			if (!states.ContainsKey(name)) return false;
			current = name; startedAt = Time.time;
			return true;
		}
		public void Stop() { current = null; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool b; return bools.TryGetValue(name, out b) && b; }
	}

	public struct Particle
	{
		public Vector3 position, velocity;
	}
	public class ParticleEmitter : Component
	{
		Particle[] live = new Particle[0];
		public bool emit = true;
		public float maxEnergy = 3f, maxEmission = 50f;
		public Particle[] particles { get { return (Particle[])live.Clone(); } set { live = value == null ? new Particle[0] : (Particle[])value.Clone(); } }
		/// <summary>
		/// Added particles sit at the emitter's position with zero velocity and never move or
		/// expire, unlike Unity's legacy emitter, which ages and moves them.
		/// </summary>
		public void Emit(int count)
		{
			var l = new List<Particle>(live);
			for (int i = 0; i < count; i++) l.Add(new Particle { position = transform.position });
			live = l.ToArray();
		}
	}
	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };
	}

	public class AndroidJavaObject
	{
		static readonly Dictionary<string, Action<object[]>> handlers = new Dictionary<string, Action<object[]>>();
		public static void Register(string method, Action<object[]> handler) { handlers[method] = handler; }
		public AndroidJavaObject(string className, params object[] args) { }
		/// <summary>
		/// Only a registered handler runs, and an unknown method is silently ignored, whereas Unity
		/// calls into Java and throws when the method does not exist.
		/// </summary>
		public void Call(string methodName, params object[] args) { Action<object[]> h; if (handlers.TryGetValue(methodName, out h)) h(args ?? new object[0]); }
		public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.iOS
{
	public enum CalendarUnit { Era = 2, Year = 4, Month = 8, Day = 16, Hour = 32, Minute = 64, Second = 128, Week = 256, Weekday = 512 }

	public sealed class LocalNotification
	{
		public string alertBody, soundName;
		public DateTime fireDate;
		public CalendarUnit repeatInterval;
		public int applicationIconBadgeNumber;
		public IDictionary userInfo = new Hashtable();
		internal string Key()
		{
			var parts = new List<string>();
			if (userInfo != null) foreach (DictionaryEntry e in userInfo) parts.Add(e.Key + "=" + e.Value);
			return string.Join(",", parts);
		}
		internal string Line() { return fireDate.ToString("yyyy-MM-dd HH:mm:ss") + " " + alertBody + " " + Key(); }
	}

	public static class NotificationServices
	{
		static readonly List<LocalNotification> scheduled = new List<LocalNotification>();
		static void Note(string line) { EngineHost.notifications.Add(line); Console.Out.WriteLine(line); Console.Out.Flush(); }
		public static void ScheduleLocalNotification(LocalNotification n) { scheduled.Add(n); Note("notify " + n.Line()); }
		public static void CancelLocalNotification(LocalNotification n) { scheduled.Remove(n); Note("cancel " + n.Line()); }
		public static void CancelAllLocalNotifications() { scheduled.Clear(); Note("cancel all"); }
		public static LocalNotification[] scheduledLocalNotifications { get { return scheduled.ToArray(); } }
		internal static void ResetAll() { scheduled.Clear(); }
	}
}
