/*
 * Configures a popup message: SetTip overloads set the text, optionally raise the mask's alpha to
 * 200/255, and add a handler to the OK button; OkButton destroys the popup at once.
 */
using UnityEngine;

public class WebTipManager : MonoBehaviour {
	public UILabel label_tip;
	public UIButton button_ok;
	public UISprite MaskBG;
	bool isMask;
	void Start() {
		
	}

	public void SetTip(string str) {
		label_tip.text = str;
	}
	public void SetTip(string str,EventDelegate onClickFunc) {
		label_tip.text = str;
		// Each call appends another handler, so calling twice runs both on click.
		button_ok.onClick.Add (onClickFunc);
	}
	public void SetTip(string str, bool isMask) {
		label_tip.text = str;
		if (isMask) {
			MaskBG.color = new Color (MaskBG.color.r, MaskBG.color.g, MaskBG.color.b, 200f / 255f);
		}
	}
	public void SetTip(string str, bool isMask,EventDelegate onClickFunc) {
		label_tip.text = str;
		if (isMask) {
			MaskBG.color = new Color (MaskBG.color.r, MaskBG.color.g, MaskBG.color.b, 200f / 255f);
		}
		button_ok.onClick.Add (onClickFunc);
	}
	public void OkButton() {
		DestroyImmediate (gameObject);
	}
}
