// Stand-in for Unity's object model: Object (fake null, Destroy, Instantiate, Find), GameObject, Component, Behaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }

	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && destroyed;
		}
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		internal static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = Dead(a), bn = Dead(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		internal Object ShallowCopy() { var c = (Object)MemberwiseClone(); c.id = ++nextId; return c; }
		internal virtual void DestroyNow() { destroyed = true; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) EngineHost.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!Dead(obj)) obj.DestroyNow(); }
		/// <summary>
		/// Ignores allowDestroyingAssets and destroys the object anyway; Unity refuses to destroy
		/// an asset and logs an error when this flag is false.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component c) go = c.gameObject;
			if (!Dead(go)) go.transform.root.gameObject.dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, false, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, true, position, rotation); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in EngineHost.FindAll(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var l = new List<T>();
			foreach (var o in EngineHost.FindAll(typeof(T))) l.Add((T)o);
			return l.ToArray();
		}
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(EngineHost.FindAll(type)).ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool activeFlag = true;
		internal bool isAsset;
		internal bool dontDestroy;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = EngineHost.prefabDepth > 0;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			EngineHost.AddObject(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = tr; t != null; t = t.parentT) if (!t.go.activeFlag) return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		internal bool Live { get { return !isAsset && !destroyed && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (destroyed || activeFlag == value) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			bool now = activeInHierarchy;
			if (was != now && !isAsset) EngineHost.ActiveChanged(this, now);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (destroyed || type == typeof(Transform) || type.IsAbstract) return null;
			var c = EngineHost.NewComponent(type, this);
			if (!type.Assembly.Equals(typeof(Object).Assembly) && EngineHost.FillFields) Inspector.Fill(c);
			EngineHost.Added(c);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public Component GetComponent(string type) { foreach (var c in comps) if (c.GetType().Name == type && !c.destroyed) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
		public Component[] GetComponents(Type type) { var l = new List<Component>(); foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) l.Add(c); return l.ToArray(); }

		internal void Collect(Type type, bool inactive, List<Component> into, bool firstOnly)
		{
			if (destroyed || (!inactive && !activeInHierarchy)) return;
			foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) { into.Add(c); if (firstOnly) return; }
			foreach (Transform ch in tr.Children()) { ch.go.Collect(type, inactive, into, firstOnly); if (firstOnly && into.Count > 0) return; }
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { var c = GetComponentInChildren(typeof(T), includeInactive); return c == null ? default(T) : (T)(object)c; }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { var l = new List<Component>(); Collect(type, includeInactive, l, true); return l.Count > 0 ? l[0] : null; }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<Component>(); Collect(typeof(T), includeInactive, l, false); return l.ConvertAll(c => (T)(object)c).ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { var l = new List<Component>(); Collect(type, includeInactive, l, false); return l.ToArray(); }
		public T GetComponentInParent<T>() { var c = GetComponentInParent(typeof(T)); return c == null ? default(T) : (T)(object)c; }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = tr; t != null; t = t.parentT)
				if (t.go.activeInHierarchy) { var c = t.go.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			for (Transform t = tr; t != null; t = t.parentT)
				if (includeInactive || t.go.activeInHierarchy) l.AddRange(t.go.GetComponents<T>());
			return l.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Live) return;
			if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Live) return;
			var all = new List<GameObject>();
			Walk(this, all);
			bool any = false;
			foreach (var g in all) if (g.Live) any |= EngineHost.Send(g, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static void Walk(GameObject g, List<GameObject> into) { into.Add(g); foreach (Transform c in g.tr.Children()) Walk(c.go, into); }
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			if (!Live) return;
			bool any = false;
			for (Transform t = tr; t != null; t = t.parentT) if (t.go.Live) any |= EngineHost.Send(t.go, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return EngineHost.FindByPath(name); }

		internal override void DestroyNow() { EngineHost.DestroyObject(this); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.tr; } }
		public override string name { get { return go == null ? null : go.name; } set { if (go != null) go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool active { get { return go.active; } set { go.active = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type, false); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return go.GetComponentInParent(type); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return go.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }

		internal override void DestroyNow() { EngineHost.DestroyComponent(this); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool awoken, started, onEnabled;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (go != null && go.Live && !EngineHost.Deferring) EngineHost.EnabledChanged(this);
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> kids = new List<Transform>();
		Vector3 lp = Vector3.zero, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		internal Transform() { }

		internal List<Transform> Children() { return new List<Transform>(kids); }
		public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this || (object)p == parentT) return;
			for (var a = p; a != null; a = a.parentT) if (a == this) return;
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			Attach(p);
			if (worldPositionStays)
			{
				rotation = wr; position = wp;
				Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			bool now = go.activeInHierarchy;
			if (was != now && !go.isAsset) EngineHost.ActiveChanged(go, now);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }
		internal void Attach(Transform p)
		{
			if (parentT != null) EngineHost.Unlist(parentT.kids, this);
			parentT = p;
			if (p != null) p.kids.Add(this);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform hit = null;
				foreach (var c in t.kids) if (c.go.name == part && !c.destroyed) { hit = c; break; }
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }
		public Vector3 position
		{
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public void Translate(Vector3 t) { Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.Self ? TransformDirection(t) : t; }
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
		}
	}
}
