// Stand-in for Graph Maker's WMG_Pie_Graph: keeps the slice values the game sets (the prefab gives the slice count); draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class WMG_Pie_Graph : MonoBehaviour
{
	public List<float> sliceValues = new List<float>();
}
