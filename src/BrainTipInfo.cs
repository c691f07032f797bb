/*
 * Exposes the title, tip and animation widgets that BrainDataTip fills.
 */
using UnityEngine;

public class BrainTipInfo : MonoBehaviour {
	public UILabel label_title;
	public UILabel label_tip;
	public UITexture texture_anim;



	void Start() {
	
	}
}
