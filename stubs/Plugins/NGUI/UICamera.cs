// Stand-in for NGUI's UICamera (the touch that an event handler reads) plus NGUIState, the
// helper the player and tests use to click, press and type, and to describe a widget.
using System.Globalization;
using System.Text;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
	}

	public static UICamera current;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static int currentTouchID = -1;
	public static GameObject selectedObject;
	public static GameObject hoveredObject;
}

public static class NGUIState
{
	static void Touch(GameObject go)
	{
		UICamera.currentTouch.current = go;
		UICamera.currentTouch.pressed = go;
		UICamera.currentTouch.delta = Vector2.zero;
		UICamera.currentTouch.totalDelta = Vector2.zero;
		UICamera.currentTouchID = -1;
		UICamera.hoveredObject = go;
	}

	// An NGUI tap on go: OnPress(true), OnPress(false), then OnClick, with go as the current touch.
	// UIButton, UIButtonMessage and UIToggle on go react to these messages. Like NGUI's raycast,
	// an inactive object or one whose collider is disabled takes no click (false).
	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		Touch(go);
		UICamera.selectedObject = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		if (go == null || !go.activeInHierarchy) return true;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (go == null || !go.activeInHierarchy) return true;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// What a UIButtonMessage on sender does: sends method to target with sender as argument and as the current touch.
	public static void Press(GameObject target, string method, GameObject sender)
	{
		if (target == null) return;
		if (sender == null) sender = target;
		Touch(sender);
		target.SendMessage(method, sender, SendMessageOptions.RequireReceiver);
	}

	// Typing into the UIInput on go (or below it): sets its value, which runs its onChange list.
	// Without an input, a number sets the slider (UIProgressBar) there, as a drag of its thumb would.
	public static bool Type(GameObject go, string text)
	{
		if (go == null) return false;
		UIInput input = go.GetComponent<UIInput>();
		if (input == null) input = go.GetComponentInChildren<UIInput>();
		if (input == null)
		{
			UIProgressBar bar = go.GetComponentInChildren<UIProgressBar>();
			float v;
			if (bar == null || !float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return false;
			bar.value = v;
			return true;
		}
		UICamera.selectedObject = input.gameObject;
		input.value = text;
		return true;
	}

	static string F(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }

	// One line for the NGUI state on go, e.g. label "text", input "value", sprite name fill 0.5,
	// toggle on, slider 0.3, texture name; null when go has no NGUI widget or control.
	public static string Describe(GameObject go)
	{
		if (go == null) return null;
		StringBuilder sb = new StringBuilder();
		void Add(string s) { if (sb.Length > 0) sb.Append(", "); sb.Append(s); }

		UIInput input = go.GetComponent<UIInput>();
		if (input != null) Add("input \"" + input.value + "\"");
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (toggle != null) Add("toggle " + (toggle.value ? "on" : "off") + (toggle.group != 0 ? " group " + toggle.group : ""));
		UIProgressBar bar = go.GetComponent<UIProgressBar>();
		if (bar != null) Add((bar is UIScrollBar ? "scrollbar " : bar is UISlider ? "slider " : "progress ") + F(bar.value));
		UIPopupList popup = go.GetComponent<UIPopupList>();
		if (popup != null) Add("popup \"" + popup.value + "\"");
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) Add("label \"" + label.text + "\"");
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null) Add("sprite " + (sprite.spriteName ?? "none") + (sprite.fillAmount < 1f ? " fill " + F(sprite.fillAmount) : ""));
		UITexture tex = go.GetComponent<UITexture>();
		if (tex != null) Add("texture " + (tex.mainTexture != null ? tex.mainTexture.name : "none"));
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null && widget.alpha < 1f) Add("alpha " + F(widget.alpha));
		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel != null && panel.alpha < 1f) Add("panel alpha " + F(panel.alpha));
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) Add("button disabled");
		return sb.Length > 0 ? sb.ToString() : null;
	}
}
