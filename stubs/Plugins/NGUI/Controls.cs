// Stand-in for NGUI's UIButton, UIButtonMessage, UIInput, UIProgressBar, UISlider, UIScrollBar,
// UIToggle and UIPopupList: they keep their values, run their EventDelegate lists when a value
// changes, and react to the "OnClick"/"OnPress" messages a click sends.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// A button takes clicks while the component is enabled and its collider (if any) is enabled.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}

	void OnClick()
	{
		if (!isEnabled) return;
		UIButton prev = current;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = prev; }
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	[HideInInspector] public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }
	void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
	}
	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	// Sends functionName to target (this object when target is unset) with this object as argument.
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject t = target != null ? target : gameObject;
		if (includeChildren)
		{
			foreach (Transform child in t.GetComponentsInChildren<Transform>())
				child.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIInput : MonoBehaviour
{
	public enum InputType { Standard, AutoCorrect, Password }

	public static UIInput current;
	[HideInInspector] public UILabel label;
	public InputType inputType = InputType.Standard;
	public string defaultText;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	[SerializeField] string mValue = "";

	// Setting a new value shows it on the label and runs onChange (with UIInput.current set).
	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			UIInput prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}

	void Start()
	{
		if (defaultText == null && label != null) defaultText = label.text;
		if (!string.IsNullOrEmpty(mValue)) UpdateLabel();
	}

	void UpdateLabel()
	{
		if (label == null) return;
		if (string.IsNullOrEmpty(mValue)) label.text = defaultText ?? "";
		else label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
	}

	public void Submit()
	{
		UIInput prev = current;
		current = this;
		try { EventDelegate.Execute(onSubmit); }
		finally { current = prev; }
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	// Setting a new value (clamped to 0..1) runs onChange with UIProgressBar.current set.
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			UIProgressBar prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
	[SerializeField] float mSize = 1f;
	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	static readonly List<UIToggle> list = new List<UIToggle>();

	public int group;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mIsActive;

	// Turning a grouped toggle on turns off the other active toggles of its group first;
	// every change runs onChange with UIToggle.current set.
	public bool value
	{
		get { return mIsActive; }
		set { Set(value); }
	}

	void Awake() { if (!list.Contains(this)) list.Add(this); }
	void OnDestroy() { list.Remove(this); }

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
		{
			list.RemoveAll(t => t == null);
			foreach (UIToggle t in list.ToArray())
				if (t != this && t.group == group && t.mIsActive && t.gameObject.activeInHierarchy) t.Set(false);
		}
		mIsActive = state;
		UIToggle prev = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = prev; }
	}

	// A click flips the toggle; a grouped toggle that is on stays on unless optionCanBeNone.
	void OnClick()
	{
		if (!enabled) return;
		if (mIsActive && group != 0 && !optionCanBeNone) return;
		Set(!mIsActive);
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public bool isLocalized;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			UIPopupList prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}
}
