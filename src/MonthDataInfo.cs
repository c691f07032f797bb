/*
 * Holds references to month-view labels, sprites and two line graphs; SetInfo has an empty body,
 * so calling it changes nothing.
 */
using UnityEngine;

public class MonthDataInfo : MonoBehaviour {
	public UILabel label_exp;
	public UILabel label_level;
	public UILabel label_abilityName;
	public UILabel label_addExp;
	public UISprite sprite_totalExp;
	public UISprite sprite_addExp;

	public WMG_Axis_Graph lineGraph_month;
	public WMG_Axis_Graph lineGraph_month1;

	public void SetInfo() {
		
	}
}
