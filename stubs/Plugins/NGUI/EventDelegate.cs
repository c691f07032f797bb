// Stand-in for NGUI's EventDelegate: a callback, or a target behaviour plus method name called by reflection.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCallback = null; } }

	public bool isValid
	{
		get
		{
			if (mCallback != null) return !(mCallback.Target is Object o) || o != null;
			return mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	public void Set(Callback call)
	{
		mCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		mCallback = null;
		mTarget = target;
		mMethodName = methodName;
	}

	public bool Execute()
	{
		// A copied delegate (Instantiate) keeps the original's callback; it then calls the method on its own target.
		if (mCallback != null && ((object)mTarget == null || ReferenceEquals(mCallback.Target, mTarget)))
		{
			if (mCallback.Target is Object o && o == null) return false;
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (m == null) continue;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = ps[i].ParameterType.IsValueType ? System.Activator.CreateInstance(ps[i].ParameterType) : null;
			try { m.Invoke(m.IsStatic ? null : mTarget, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}
		Debug.LogWarning("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
		return false;
	}

	// Runs every delegate in the list (a copy, so a callback may change the list).
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// There is no oneShot flag here, so a delegate never leaves the list after running, unlike
		// NGUI's one-shot delegates.
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (EventDelegate del in list) if (del != null && del.isValid) return true;
		return false;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		list.Clear();
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return false;
		if (obj is Callback cb)
		{
			if (mCallback != null) return mCallback.Equals(cb);
			return (object)mTarget == cb.Target && mMethodName == cb.Method.Name;
		}
		if (obj is EventDelegate d)
		{
			if (ReferenceEquals(this, d)) return true;
			if (mCallback != null && d.mCallback != null) return mCallback.Equals(d.mCallback);
			return (object)mTarget == (object)d.mTarget && mMethodName == d.mMethodName;
		}
		return false;
	}

	public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

	public override string ToString()
	{
		return mTarget != null ? mTarget.GetType().Name + "." + mMethodName : (mCallback != null ? mCallback.Method.Name : "[delegate]");
	}
}
