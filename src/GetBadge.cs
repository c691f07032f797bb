/*
 * Holds badge textures and four inspector-set label arrays, which Awake gathers into one jagged
 * array indexed 0 to 3.
 */
using UnityEngine;

public class GetBadge : MonoBehaviour {

	public UITexture[] badgeTexture;

	public UILabel titleLabel;
	public UILabel[] tipPanel1;
	public UILabel[] tipPanel2;
	public UILabel[] tipPanel3;
	public UILabel[] tipPanel4;
	public UILabel[][] tipPanel;

	void Awake () {
		tipPanel = new UILabel[][]{ tipPanel1, tipPanel2, tipPanel3, tipPanel4 };
	}

}
