// Stand-in for Unity's player loop: EngineHost (frames, messages, destroy queue, scenes), Time, MonoBehaviour coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string byName;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame, waitFixed;
		internal EngineHost.Phase waitPhase;
		internal float until;
		internal bool done;
		internal List<Coroutine> waiters;
	}
	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public bool isDone;
		public float progress;
		public bool allowSceneActivation = true;
	}

	public static class Time
	{
		public static float time { get { return EngineHost.inFixed ? EngineHost.fixedTime : EngineHost.time; } }
		public static float deltaTime { get { return EngineHost.inFixed ? fixedDeltaTime : EngineHost.delta; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		/// <summary>
		/// Advances only by the frame times passed to Step, unaffected by timeScale, rather than by
		/// the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return EngineHost.realtime; } }
		public static int frameCount { get { return EngineHost.frame; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.Pick(GetType(), methodName, value != null, typeof(IEnumerator));
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var it = EngineHost.Invoke(this, m, value) as IEnumerator;
			return EngineHost.StartRoutine(this, it, methodName);
		}
		public void StopCoroutine(string methodName) { EngineHost.StopRoutines(c => (object)c.owner == this && c.byName == methodName); }
		public void StopCoroutine(IEnumerator routine) { if (routine != null) EngineHost.StopRoutines(c => (object)c.owner == this && c.root == routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) EngineHost.StopRoutines(c => (object)c == routine); }
		public void StopAllCoroutines() { EngineHost.StopRoutines(c => (object)c.owner == this); }

		public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Pending { owner = this, name = methodName, at = Time.time + time }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.invokes.Add(new EngineHost.Pending { owner = this, name = methodName, at = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke() { EngineHost.invokes.RemoveAll(p => (object)p.owner == this); }
		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(p => (object)p.owner == this && p.name == methodName); }
		public bool IsInvoking() { return EngineHost.invokes.Exists(p => (object)p.owner == this); }
		public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(p => (object)p.owner == this && p.name == methodName); }
	}

	public static partial class EngineHost
	{
		internal enum Phase { Outside, Fixed, Update, Late, EndOfFrame }
		public static string firstScene;
		public static bool quitRequested;
		// Wall time a frame waits for a web request in flight, so a fast clock does not outrun the server (0 in real time).
		public static int webWaitMs = 5000;
		public static List<string> notifications = new List<string>();
		public static List<string> errors = new List<string>();

		internal static int prefabDepth, deferDepth, gameDepth, frame, fixedCount;
		internal static bool inFrame, inFixed;
		internal static float time, delta, realtime, fixedTime, fixedAcc;
		internal static Phase phase;
		internal static bool Deferring { get { return deferDepth > 0; } }
		internal static bool FillFields { get { return prefabDepth > 0 || deferDepth > 0 || (!inFrame && gameDepth == 0); } }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<GameObject> pendingAwake = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static string loadedScene = "";
		static bool initDone;

		internal class Pending { public MonoBehaviour owner; public string name; public float at, rate; }

		// ---------- host API ----------
		public static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			objects.Clear(); pendingAwake.Clear(); destroys.Clear(); loads.Clear(); routines.Clear(); invokes.Clear();
			prefabDepth = deferDepth = gameDepth = frame = fixedCount = 0;
			inFrame = inFixed = false;
			phase = Phase.Outside;
			time = delta = realtime = fixedTime = fixedAcc = 0;
			Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
			loadedScene = "";
			quitRequested = false;
			notifications.Clear(); errors.Clear();
			Input.ResetAll();
			Resources.ResetAll();
			Screen.ResetAll();
			Application.ResetAll();
			iOS.NotificationServices.ResetAll();
			PlayerPrefs.Reload();
		}
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}
		public static void LoadScene(string name) { DoLoad(name); }
		public static GameObject Prefab(Func<GameObject> build)
		{
			prefabDepth++;
			try { return build(); } finally { prefabDepth--; }
		}
		public static void Run(float seconds, float frameTime = 1f / 30f)
		{
			for (float t = 0; t < seconds - 1e-5f && !quitRequested; t += frameTime) Step(frameTime);
		}
		public static void Step(float deltaTime)
		{
			InitOnce();
			WWW.Settle(webWaitMs);
			inFrame = true;
			try
			{
				frame++;
				delta = deltaTime * Time.timeScale;
				time += delta;
				realtime += deltaTime;
				Input.BeginFrame();
				StartPass();
				fixedAcc += delta;
				// No physics runs between fixed steps, so a routine resuming after
				// WaitForFixedUpdate sees no simulation, unlike Unity.
				while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime - 1e-6f)
				{
					fixedAcc -= Time.fixedDeltaTime;
					fixedTime += Time.fixedDeltaTime;
					fixedCount++;
					inFixed = true; phase = Phase.Fixed;
					try { MessagePass("FixedUpdate", true); RoutinePass(Phase.Fixed); } finally { inFixed = false; }
				}
				phase = Phase.Update;
				MessagePass("Update", true);
				InvokePass();
				RoutinePass(Phase.Update);
				phase = Phase.Late;
				MessagePass("LateUpdate", false);
				// OnGUI is called once per frame, whereas Unity calls it at least once for each
				// GUI event, including layout and repaint.
				MessagePass("OnGUI", false);
				phase = Phase.EndOfFrame;
				RoutinePass(Phase.EndOfFrame);
				DestroyPass();
				LoadPass();
				PlayerPrefs.Flush();
			}
			finally { inFrame = false; phase = Phase.Outside; }
		}

		// ---------- object registry ----------
		internal static void AddObject(GameObject g)
		{
			if (g.isAsset) return;
			objects.Add(g);
			if (Deferring) pendingAwake.Add(g);
		}
		internal static void Unlist<T>(List<T> l, T item) where T : class
		{
			int i = l.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) l.RemoveAt(i);
		}
		internal static void MakeAsset(GameObject g)
		{
			var all = new List<GameObject>();
			Tree(g, all);
			foreach (var x in all) { x.isAsset = true; Unlist(objects, x); Unlist(pendingAwake, x); }
		}
		internal static void Cloned(GameObject root)
		{
			if (root.isAsset || Deferring) return;
			var all = new List<GameObject>();
			Tree(root, all);
			foreach (var x in all) Unlist(pendingAwake, x);
			WakeTree(root);
		}
		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (var g in objects.ToArray()) if (!g.destroyed) yield return g;
		}
		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (var g in LiveObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				else foreach (var c in g.comps.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
		internal static GameObject FindByPath(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
			for (int pass = 0; pass < (rooted ? 1 : 2); pass++)
				foreach (var g in LiveObjects())
				{
					if (g.name != parts[0] || !g.activeInHierarchy) continue;
					if (pass == 0 && g.tr.parentT != null) continue;
					Transform t = parts.Length > 1 ? g.tr.Find(parts[1]) : g.tr;
					if (t != null && t.go.activeInHierarchy) return t.go;
				}
			return null;
		}

		internal static Component NewComponent(Type type, GameObject g)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.comps.Add(c);
			return c;
		}
		internal static void Added(Component c)
		{
			var g = c.go;
			if (g.isAsset) return;
			if (Deferring) { if (!pendingAwake.Exists(x => ReferenceEquals(x, g))) pendingAwake.Add(g); return; }
			if (g.activeInHierarchy) Wake(c);
		}
		internal static void Wake(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.destroyed || !b.go.activeInHierarchy) return;
			if (b.enabledFlag && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
		}
		internal static void WakeTree(GameObject g)
		{
			if (g.destroyed || !g.activeInHierarchy) return;
			foreach (var c in g.comps.ToArray()) if (g.activeInHierarchy) Wake(c);
			foreach (var ch in g.tr.Children()) WakeTree(ch.go);
		}
		static void Sleep(GameObject g, bool root)
		{
			if (g.destroyed || (!root && !g.activeFlag)) return;
			foreach (var c in g.comps.ToArray())
				if (c is Behaviour b && b.onEnabled && !b.destroyed) { b.onEnabled = false; Call(b, "OnDisable"); }
			foreach (var c in g.comps) if (c is MonoBehaviour m) StopRoutines(r => (object)r.owner == m);
			foreach (var ch in g.tr.Children()) Sleep(ch.go, false);
		}
		internal static void ActiveChanged(GameObject g, bool now)
		{
			if (Deferring) return;
			if (now) WakeTree(g); else Sleep(g, true);
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (b.enabledFlag) Wake(b);
			else if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
		}
		static void AwakenPending()
		{
			var list = new List<GameObject>(pendingAwake);
			pendingAwake.Clear();
			foreach (var g in list)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var c in g.comps.ToArray()) if (g.activeInHierarchy) Wake(c);
		}

		internal static void ScheduleDestroy(Object o, float t)
		{
			destroys.Add(new KeyValuePair<Object, float>(o, t <= 0 ? float.MinValue : Time.time + t));
		}
		static void DestroyPass()
		{
			var now = new List<Object>();
			destroys.RemoveAll(p => { if (p.Value <= time) { now.Add(p.Key); return true; } return false; });
			foreach (var o in now) Object.DestroyImmediate(o);
		}
		static void Tree(GameObject g, List<GameObject> into) { into.Add(g); foreach (var c in g.tr.kids) Tree(c.go, into); }
		internal static void DestroyObject(GameObject g)
		{
			if (g.destroyed) return;
			var all = new List<GameObject>();
			Tree(g, all);
			if (!g.isAsset)
			{
				foreach (var x in all)
					foreach (var c in x.comps.ToArray())
						if (c is Behaviour b && b.onEnabled && !b.destroyed) { b.onEnabled = false; Call(b, "OnDisable"); }
				foreach (var x in all)
					foreach (var c in x.comps.ToArray())
						if (c is Behaviour b && b.awoken && !b.destroyed) { b.awoken = false; Call(b, "OnDestroy"); }
			}
			foreach (var x in all)
			{
				x.destroyed = true;
				foreach (var c in x.comps) c.destroyed = true;
				Unlist(objects, x);
			}
			routines.RemoveAll(r => { if (r.owner.destroyed) { r.done = true; return true; } return false; });
			invokes.RemoveAll(p => p.owner.destroyed);
			g.tr.Attach(null);
		}
		internal static void DestroyComponent(Component c)
		{
			if (c is Transform) { if (!c.go.destroyed) DestroyObject(c.go); return; }
			if (c is Behaviour b && !c.go.isAsset)
			{
				if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				if (b.awoken) { b.awoken = false; Call(b, "OnDestroy"); }
			}
			c.destroyed = true;
			Unlist(c.go.comps, c);
			if (c is MonoBehaviour m) { StopRoutines(r => (object)r.owner == m); invokes.RemoveAll(p => (object)p.owner == m); }
		}

		// ---------- messages ----------
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type t, string name)
		{
			var key = (t, name);
			if (methods.TryGetValue(key, out var found)) return found;
			found = new MethodInfo[0];
			for (var x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component) && x != typeof(object); x = x.BaseType)
			{
				var l = new List<MethodInfo>();
				foreach (var m in x.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
				if (l.Count > 0) { found = l.ToArray(); break; }
			}
			methods[key] = found;
			return found;
		}
		internal static MethodInfo Pick(Type t, string name, bool withArg, Type returns = null)
		{
			MethodInfo zero = null, one = null;
			foreach (var m in Methods(t, name))
			{
				if (returns != null && !returns.IsAssignableFrom(m.ReturnType)) continue;
				if (m.GetParameters().Length == 0) zero = zero ?? m; else one = one ?? m;
			}
			return withArg ? (one ?? zero) : (zero ?? one);
		}
		internal static object Invoke(Component target, MethodInfo m, object arg)
		{
			object[] args = null;
			var ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg))
				{
					try { arg = Convert.ChangeType(arg, pt); }
					catch { Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": wrong argument type " + arg.GetType().Name); return null; }
				}
				args = new[] { arg };
			}
			gameDepth++;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			finally { gameDepth--; }
			return null;
		}
		static object Call(Behaviour b, string name)
		{
			if (!(b is MonoBehaviour)) return null;
			var m = Pick(b.GetType(), name, false);
			if (m == null || m.GetParameters().Length != 0) return null;
			var r = Invoke(b, m, null);
			if (r is IEnumerator it && !b.destroyed) EngineHost.StartRoutine((MonoBehaviour)b, it, null);
			return r;
		}
		internal static bool Send(GameObject g, string name, object arg)
		{
			bool any = false;
			foreach (var c in g.comps.ToArray())
			{
				if (c.destroyed || c is Transform) continue;
				var m = Pick(c.GetType(), name, arg != null);
				if (m == null) continue;
				any = true;
				var r = Invoke(c, m, arg);
				if (r is IEnumerator it && c is MonoBehaviour mb && !mb.destroyed) StartRoutine(mb, it, null);
			}
			return any;
		}

		// ---------- loop passes ----------
		static List<MonoBehaviour> Behaviours()
		{
			var l = new List<MonoBehaviour>();
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var c in g.comps) if (c is MonoBehaviour m) l.Add(m);
			return l;
		}
		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.onEnabled && b.enabledFlag && b.go.activeInHierarchy; }
		static void StartPass()
		{
			foreach (var b in Behaviours()) if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
		}
		static void MessagePass(string msg, bool startFirst)
		{
			foreach (var b in Behaviours())
			{
				if (!Runs(b)) continue;
				if (!b.started) { if (!startFirst) continue; b.started = true; Call(b, "Start"); if (!Runs(b)) continue; }
				Call(b, msg);
			}
		}
		static void InvokePass()
		{
			foreach (var p in invokes.ToArray())
			{
				if (!invokes.Contains(p)) continue;
				if (p.owner.destroyed) { invokes.Remove(p); continue; }
				if (time < p.at) continue;
				if (p.rate > 0) p.at += p.rate; else invokes.Remove(p);
				var m = Pick(p.owner.GetType(), p.name, false);
				if (m == null) Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.name + " couldn't be called.");
				else Invoke(p.owner, m, null);
			}
		}

		// ---------- coroutines ----------
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string byName)
		{
			if (routine == null) return null;
			if (owner.destroyed || owner.go.isAsset || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, byName = byName, root = routine };
			co.stack.Push(routine);
			routines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopRoutines(Predicate<Coroutine> which)
		{
			routines.RemoveAll(c => { if (which(c)) { c.done = true; return true; } return false; });
		}
		static void Finish(Coroutine co)
		{
			co.done = true;
			routines.Remove(co);
			if (co.waiters == null) return;
			foreach (var w in co.waiters) if (!w.done && w.wait == co) Advance(w);
		}
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool more;
				gameDepth++;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				finally { gameDepth--; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y; co.waitFrame = frame; co.waitPhase = phase; co.waitFixed = fixedCount;
				if (y is WaitForSeconds w) co.until = time + w.seconds;
				if (y is Coroutine c)
				{
					if (c.done) co.wait = null;
					else (c.waiters ?? (c.waiters = new List<Coroutine>())).Add(co);
				}
				return;
			}
		}
		static bool Ready(Coroutine co, Phase p)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return p == Phase.EndOfFrame && !(co.waitFrame == frame && co.waitPhase == Phase.EndOfFrame);
			if (w is WaitForFixedUpdate) return p == Phase.Fixed && fixedCount > co.waitFixed;
			if (p != Phase.Update || frame <= co.waitFrame) return false;
			if (w is Coroutine c) return c.done;
			if (w is WaitForSeconds) return time >= co.until;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation a) return a.isDone;
			return true;
		}
		static void RoutinePass(Phase p)
		{
			foreach (var co in routines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; routines.Remove(co); continue; }
				if (Ready(co, p)) Advance(co);
			}
		}

		// ---------- scenes ----------
		internal static AsyncOperation QueueLoad(string name, bool async)
		{
			var op = new AsyncOperation { scene = name };
			if (!async) loads.RemoveAll(o => o.allowSceneActivation);
			loads.Add(op);
			return op;
		}
		static void LoadPass()
		{
			foreach (var op in loads.ToArray())
			{
				if (op.progress < 0.9f) op.progress = 0.9f;
				if (!op.allowSceneActivation) continue;
				loads.Remove(op);
				// A queued load finishes in this end-of-frame pass once activation is allowed,
				// while Unity may take several frames for an asynchronous load.
				DoLoad(op.scene);
				op.progress = 1f;
				op.isDone = true;
			}
		}
		static void DoLoad(string name)
		{
			InitOnce();
			Action build;
			if (name == null || !scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var g in LiveObjects()) if (g.tr.parentT == null && !g.dontDestroy) DestroyObject(g);
			destroys.RemoveAll(p => Object.Dead(p.Key));
			loadedScene = name;
			deferDepth++;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { deferDepth--; }
			if (deferDepth == 0) AwakenPending();
		}
		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }
		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		static void InitOnce()
		{
			if (initDone) return;
			initDone = true;
			// Such methods run once, before the first frame or the first scene build; by default
			// Unity runs them after the first scene has loaded.
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm.IsDynamic || !Array.Exists(asm.GetReferencedAssemblies(), n => n.Name == "UnityEngine")) continue;
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (var t in types)
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0)
						{
							try { m.Invoke(null, null); }
							catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
						}
			}
		}
	}
}
