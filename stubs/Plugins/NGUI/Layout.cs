// Stand-in for NGUI's UIGrid, UICenterOnChild and SpringPanel: plain layout of children in cells,
// the centred child of a scrolled grid (turned by a sideways drag, as UIScrollView's drag would),
// and a panel moved toward a target position.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public List<Transform> GetChildList()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
		}
		return children;
	}

	// Places the children in order: cell (x, y) at (x * cellWidth, -y * cellHeight), keeping z.
	public void Reposition()
	{
		List<Transform> children = GetChildList();
		for (int i = 0; i < children.Count; i++)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int slot = maxPerLine > 0 ? i % maxPerLine : i;
			int x = arrangement == Arrangement.Horizontal ? slot : line;
			int y = arrangement == Arrangement.Horizontal ? line : slot;
			Vector3 pos = children[i].localPosition;
			children[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, pos.z);
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public float nextPageThreshold = 40f;
	GameObject mCenteredObject;
	float mPressX;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable() { Recenter(); }
	void Start() { Recenter(); }

	UIPanel Panel()
	{
		Transform p = transform.parent;
		return p != null ? p.GetComponent<UIPanel>() : null;
	}

	// Keeps the centred child if it is still an active child; otherwise takes the active child
	// nearest the middle of the panel.
	public void Recenter()
	{
		if (mCenteredObject != null && mCenteredObject.activeInHierarchy && mCenteredObject.transform.parent == transform)
		{
			CenterOn(mCenteredObject.transform);
			return;
		}
		UIPanel panel = Panel();
		Vector3 middle = panel != null ? -panel.transform.localPosition : Vector3.zero;
		Transform best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			Vector3 d = transform.localPosition + t.localPosition - middle;
			float dist = d.x * d.x + d.y * d.y;
			if (dist < bestDist) { bestDist = dist; best = t; }
		}
		mCenteredObject = null;
		if (best != null) CenterOn(best);
	}

	// A touch dragged sideways past nextPageThreshold over the scroll view (no hit test here: any
	// active centred grid takes it) centres the next active child (drag left) or the previous one.
	void Update()
	{
		if (Input.touchCount == 0) return;
		UIGrid grid = GetComponent<UIGrid>();
		if (grid == null) return;
		Touch t = Input.GetTouch(0);
		if (t.phase == TouchPhase.Began) mPressX = t.position.x;
		if (t.phase != TouchPhase.Ended || Mathf.Abs(t.position.x - mPressX) <= nextPageThreshold) return;
		List<Transform> list = grid.GetChildList();
		int index = (mCenteredObject != null ? list.IndexOf(mCenteredObject.transform) : -1) + (t.position.x < mPressX ? 1 : -1);
		if (index >= 0 && index < list.Count) CenterOn(list[index]);
	}

	// Makes target the centred child and springs the panel so the child sits at its middle.
	public void CenterOn(Transform target)
	{
		if (target == null) return;
		mCenteredObject = target.gameObject;
		UIPanel panel = Panel();
		if (panel == null) return;
		Vector3 offset = transform.localPosition + target.localPosition;
		Vector3 pos = panel.transform.localPosition;
		SpringPanel.Begin(panel.gameObject, new Vector3(-offset.x, -offset.y, pos.z), springStrength);
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	// Moves the local position a share of the way each frame; snaps and stops when close.
	void Update()
	{
		Vector3 pos = transform.localPosition;
		float f = 1f - Mathf.Exp(-strength * Time.deltaTime);
		pos = Vector3.Lerp(pos, target, f);
		if ((pos - target).sqrMagnitude < 0.0001f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}
