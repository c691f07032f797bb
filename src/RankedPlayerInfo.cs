/*
 * Shows one leaderboard row: id, avatar, nickname decoded by GameHelp.UnicodeToUTF8_mindSports,
 * and experience as plain float text.
 */
using UnityEngine;

public class RankedPlayerInfo : MonoBehaviour {
	public UILabel label_id;
	public UILabel label_nickName;
	public UILabel label_exp;
	public UITexture playerAvatar;
	void Start() {
		
	}


	public void SetInfo(int id, Texture2D avatar, string nickName, float exp) {
		label_id.text = id.ToString ();
		playerAvatar.mainTexture = avatar;
		label_nickName.text = GameHelp.UnicodeToUTF8_mindSports (nickName);
		label_exp.text = exp.ToString ();
	}


}
