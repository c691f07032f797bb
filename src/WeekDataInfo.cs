/*
 * Holds week-view labels, sprites and one line graph; SetInfo has an empty body.
 */
using UnityEngine;

public class WeekDataInfo : MonoBehaviour {
	public UILabel label_exp;
	public UILabel label_level;
	public UILabel label_abilityName;
	public UILabel label_addExp;
	public UISprite sprite_totalExp;
	public UISprite sprite_addExp;

	public WMG_Axis_Graph lineGraph_week;

	public void SetInfo(){
		
	}
}
