/*
 * Runs a profile settings panel that edits nickname, sex and avatar and opens sub-panels for
 * password and account binding. Start restores the sex toggles from the userSex PlayerPrefs key
 * and loads the saved avatar URL; "0" means man and any other value means woman. SettingInfo and
 * PushAvatar both sign their forms with the stored Token plus a fresh nonce and timestamp via
 * BackgroundFunction.Sha1. Their coroutines write the accepted values back to PlayerPrefs only
 * when the reply code is 0. Back compares the form with what is stored and offers to save before
 * leaving for the game center prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Text;
using Boomlagoon.JSON;//添加这个命名空间

public class SettingManager : MonoBehaviour {

	public GameObject prefab_personCenter;

	public GameObject prefab_gameCenter;

	GameObject personCenter;

	GameObject gameCenter;

	public GameObject prefab_settingPwd;

	GameObject settingPwd;

	public UIInput input_nickname;

	public UIToggle toggle_sex_man;

	public UIToggle toggle_sex_woman;

	public GameObject prefab_bindAccount;

	GameObject bindAccount;

	public UITexture texture_userAvatar;

	void Start(){
		// A missing key is first written as "0" and then selects the man toggle. An empty stored
		// value is rewritten as "0" but leaves the toggles as they are for this run.
		if(!PlayerPrefs.HasKey("userSex")){
			PlayerPrefs.SetString("userSex","0");
		}
		if(string.IsNullOrEmpty(PlayerPrefs.GetString("userSex"))){
			PlayerPrefs.SetString("userSex","0");
		}else if(PlayerPrefs.GetString("userSex") == "0"){
			toggle_sex_man.value = true;
			toggle_sex_woman.value = false;
		}else{
			toggle_sex_man.value = false;
			toggle_sex_woman.value = true;
		}

		StartCoroutine (GameController.instance.SetAvatar (PlayerPrefs.GetString ("figureurl"),texture_userAvatar));
	}
	/// <summary>
	/// 设置个人信息
	/// </summary>
	public void SettingInfo(){
		string url = GameKey.url_settingInfo;
		string token = PlayerPrefs.GetString ("Token");
		string nonce = BackgroundFunction.CreateRandomString ();
		string timestamp = BackgroundFunction.CreateTimestamp ().ToString ();
		// The signature covers the stored Token plus this call's random nonce and timestamp, so
		// each request carries new values.
		string signature = BackgroundFunction.Sha1 (PlayerPrefs.GetString ("Token"),nonce,timestamp);
		string nickname = input_nickname.value;
		int sex;
		// sex is 0 for the man toggle and 1 otherwise, the same encoding kept in userSex.
		if (toggle_sex_man.value) {
			sex = 0;
		} else {
			sex = 1;
		}
		// Country, age and hobby are always sent with these fixed values.
		string country = "37"; //国家
		string age = "18"; //年龄
		string hobby = string.Empty; //兴趣

		JSONObject jsonObj = new JSONObject ();
		jsonObj.Add ("token", token);
		jsonObj.Add ("nonce", nonce);
		jsonObj.Add ("timestamp", timestamp);
		jsonObj.Add ("signature", signature);
		jsonObj.Add ("nickname", nickname);
		jsonObj.Add ("sex", sex.ToString());
		jsonObj.Add ("country", country);
		jsonObj.Add ("age", age);
		jsonObj.Add ("hobby", hobby);

		WWWForm form = new WWWForm ();
		foreach (KeyValuePair<string, JSONValue> value in jsonObj) {      
			form.AddField (value.Key, value.Value.Str);
		} 

		StartCoroutine (SetInfo (url, form));
	}

	/// <summary>
	/// Parses web.text directly, whereas pushUserAvatar passes it through
	/// GameController.instance.GetJson first. On code 0, userSex is rewritten from the toggle and
	/// unick is written only when the nickname is non-empty. The code0 tip then returns to the game
	/// center through BackToPersonCenter, while other codes just show their tip.
	/// </summary>
	IEnumerator SetInfo(string url,WWWForm form){
		WWW web = new WWW (url,form);

		yield return web;
		Debug.Log (web.text);
		if(string.IsNullOrEmpty(web.error)){
			try{
				JSONObject jd = JSONObject.Parse(web.text);
				int error=System.Int32.Parse(jd["code"].ToString());
				Debug.Log ("SetUserInfo web error = " + error);
				string msg=jd["msg"].Str;
				Debug.Log("SetUserInfo web msg = " + msg);

				if (error == 0) {
					if (toggle_sex_man.value) {
						PlayerPrefs.SetString ("userSex", "0");
					} else {
						PlayerPrefs.SetString ("userSex", "1");
					}
					if (!string.IsNullOrEmpty (input_nickname.value)) {
						PlayerPrefs.SetString ("unick", input_nickname.value);
					}
					GameController.instance.ShowTip (Localization.Get("code" + error), WebTipMessage.tipType.type2,new EventDelegate(new EventDelegate.Callback(BackToPersonCenter)));
				} else {
					GameController.instance.ShowTip (Localization.Get("code" + error), WebTipMessage.tipType.type2);
				}

			}catch(System.Exception ex){
				Debug.Log (ex.Message);
				GameController.instance.ShowTip (Localization.Get("webErrorTip"), WebTipMessage.tipType.type2);
			}
		}else{
			Debug.Log("Set User Info web error = " + web.error);
			GameController.instance.ShowTip (web.error, WebTipMessage.tipType.type2);
		}
	}

	/// <summary>
	/// 选择图片
	/// </summary>
	public void ClickSetAvatarBt(){
		GameControl.OpenPhotpLibrary ();
	}

	/// <summary>
	/// Stores the received path in GameKey.avatarPath, and GetUserAvatar then loads it through
	/// GetAvatr.
	/// </summary>
	void GetPhotoPath(string info){
		print ("____________Unity photo path = " + info);

		GameKey.avatarPath = info;
		GetUserAvatar();
	}

	void GetUserAvatar(){
		StartCoroutine (GetAvatr (GameKey.avatarPath));
	}

	IEnumerator GetAvatr(string path){
		string filePath = "file://" + path;
		WWW w = new WWW (filePath);

		yield return w;

		if (string.IsNullOrEmpty (w.error)) {
			PushAvatar (w.texture);
		} else {
			print ("____________Unity GetUserAvatr web.error = " + w.error);
		}
	}

	/// <summary>
	/// The texture is re-encoded as PNG and sent under filedata, alongside the same signed token
	/// fields that SettingInfo uses.
	/// </summary>
	void PushAvatar(Texture2D avatar){

		WWWForm form = new WWWForm ();
		string nonce = BackgroundFunction.CreateRandomString ();
		string timestamp = BackgroundFunction.CreateTimestamp ().ToString ();
		string signature = BackgroundFunction.Sha1 (PlayerPrefs.GetString ("Token"),nonce,timestamp);

		byte[] imageData = avatar.EncodeToPNG();

		form.AddField ("token", PlayerPrefs.GetString ("Token"));
		form.AddField ("nonce",  nonce);
		form.AddField ("timestamp", timestamp);
		form.AddField ("signature", signature);
		form.AddBinaryData ("filedata", imageData, "mindGardenAvatar.png", "image/png");

		print ("上传用户选择的图片 nonce = " + nonce + "      timestamp = " + timestamp + "     signature = " + signature);
		StartCoroutine (pushUserAvatar (form));
	}

	IEnumerator pushUserAvatar(WWWForm form){
		WWW www = new WWW(GameKey.url_pushAvatar,form);

		yield return www;
		print(www.text);

		if(www.error == null){
			try{
				JSONObject jb = JSONObject.Parse(GameController.instance.GetJson(www.text));
				int error = System.Int32.Parse(jb["code"].ToString());
				string msg=jb["msg"].Str;
				if(error == 0){
					print ("GetAvatarPath pushAvatar msg = " + msg);
					string avatar = jb ["avatar"].Str;
					PlayerPrefs.SetString ("figureurl", avatar);
					StartCoroutine (GameController.instance.SetAvatar (PlayerPrefs.GetString ("figureurl"),texture_userAvatar));

					GameController.instance.ShowTip (Localization.Get("code"+error), WebTipMessage.tipType.type2);
				}else{
					GameController.instance.ShowTip (Localization.Get("code" + error), WebTipMessage.tipType.type2);
				}

			}catch(System.Exception ex){
				Debug.Log("GetAvatarPath pushAvatar Exception:" + ex.Message);
				GameController.instance.ShowTip (Localization.Get("webErrorTip"), WebTipMessage.tipType.type2);
			}
		}else{
			Debug.Log ("GetAvatarPath pushAvatar web error : " + www.error);
			GameController.instance.ShowTip (www.error, WebTipMessage.tipType.type2);
		}
	}

	public void Back(){
		// Prompts before leaving when the nickname box is not empty or the toggle differs from
		// userSex. For example, with userSex "1" and the man toggle on, sex is "0" and the prompt
		// appears with SettingInfo and BackToPersonCenter as its two callbacks.
		string sex;
		if (toggle_sex_man.value) {
			sex = "0";
		} else {
			sex = "1";
		}

		if (!string.IsNullOrEmpty (input_nickname.value)) {
			GameController.instance.ShowTip (Localization.Get("setInfoTip"), WebTipMessage.tipType.type1,new EventDelegate(new EventDelegate.Callback(SettingInfo)),new EventDelegate(new EventDelegate.Callback(BackToPersonCenter)));
		}else if (PlayerPrefs.GetString ("userSex") != sex) {
			GameController.instance.ShowTip (Localization.Get("setInfoTip"), WebTipMessage.tipType.type1,new EventDelegate(new EventDelegate.Callback(SettingInfo)),new EventDelegate(new EventDelegate.Callback(BackToPersonCenter)));
		} else {
			BackToPersonCenter();
		}
	}

	public void BackToPersonCenter(){
		// Once gameCenter is set, repeat calls during the 0.2 second delay before this object is
		// destroyed create no second game center.
		if (gameCenter == null) {
			gameCenter = Instantiate (prefab_gameCenter) as GameObject;
			Destroy (gameObject, .2f);
		}
	}



	/// <summary>
	/// 设置密码
	/// </summary>
	public void SettingPwd(){
		// Opens the password panel once and hides this panel by setting its alpha to 0. The guard
		// stops a second copy while the first still exists, and ClickBindAccount follows the same
		// pattern.
		if (settingPwd == null) {
			settingPwd = Instantiate (prefab_settingPwd) as GameObject;
			gameObject.GetComponent<UIPanel>().alpha = 0;
		}
	}

	/// <summary>
	/// 绑定账户
	/// </summary>
	public void ClickBindAccount(){
		if (bindAccount == null) {
			bindAccount = Instantiate (prefab_bindAccount) as GameObject;
			gameObject.GetComponent<UIPanel>().alpha = 0;
		}
	}

}
