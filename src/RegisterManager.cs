/*
 * Drives a registration screen with two paths, phone and email. Each path has its own panel,
 * get-code button and confirm button. Awake picks the starting panel from Localization.language
 * and caches the confirm buttons' labels. A get-code call validates input, posts a form and on
 * success starts LogTime, which keeps that button disabled for 60 seconds. A register call
 * validates input, passes each user value twice through BackgroundFunction.EncryptAES, posts a
 * form and waits for the reply in a coroutine; on success Back is handed to the tip so the screen
 * is swapped for the login prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Boomlagoon.JSON;//添加这个命名空间

public class RegisterManager : MonoBehaviour {

	/// <summary>
	/// These fields hold the last values read from the inputs and are written by the submit methods
	/// and by the Get handlers at the end of the class.
	/// </summary>
	private string national;

	private string userName;

	private string passWard;

	private string passWard2;

	private string nickName;

	private string email;

	private string sex;

	private string phone;

	private string phoneCode;

	public UIInput national_Input;

	public UIInput userName_Input;

	public UIInput passWard_Input;

	public UIInput passWard2_Input;

	public UIInput nickName_Input;

	public UIInput email_Input;

	public UIInput phoneCode_Input;

	public UIInput phone_Input;

	public UIInput emailCode_Input;

	/// <summary>
	/// Its spriteName is switched between "man" and "woman" by GetSex_man and GetSex_women.
	/// </summary>
	public UISprite sexSprite;

	public GameObject loginPrefab;

	public GameObject tipPrefab;

	GameObject tip;

	public GameObject moveGameObject;

	/// <summary>
	/// GetPhoneCode compares this with the typed phone code to decide whether codeTipSprite is
	/// shown.
	/// </summary>
	private string currentPhoneCode;

	private string currentEmailCode;

	public GameObject codeTipSprite;

	public GameObject phoneRegisterPanel;

	public GameObject emailResterPanel;

	public GameObject phoneRegisterBt;

	public GameObject emailResterBt;

	public UIButton button_getPhoneCode;

	public UIButton button_getEmailCode;

	/// <summary>
	/// Its enabled flag gates taps on the email confirm button. OnEmailRegister clears it before
	/// validating, and every failure or response path sets it back.
	/// </summary>
	public BoxCollider sureBt_email;

	public BoxCollider sureBt_phone;

	/// <summary>
	/// Awake caches these from the child named Label. The submit methods swap them between the
	/// registering and sureButton texts, so Awake must run before either handler.
	/// </summary>
	UILabel sureBtLabel_email;

	UILabel sureBtLabel_phone;

	void Awake(){

		// Any language other than English starts on the phone panel with both tabs visible.
		// English shows only the email panel and hides the parents of both tab buttons, so the
		// phone path cannot be chosen.
		if(Localization.language !="English"){
			codeTipSprite.SetActive(false);
			ClickPhoneRegister();
		}else{
			phoneRegisterPanel.SetActive(false);
			emailResterPanel.SetActive(true);
			phoneRegisterBt.transform.parent.gameObject.SetActive(false);
			emailResterBt.transform.parent.gameObject.SetActive(false);
		}

		sureBtLabel_email = sureBt_email.gameObject.transform.FindChild("Label").GetComponent<UILabel>();
		sureBtLabel_phone = sureBt_phone.gameObject.transform.FindChild("Label").GetComponent<UILabel>();
	}

	/// <summary>
	/// Shows the phone panel and sets the selected tab to alpha 0.5 and the other tab to 0.82,
	/// keeping each texture's RGB. ClickEmailRegister mirrors this for the email side.
	/// </summary>
	public void ClickPhoneRegister(){

		phoneRegisterPanel.SetActive(true);
		emailResterPanel.SetActive(false);

		Color phoneBtColor = phoneRegisterBt.GetComponent<UITexture>().color;
		Color emailBtColor = emailResterBt.GetComponent<UITexture>().color;

		phoneRegisterBt.GetComponent<UITexture>().color = new Color(phoneBtColor.r,phoneBtColor.g,phoneBtColor.b,.5f);
		emailResterBt.GetComponent<UITexture>().color = new Color(emailBtColor.r,emailBtColor.g,emailBtColor.b,.82f);
	}

	public void ClickEmailRegister(){

		Color phoneBtColor = phoneRegisterBt.GetComponent<UITexture>().color;
		Color emailBtColor = emailResterBt.GetComponent<UITexture>().color;

		phoneRegisterPanel.SetActive(false);
		emailResterPanel.SetActive(true);


		phoneRegisterBt.GetComponent<UITexture>().color = new Color(phoneBtColor.r,phoneBtColor.g,phoneBtColor.b,.82f);
		emailResterBt.GetComponent<UITexture>().color = new Color(emailBtColor.r,emailBtColor.g,emailBtColor.b,.5f);
	}

	/// <summary>
	/// 邮箱注册
	/// </summary>
	public void OnEmailRegister(){
		
		// The button is disabled before validation. Each of the five early returns below restores
		// the collider and the sureButton label, so any new check must do the same or the button
		// stays locked.
		sureBt_email.enabled = false;
		sureBtLabel_email.text = Localization.Get("registering");
		//取得输入框的数据
		email	   = email_Input.value;
		passWard2  = passWard2_Input.value;
		string emailCode    = emailCode_Input.value;

		Debug.Log("邮箱注册!");
		// Checks run in this order: email empty, email format, password empty, password rule, code
		// empty. Only the first failing check shows a tip.
		if (string.IsNullOrEmpty (email)) {
			GameController.instance.ShowTip (Localization.Get("emailEmpty"), WebTipMessage.tipType.type2);
			sureBt_email.enabled = true;
			sureBtLabel_email.text = Localization.Get("sureButton");
			return;
		} else if (!GameController.instance.IsEmail (email)) {
			Debug.Log("邮箱格式不正确");
			GameController.instance.ShowTip (Localization.Get("emailFormat"), WebTipMessage.tipType.type2);
			sureBt_email.enabled = true;
			sureBtLabel_email.text = Localization.Get("sureButton");
			return;
		}
		else if (string.IsNullOrEmpty (passWard2)) {
			GameController.instance.ShowTip (Localization.Get("passwordEmpty"), WebTipMessage.tipType.type2);
			sureBt_email.enabled = true;
			sureBtLabel_email.text = Localization.Get("sureButton");
			return;
		} 
		else if(!GameController.instance.IsPwdCorrect(passWard2)){
			GameController.instance.ShowTip(Localization.Get("pwdTip"), WebTipMessage.tipType.type2);
			sureBt_email.enabled = true;
			sureBtLabel_email.text = Localization.Get("sureButton");
			return;
		}
		else if(string.IsNullOrEmpty(emailCode)){
            // An empty email code reuses the phoneCodeNull text key.
            GameController.instance.ShowTip (Localization.Get("phoneCodeNull"), WebTipMessage.tipType.type2);
			sureBt_email.enabled = true;
			sureBtLabel_email.text = Localization.Get("sureButton");
            return;
        }
		else {
			JSONObject jsonObj = new JSONObject ();
			// Email, password and code each go through BackgroundFunction.EncryptAES twice, while
			// app and registerappversion are sent unchanged.
			string mailbox			     = BackgroundFunction.EncryptAES (BackgroundFunction.EncryptAES (email));
			string pwds				     = BackgroundFunction.EncryptAES (BackgroundFunction.EncryptAES (passWard2));
			string value_emailCode           = BackgroundFunction.EncryptAES (BackgroundFunction.EncryptAES (emailCode));

			jsonObj.Add ("mailbox",  mailbox);
			jsonObj.Add ("password", pwds);
			jsonObj.Add ("app",                  GameKey.app);
			jsonObj.Add ("registerappversion",   GameKey.currentappversion);
			jsonObj.Add ("mailboxCode", value_emailCode);

			// The WWWForm is filled by copying each JSONObject pair's Str value, so the JSONObject
			// serves only as a key-value list for the form.
			WWWForm form = new WWWForm ();
			foreach (KeyValuePair<string, JSONValue> value in jsonObj) {      
				form.AddField (value.Key, value.Value.Str);
			} 
			StartCoroutine (EmailRegister (form));
		}
	}
	/// <summary>
	/// Waits on the POST and then handles three outcomes. A transport error shows web.error itself.
	/// A nonzero code shows the localized text for "code" plus the number, so code 1002 looks up
	/// "code1002". Code 0 stores isPushed = 1 and shows registerSucceed with Back as the tip's
	/// callback.
	/// </summary>
	IEnumerator EmailRegister(WWWForm form){
		WWW web = new WWW (GameKey.url_EmailRegister, form);

		yield return web;
		print (web.text);

		if (!string.IsNullOrEmpty (web.error)) {
			Debug.Log("EmailRegister web has error" + web.error);
			GameController.instance.ShowTip (web.error, WebTipMessage.tipType.type2);
			sureBt_email.enabled = true;
			sureBtLabel_email.text = Localization.Get("sureButton");
			yield break;
		}

		// A reply whose code cannot be read as an integer throws here and lands in the catch,
		// which shows webErrorTip and restores the button.
		try {
			JSONObject jd = JSONObject.Parse (GameController.instance.GetJson (web.text));
			int error = System.Int32.Parse (jd ["code"].ToString ());
			string msg = jd ["msg"].Str;
			if (error != 0) {
				sureBt_email.enabled = true;
				sureBtLabel_email.text = Localization.Get("sureButton");
				Debug.Log ("EmailRegister error:" + msg);
				GameController.instance.ShowTip (Localization.Get("code"+error), WebTipMessage.tipType.type2);
				yield break;
			} else if (error == 0) {
				PlayerPrefs.SetInt("isPushed",1);
				GameController.instance.ShowTip (Localization.Get("registerSucceed"), WebTipMessage.tipType.type2,new EventDelegate(new EventDelegate.Callback(Back)));
				sureBt_email.enabled = true;
				sureBtLabel_email.text = Localization.Get("sureButton");
				yield break;
			} 
		} catch (System.Exception ex) {
			Debug.Log ("error:" + ex.Message);
			GameController.instance.ShowTip (Localization.Get("webErrorTip"), WebTipMessage.tipType.type2);
			sureBt_email.enabled = true;
			sureBtLabel_email.text = Localization.Get("sureButton");
		}

	}

	/// <summary>
	/// 获取邮箱验证码.
	/// </summary>
	public void SendEmailCode(){
		//邮箱验证码接口
		string url = GameKey.url_sendEmailCode;

		// The get-code button is disabled at once. It is re-enabled when a check here fails or
		// when GetEmailCode reports a failure; on success it stays off until LogTime finishes.
		button_getEmailCode.enabled = false;

		string email = email_Input.value;

		if(string.IsNullOrEmpty(email)){
			GameController.instance.ShowTip (Localization.Get("emailEmpty"), WebTipMessage.tipType.type2);
			button_getEmailCode.enabled = true;
			return;
		}else if(!GameController.instance.IsEmail(email)){
			Debug.Log("邮箱格式不正确");
			GameController.instance.ShowTip (Localization.Get("emailFormat"), WebTipMessage.tipType.type2);
			button_getEmailCode.enabled = true;
			return;
		}

		string mailboxType = "MailboxRegister";
		string mailbox = BackgroundFunction.EncryptAES (BackgroundFunction.EncryptAES (email));
		string appId = GameKey.app;

		JSONObject jsonObj = new JSONObject ();

		// Token, nonce, timestamp and signature are sent as empty fields. mailboxType is fixed to
		// MailboxRegister, and only the email goes through EncryptAES twice.
		jsonObj.Add ("token",  string.Empty);
		jsonObj.Add ("nonce", string.Empty);
		jsonObj.Add ("timestamp", string.Empty);
		jsonObj.Add ("signature", string.Empty);
		jsonObj.Add("mailboxType",mailboxType);
		jsonObj.Add("mailbox",mailbox);
		jsonObj.Add ("app",                  appId);

		WWWForm form = new WWWForm ();
		foreach (KeyValuePair<string, JSONValue> value in jsonObj) {      
			form.AddField (value.Key, value.Value.Str);
			print (value.Key + "   " + value.Value.Str);
		} 
		StartCoroutine (GetEmailCode (form));
	}

	/// <summary>
	/// On code 0 the button stays disabled and LogTime starts its 60 second countdown. A nonzero
	/// code, a parse exception or a transport error each re-enable it at once with a matching tip.
	/// </summary>
	IEnumerator GetEmailCode(WWWForm form){

		WWW web = new WWW (GameKey.url_sendEmailCode, form);

		yield return web;

		Debug.Log ("Send Email Code Web text = " + web.text);
		if (string.IsNullOrEmpty (web.error)) {
			try {
				JSONObject jd = JSONObject.Parse (GameController.instance.GetJson (web.text));
				int error = System.Int32.Parse (jd ["code"].ToString ());
				string msg = jd ["msg"].Str;
				if (error == 0) {
					button_getEmailCode.enabled = false;
					StartCoroutine ("LogTime",button_getEmailCode);
					GameController.instance.ShowTip (Localization.Get("sendEmailCodeSucceed"), WebTipMessage.tipType.type2);

				} else {
					button_getEmailCode.enabled = true;
					GameController.instance.ShowTip (Localization.Get("code" + error), WebTipMessage.tipType.type2);
					yield break;
				}

			} catch (System.Exception ex) {

				Debug.Log ("Send Email Code Exception : " + ex.Message);
				GameController.instance.ShowTip (Localization.Get("webErrorTip"), WebTipMessage.tipType.type2);
				button_getEmailCode.enabled = true;
			}
		} else {
			GameController.instance.ShowTip (web.error, WebTipMessage.tipType.type2);
			button_getEmailCode.enabled = true;
		}
	}


	/// <summary>
	/// 电话号码注册.
	/// </summary>
	public void OnPhoneRegister(){
		// Uses the same locking pattern as OnEmailRegister: the collider is cleared first, and
		// every early return below restores it along with the sureButton label.
		sureBt_phone.enabled = false;
		sureBtLabel_phone.text = Localization.Get("registering");
		//取得输入框的数据
		phone      = phone_Input.value;
		passWard   = passWard_Input.value;
		phoneCode  = phoneCode_Input.value;
		// Checks run in this order: phone empty, phone format, code empty, password empty,
		// password rule. A password rule failure shows pwlengthTip here, not the pwdTip key used
		// by the email form.
		if (phone == string.Empty) {
			GameController.instance.ShowTip (Localization.Get("phoneNotNull"), WebTipMessage.tipType.type2);
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get("sureButton");
			return;
		} else if (!GameController.instance.IsPhoneNumber (phone)) {
			Debug.Log("手机号格式不正确");
			GameController.instance.ShowTip (Localization.Get("phoneFormat"), WebTipMessage.tipType.type2);
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get("sureButton");
			return;
		}

		if (string.IsNullOrEmpty (phoneCode)) {
			GameController.instance.ShowTip (Localization.Get("phoneCodeNull"), WebTipMessage.tipType.type2);
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get("sureButton");
			return;
		}

		if (passWard == string.Empty) {
			GameController.instance.ShowTip (Localization.Get("passwordEmpty"), WebTipMessage.tipType.type2);
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get("sureButton");
			return;
		} else if (!GameController.instance.IsPwdCorrect (passWard)) {
			GameController.instance.ShowTip (Localization.Get("pwlengthTip"), WebTipMessage.tipType.type2);
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get("sureButton");
			return;
		}


		print ("手机号注册!");

		JSONObject jsonObj = new JSONObject ();
		// Code, phone and password each pass through EncryptAES twice. They are sent under the
		// capitalised keys PhoneCode, Phone and Password, unlike the lowercase keys of the email
		// form.
		string value_code     = BackgroundFunction.EncryptAES (BackgroundFunction.EncryptAES (phoneCode));
		string value_phone    = BackgroundFunction.EncryptAES (BackgroundFunction.EncryptAES (phone));
		string value_password = BackgroundFunction.EncryptAES (BackgroundFunction.EncryptAES (passWard));

		jsonObj.Add ("PhoneCode",   value_code);
		jsonObj.Add ("Phone",       value_phone);
		jsonObj.Add ("Password",    value_password);
		jsonObj.Add ("app",                  GameKey.app);
		jsonObj.Add ("registerappversion",   GameKey.currentappversion);

		WWWForm form = new WWWForm ();
		foreach (KeyValuePair<string, JSONValue> value in jsonObj) {      
			form.AddField (value.Key, value.Value.Str);
			print (value.Key);
		}
		StartCoroutine (PhoneRegister (form));
	}

	/// <summary>
	/// Handles the reply like EmailRegister with two differences: a transport error only logs and
	/// restores the button without showing a tip, and success does not set isPushed.
	/// </summary>
	IEnumerator PhoneRegister(WWWForm form){
		WWW web = new WWW (GameKey.url_PhoneRegister, form);

		yield return web;
		print ("手机号注册 web.text = " + web.text);

		if (!string.IsNullOrEmpty (web.error)) {
			Debug.Log("手机号注册 web has error = " + web.error);
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get("sureButton");
			yield break;
		}

		try {
			JSONObject jd = JSONObject.Parse (GameController.instance.GetJson (web.text));
			int error = System.Int32.Parse (jd ["code"].ToString ());
			string msg = jd ["msg"].Str;
			if (error != 0) {
				GameController.instance.ShowTip (Localization.Get("code"+error), WebTipMessage.tipType.type2);
				sureBt_phone.enabled = true;
				sureBtLabel_phone.text = Localization.Get("sureButton");
				yield break;
			} else if (error == 0) {
				GameController.instance.ShowTip (Localization.Get("registerSucceed"), WebTipMessage.tipType.type2,new EventDelegate(new EventDelegate.Callback(Back)));
				sureBt_phone.enabled = true;
				sureBtLabel_phone.text = Localization.Get("sureButton");
				yield break;
			} 

		} catch (System.Exception ex) {
			Debug.Log ("error:" + ex.Message);
			GameController.instance.ShowTip (Localization.Get("webErrorTip"), WebTipMessage.tipType.type2);
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get("sureButton");
		}

	}

	/// <summary>
	/// 获取电话验证码.
	/// </summary>
	public void ClickGetPhoneCode(){

		// Only the phone format is checked before sending, and the number goes under the key phone
		// exactly as typed. If the format check fails, the button is re-enabled right away.
		button_getPhoneCode.enabled = false;
		phone  = phone_Input.value;

		if (GameController.instance.IsPhoneNumber (phone)) {

			JSONObject jsonObj = new JSONObject ();
			jsonObj.Add ("phone",   phone);

			WWWForm form = new WWWForm ();
			foreach (KeyValuePair<string, JSONValue> value in jsonObj) {      
				form.AddField (value.Key, value.Value.Str);
				print (value.Key + "   " + value.Value.Str);
			} 
			StartCoroutine (SendPhoneCode (form));
		} else {
			Debug.Log ("电话号码不正确");
			GameController.instance.ShowTip (Localization.Get("phoneFormat"), WebTipMessage.tipType.type2);
			button_getPhoneCode.enabled = true;
		}

	}

	/// <summary>
	/// Code 0 keeps the button disabled and starts LogTime. A nonzero code shows the localized code
	/// tip and re-enables the button. A transport error or an exception only logs and re-enables
	/// it.
	/// </summary>
	IEnumerator SendPhoneCode(WWWForm form){
		
		WWW web = new WWW (GameKey.url_phoneCode_register,form);


		yield return web;
		Debug.Log (web.text);

		if(!string.IsNullOrEmpty(web.error)){
			Debug.Log ("获取短信验证码 web has error" + web.error);
			button_getPhoneCode.enabled = true;
			yield break;
		}

		try{
			JSONObject jd = JSONObject.Parse (GameController.instance.GetJson (web.text));
			print (jd ["code"].ToString ());
			int error=System.Int32.Parse(jd ["code"].ToString ());
			string msg=jd ["msg"].Str;
			if(error != 0){
				GameController.instance.ShowTip (Localization.Get("code" + error), WebTipMessage.tipType.type2);
				button_getPhoneCode.enabled = true;

			}else{
				button_getPhoneCode.enabled = false;
				StartCoroutine ("LogTime", button_getPhoneCode);
				GameController.instance.ShowTip (Localization.Get("sendPhoneCodeSucceed"), WebTipMessage.tipType.type2);

			}
			print(error);
		}catch(System.Exception ex){
			button_getPhoneCode.enabled = true;
			Debug.Log ("error:" + ex.Message);
		}
	
	}


	/// <summary>
	/// 获取验证码按钮变成时间
	/// </summary>
	/// <returns>The time.</returns>
	/// <param name="getCodeBt">Get code bt.</param>
	IEnumerator LogTime(UIButton getCodeBt){
		// Counts down from 60 with one tick per second and writes the remaining count into the
		// button's Label child. The label reads 59 after the first second and 0 after the
		// sixtieth; then the button is enabled and its label reset to the getCode text.
		int time = 60;
		while(time > 0){
			yield return new WaitForSeconds (1f);
			time--;
			getCodeBt.gameObject.transform.FindChild ("Label").GetComponent<UILabel> ().text = time.ToString ();
		}
		getCodeBt.enabled = true;
		getCodeBt.gameObject.transform.FindChild ("Label").GetComponent<UILabel> ().text = Localization.Get("getCode");
	}


	/// <summary>
	/// Both register coroutines pass this as the success tip's callback. It spawns the login prefab
	/// before destroying this screen's object.
	/// </summary>
	public void Back(){
		Instantiate (loginPrefab);
		Destroy (gameObject);
	}

	/// <summary>
	/// Each of these handlers copies one input's current value into its field. The submit methods
	/// read their inputs again, so a stale field here does not change what is sent.
	/// </summary>
	public void GetPhone(){
		phone      = phone_Input.value;
	}

	public void GetPhoneCode(){
		phoneCode  = phoneCode_Input.value;
		// The tick sprite is shown only while the typed code equals currentPhoneCode and that
		// value is not empty.
		if (currentPhoneCode != string.Empty && currentPhoneCode == phoneCode) {
			Debug.Log ("验证码输入正确");
			codeTipSprite.SetActive (true);
		} else {
			codeTipSprite.SetActive (false);
		}
	}

	public void GetNationality(){
		national  = national_Input.value;
	}

	public void GetUserName(){
		userName = userName_Input.value;
	}

	public void GetPassWard(){
		passWard = passWard_Input.value;
	}

	public void GetPassWard2(){
		passWard2 = passWard2_Input.value;
	}

	public void GetNickName(){
		nickName = nickName_Input.value;
	}

	public void GetEmail(){
		email = email_Input.value;
	}

	/// <summary>
	/// sex holds the text "true" for man and "false" for woman, not a number.
	/// </summary>
	public void GetSex_man(){
		sex = "true";
		sexSprite.spriteName = "man";
	}

	public void GetSex_women(){
		sex = "false";
		sexSprite.spriteName = "woman";
	}

}
