/*
 * Groups inspector-assigned labels, sprites, line graphs and app objects for one data panel; it
 * has no behaviour of its own.
 */
using UnityEngine;
using MindSports;

public class DataInfo : MonoBehaviour {
	public UILabel label_exp;
	public UILabel label_level;
	public UILabel label_abilityName;
	public UILabel label_addExp;
	public UISprite sprite_totalExp;
	public UISprite sprite_addExp;
	public GameObject sprite_sign;
	public WMG_Axis_Graph lineGraph;

	[Header("月统计比较特殊，其它不用赋值")]
	public WMG_Axis_Graph lineGraph1;
	public GameObject item_DataPanel;

	public GameObject[] appDataObj;
}
