// Stand-in for Graph Maker's WMG_Axis_Graph (line graph): keeps its series and axis values, lays out the series' points and
// data labels each frame after their values change, and applies the end state of the scale animations at once.
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class WMG_Axis_Graph : MonoBehaviour
{
	public enum orientationTypes { vertical, horizontal }

	public orientationTypes orientationType;
	public List<GameObject> lineSeries = new List<GameObject>();   // each carries a WMG_Series (set by the prefab)
	public float yAxisMaxValue = 100f;
	public float xAxisLength = 400f, yAxisLength = 200f;          // size of the plot area in local units
	public WMG_GUI_Functions.WMGpivotTypes linePivot = WMG_GUI_Functions.WMGpivotTypes.Center;

	void Update() { Refresh(); }

	// Lays out every series whose values (or the y axis) changed since the last layout.
	public void Refresh()
	{
		foreach (WMG_Series s in Series()) s.Layout(this);
	}

	public void changeAllLinePivots(WMG_GUI_Functions.WMGpivotTypes pivot) { linePivot = pivot; }

	// One scale vector per point of every series, in series order; a negative x or y keeps that point's current scale there.
	public List<Vector3> getSeriesScaleVectors(bool mainAxis, float x, float y)
	{
		var list = new List<Vector3>();
		foreach (WMG_Series s in Series())
			foreach (GameObject p in s.points)
			{
				Vector3 cur = p.transform.localScale;
				list.Add(new Vector3(x < 0 ? cur.x : x, y < 0 ? cur.y : y, cur.z));
			}
		return list;
	}

	// The animations end with every point at its "to" scale; that end state is applied at once.
	public void animScaleAllAtOnce(bool isPoint, float duration, float delay, EaseType ease, List<Vector3> before, List<Vector3> after) { ApplyScales(after); }
	public void animScaleBySeries(bool isPoint, float duration, float delay, EaseType ease, List<Vector3> before, List<Vector3> after) { ApplyScales(after); }
	public void animScaleOneByOne(bool isPoint, float duration, float delay, EaseType ease, List<Vector3> before, List<Vector3> after, int order) { ApplyScales(after); }

	void ApplyScales(List<Vector3> scales)
	{
		int k = 0;
		foreach (WMG_Series s in Series())
			foreach (GameObject p in s.points)
			{
				if (k < scales.Count) p.transform.localScale = scales[k];
				k++;
			}
	}

	IEnumerable<WMG_Series> Series()
	{
		if (lineSeries == null) yield break;
		foreach (GameObject go in lineSeries)
		{
			WMG_Series s = go == null ? null : go.GetComponent<WMG_Series>();
			if (s != null) yield return s;
		}
	}
}
