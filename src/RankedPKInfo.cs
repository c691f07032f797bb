/*
 * Fills one PK comparison card: a nickname, an optional avatar, seven ability sliders and seven
 * labels showing each ability's maximum. Both SetInfo overloads pass the nickname through
 * GameHelp.UnicodeToUTF8_mindSports, so u-escaped text turns into characters. Both set the sliders
 * in the same order: strength, consistency, focus, calmness, control, handling, meditation. Only
 * the first overload also replaces the avatar texture. SetMaxValue writes the labels on their own,
 * so maxima can change without touching the sliders.
 */
using UnityEngine;

public class RankedPKInfo : MonoBehaviour {
	public UITexture texture_avatar;
	public UILabel label_nickName;
	public UISlider slider_strength;
	public UISlider slider_consistency;
	public UISlider slider_focus;
	public UISlider slider_calmness;
	public UISlider slider_control;
	public UISlider slider_handling;
	public UISlider slider_meditation;

	[Header("maxvalue Label")]
	public UILabel label_strength;
	public UILabel label_consistency;
	public UILabel label_focus;
	public UILabel label_calmness;
	public UILabel label_control;
	public UILabel label_handling;
	public UILabel label_meditation;

	[Header("")]
	public GameObject dataPanel;

	void Start() {
		
	}

	public void SetInfo(Texture2D avatar, string nickName, float strength, float consistency, float focus, float calmness, float control, float handling, float meditation) {
		texture_avatar.mainTexture = avatar;
		label_nickName.text = GameHelp.UnicodeToUTF8_mindSports (nickName);
		// NGUI clamps a slider value to 0..1, so raw scores above 1 show as a full bar.
		slider_strength.value = strength;
		slider_consistency.value = consistency;
		slider_focus.value = focus;
		slider_calmness.value = calmness;
		slider_control.value = control;
		slider_handling.value = handling;
		slider_meditation.value = meditation;
	}
	public void SetInfo(string nickName, float strength, float consistency, float focus, float calmness, float control, float handling, float meditation) {
		label_nickName.text = GameHelp.UnicodeToUTF8_mindSports (nickName);
		slider_strength.value = strength;
		slider_consistency.value = consistency;
		slider_focus.value = focus;
		slider_calmness.value = calmness;
		slider_control.value = control;
		slider_handling.value = handling;
		slider_meditation.value = meditation;
	}

	public void SetMaxValue(float strength, float consistency, float focus, float calmness, float control, float handling, float meditation) {
		// float.ToString follows the current culture, so 12.5 can appear as "12,5" on some
		// devices.
		label_strength.text = strength.ToString ();
		label_consistency.text = consistency.ToString ();
		label_focus.text = focus.ToString ();
		label_calmness.text = calmness.ToString ();
		label_control.text = control.ToString ();
		label_handling.text = handling.ToString ();
		label_meditation.text = meditation.ToString ();
	}
}
