/*
 * Holds year-view widgets and loads a float array into the first series of the year graph, logging
 * each value.
 */
using UnityEngine;
using System.Collections.Generic;

public class YearDataInfo : MonoBehaviour {
	public UILabel label_exp;
	public UILabel label_level;
	public UILabel label_abilityName;
	public UILabel label_addExp;
	public UISprite sprite_totalExp;
	public UISprite sprite_addExp;

	public WMG_Axis_Graph lineGraph_year;

	public GameObject[] appDataObj;

	public void SetLineData() {
	}

	public void SetInfo(float[] data){
		// A fresh list drops earlier points; each new point gets x 0, with the array value as y.
		lineGraph_year.lineSeries[0].GetComponent<WMG_Series> ().pointValues = new List<Vector2> ();
		Debug.Log ("SetInfo(float[] data)");
		for (int a = 0; a < data.Length; a++) {
			Debug.Log ("     " + data [a]);
			lineGraph_year.lineSeries [0].GetComponent<WMG_Series> ().pointValues.Add(new Vector2(0, data[a]));
		}
	}
}
