// Stand-in for Graph Maker's WMG_Series: keeps the point values the game sets and builds one point and one data label
// (an NGUI UILabel showing the value) per value under nodeParent / dataLabelsParent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WMG_Series : MonoBehaviour
{
	public List<Vector2> pointValues = new List<Vector2>();
	public GameObject nodeParent, linkParent, dataLabelsParent;
	public List<GameObject> points = new List<GameObject>();
	public List<GameObject> dataLabels = new List<GameObject>();

	List<Vector2> laidOut;
	float laidOutMax, laidOutX, laidOutY;

	// Points are spaced evenly along the x axis by index (the game gives every point x = 0); y is value / yAxisMaxValue
	// of the y axis length. Each label sits on its point and its text is the value.
	internal void Layout(WMG_Axis_Graph graph)
	{
		List<Vector2> values = pointValues ?? new List<Vector2>();
		if (laidOut != null && laidOut.SequenceEqual(values) && laidOutMax == graph.yAxisMaxValue
			&& laidOutX == graph.xAxisLength && laidOutY == graph.yAxisLength) return;
		nodeParent = Part(nodeParent, "nodeParent");
		linkParent = Part(linkParent, "linkParent");
		dataLabelsParent = Part(dataLabelsParent, "dataLabelsParent");
		Resize(points, values.Count, nodeParent, "Point", false);
		Resize(dataLabels, values.Count, dataLabelsParent, "Label", true);
		for (int k = 0; k < values.Count; k++)
		{
			float x = values.Count > 1 ? k * graph.xAxisLength / (values.Count - 1) : 0f;
			float y = graph.yAxisMaxValue > 0 ? values[k].y / graph.yAxisMaxValue * graph.yAxisLength : 0f;
			points[k].transform.localPosition = new Vector3(x, y, 0);
			dataLabels[k].transform.localPosition = new Vector3(x, y, 0);
			dataLabels[k].GetComponent<UILabel>().text = values[k].y.ToString();
		}
		laidOut = new List<Vector2>(values);
		laidOutMax = graph.yAxisMaxValue;
		laidOutX = graph.xAxisLength;
		laidOutY = graph.yAxisLength;
	}

	GameObject Part(GameObject part, string partName)
	{
		if (part != null) return part;
		part = new GameObject(partName);
		part.transform.parent = transform;
		return part;
	}

	static void Resize(List<GameObject> list, int count, GameObject parent, string prefix, bool label)
	{
		while (list.Count > count)
		{
			if (list[list.Count - 1] != null) Destroy(list[list.Count - 1]);
			list.RemoveAt(list.Count - 1);
		}
		while (list.Count < count)
		{
			var go = new GameObject(prefix + list.Count);
			go.transform.parent = parent.transform;
			if (label) go.AddComponent<UILabel>();
			list.Add(go);
		}
	}
}
