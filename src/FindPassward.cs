/*
 * Drives a password-reset screen with two routes, by phone and by email. Each route gathers an
 * identifier, a verification code and a new password, and checks them locally. It then encrypts
 * them and posts them to a GameKey URL. The JSON reply's "code" field picks a localized tip, and
 * code 0 leads back to the login screen through Back. Separate buttons request a code; after a
 * successful request the button stays disabled through a 60-second countdown. Each submit disables
 * its confirm collider while a request is in flight.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class FindPassward : MonoBehaviour {
	string email;
	public UIInput emailInput;
	public UIInput phoneInput;
	public UIInput phoneCodeInput;
	public UIInput passwardPhoneInput;
	public UIInput passwardEmailInput;
	public UIInput emailCodeInput;

	public GameObject loginPrefab;
	public GameObject tipPrefab;
	private GameObject tip;

	string phone;
	string passward_phone;
	string passward_email;
	string currentPhoneCode;
	string phoneCode;

	public UIButton button_getPhoneCode;
	public UIButton button_getEmailCode;

	public GameObject codeTipSprite;

	public GameObject phoneFindPanel;
	public GameObject emailFindPanel;

	public GameObject phoneFindBt;
	public GameObject emailFindBt;

	public BoxCollider sureBt_email;
	public BoxCollider sureBt_phone;

	/// <summary>
	/// Found in Awake from each confirm button's child named "Label", and used to show "sending"
	/// while a request runs.
	/// </summary>
	private UILabel sureBtLabel_email;
	private UILabel sureBtLabel_phone;

	/// <summary>
	/// Outside English, the screen opens on the phone panel with the code tick hidden. In English
	/// only the email panel shows, and both tab buttons' parents are hidden, so the phone route
	/// can't be reached. The label lookups must finish before any submit handler runs, since every
	/// handler writes to them.
	/// </summary>
	void Awake () {
		if( Localization.language != "English" ) {
			codeTipSprite.SetActive (false);

			ClickPhoneFind();
		} else {
			phoneFindPanel.SetActive(false);
			emailFindPanel.SetActive(true);

			phoneFindBt.transform.parent.gameObject.SetActive(false);
			emailFindBt.transform.parent.gameObject.SetActive(false);
		}

		sureBtLabel_email = sureBt_email.gameObject.transform.FindChild ("Label").GetComponent<UILabel>();
		sureBtLabel_phone = sureBt_phone.gameObject.transform.FindChild ("Label").GetComponent<UILabel>();
	}

	/// <summary>
	/// Both tabs take the phone tab's current RGB, and only alpha marks the selection: the active
	/// tab gets 0.5 and the other 0.82. So a phone tab tinted (1,1,1) makes both tabs white.
	/// </summary>
	public void ClickPhoneFind() {
		phoneFindPanel.SetActive (true);
		emailFindPanel.SetActive (false);

		Color phoneFindColor = phoneFindBt.GetComponent<UITexture>().color;
		phoneFindBt.GetComponent<UITexture>().color = new Color(phoneFindColor.r, phoneFindColor.g, phoneFindColor.b , 0.5f);
		emailFindBt.GetComponent<UITexture>().color = new Color(phoneFindColor.r, phoneFindColor.g, phoneFindColor.b , 0.82f);
	}

	/// <summary>
	/// Mirror of ClickPhoneFind: the email tab gets alpha 0.5 and the phone tab 0.82, both in the
	/// phone tab's RGB.
	/// </summary>
	public void ClickEmailFind() {
		Color phoneFindColor = phoneFindBt.GetComponent<UITexture>().color;

		phoneFindPanel.SetActive (false);
		emailFindPanel.SetActive (true);

		phoneFindBt.GetComponent<UITexture>().color = new Color(phoneFindColor.r, phoneFindColor.g, phoneFindColor.b , 0.82f);
		emailFindBt.GetComponent<UITexture>().color = new Color(phoneFindColor.r, phoneFindColor.g, phoneFindColor.b , 0.5f);
	}

	/// <summary>
	/// Checks run in order: phone present, phone format, code present, password present, password
	/// format. The first failure shows its tip, re-enables the collider, restores the "sureButton"
	/// label and returns.
	/// </summary>
	public void OnGetPassward_Phone() {

		sureBt_phone.enabled = false;
		sureBtLabel_phone.text = Localization.Get ("sending");

		phone = phoneInput.value;
		passward_phone = passwardPhoneInput.value;
		phoneCode = phoneCodeInput.value;

		if( string.IsNullOrEmpty( phone ) ) {
			GameController.instance.ShowTip( Localization.Get("phoneNotNull"), WebTipMessage.tipType.type2 );
			
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get ("sureButton");
			
			return;
		} 

		if( !GameController.instance.IsPhoneNumber( phone ) ) {
			Debug.Log("手机号格式不正确");
			GameController.instance.ShowTip( Localization.Get("phoneFormat"), WebTipMessage.tipType.type2 );
			
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get ("sureButton");
			
			return;
		}

		if( string.IsNullOrEmpty( phoneCode )) {
			GameController.instance.ShowTip(Localization.Get("phoneCodeNull"), WebTipMessage.tipType.type2);

			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get ("sureButton");
			
			return;
		}

		if( string.IsNullOrEmpty( passward_phone ) ) {
			GameController.instance.ShowTip( Localization.Get("passwordEmpty"), WebTipMessage.tipType.type2 );
			
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get ("sureButton");
			
			return;
		}

		// 判断密码格式
		if( !GameController.instance.IsPwdCorrect( passward_phone ) ) {
			GameController.instance.ShowTip( Localization.Get("pwdTip"), WebTipMessage.tipType.type2 );
			
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get ("sureButton");
			
			return;
		} 

		print ("PhoneFindPassward!");

		JSONObject jpost = new JSONObject();
		// Each value goes through EncryptAES twice, the first result being encrypted again, so the
		// form carries doubly encrypted text.
		string phoneCode_encrypt = BackgroundFunction.EncryptAES( BackgroundFunction.EncryptAES( phoneCode )); 
		string phone_encrypt = BackgroundFunction.EncryptAES( BackgroundFunction.EncryptAES( phone ));
		string passward_encrypt = BackgroundFunction.EncryptAES( BackgroundFunction.EncryptAES( passward_phone ));
		jpost.Add( "phonecode", phoneCode_encrypt );
		jpost.Add("phone", phone_encrypt );
		jpost.Add("password", passward_encrypt );

		// Copies the JSON pairs into the form by key, reading each value with Str, since all three
		// values added above are strings.
		WWWForm form = new WWWForm();
		foreach( var p in jpost ) {
			form.AddField(p.Key, p.Value.Str );
			print( p.Key );
		}

		StartCoroutine( PhoneGetPassward( form ) );
	}

	/// <summary>
	/// Waits for the post to finish before reading web.text or web.error. Every exit path here
	/// re-enables the phone confirm collider and restores its label.
	/// </summary>
	IEnumerator PhoneGetPassward(WWWForm form) {

		WWW web = new WWW(GameKey.url_phoneFindPassward, form);
		yield return web;

		print( web.text );

		// A transport error is only logged; no tip is shown.
		if (!string.IsNullOrEmpty(web.error)) {
			Debug.Log("Phone find passward web has error : " + web.error);
			
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get ("sureButton");
			
			yield break;
		}
		try {
			// The reply is unwrapped by GetJson first. A parse failure, or a missing "code" or
			// "msg", throws into the catch, which shows webErrorTip.
			JSONObject jd = JSONObject.Parse(GetJson( web.text ));
			Debug.Log(jd["code"].ToString());
			// The tip key is "code" plus the number, so code 3 reads "code3" and success reads
			// "code0".
			int error = int.Parse(jd["code"].ToString());
			print( error );

			string msg = jd["msg"].Str;
			if (error != 0) {
				Debug.Log(" Phone findPwd  error:" + msg);

				GameController.instance.ShowTip( Localization.Get ("code"+error), WebTipMessage.tipType.type2 );

				sureBt_phone.enabled = true;
				sureBtLabel_phone.text = Localization.Get ("sureButton");

				yield break;
			} else if (error == 0) {
				PlayerPrefs.SetInt( "isPushed" , 1 );
				Debug.Log("Phone find passward succeed!");
				// The tip gets Back as its callback, so the login screen replaces this one once
				// the tip fires it.
				GameController.instance.ShowTip( Localization.Get ("code"+error), WebTipMessage.tipType.type2, new EventDelegate(Back) );
				
				sureBt_phone.enabled = true;
				sureBtLabel_phone.text = Localization.Get ("sureButton");
				
				yield break;
			}
		} catch (System.Exception ex) {
			Debug.Log("error:" + ex.Message);
			GameController.instance.ShowTip( Localization.Get ("webErrorTip"), WebTipMessage.tipType.type2 );
			sureBt_phone.enabled = true;
			sureBtLabel_phone.text = Localization.Get ("sureButton");
		}
	}

	// When click button submit, will run this function! 
	public void OnFindPassward_Email() {

		// Email checks run in order: address present, code present, password present, password
		// format, and the address format last. So a bad address with an empty password reports the
		// password first. Failures restore the label to "send", not "sureButton".
		sureBt_email.enabled = false;

		sureBtLabel_email.text = Localization.Get ("sending");

		if (string.IsNullOrEmpty(emailInput.value)) {
			Debug.Log("邮箱不能为空");

			GameController.instance.ShowTip( Localization.Get ("emailEmpty"), WebTipMessage.tipType.type2 );
								
			sureBt_email.enabled = true;

			sureBtLabel_email.text = Localization.Get ("send");

			return;
		}

		if (string.IsNullOrEmpty (emailCodeInput.value)) {
			GameController.instance.ShowTip( Localization.Get("mailCodeNull"), WebTipMessage.tipType.type2 );
			
			sureBt_email.enabled = true;
			
			sureBtLabel_email.text = Localization.Get ("send");

			return;
		}

		if (string.IsNullOrEmpty (passwardEmailInput.value)) {
			GameController.instance.ShowTip( Localization.Get ("passwordEmpty"), WebTipMessage.tipType.type2 );
			
			sureBt_email.enabled = true;
			
			sureBtLabel_email.text = Localization.Get ("send");


			return;
		}

		// 判断密码格式
		if( !GameController.instance.IsPwdCorrect( passwardEmailInput.value ) ) {
			GameController.instance.ShowTip( Localization.Get("pwdTip"), WebTipMessage.tipType.type2 );
			
			sureBt_email.enabled = true;
			
			sureBtLabel_email.text = Localization.Get ("send");
			
			return;
		} 

		// Only a well-formed address reaches encryption. The three values are each encrypted
		// twice, like the phone route.
		if (GameController.instance.IsEmail (emailInput.value)) {
			string email_encrypt = BackgroundFunction.EncryptAES( BackgroundFunction.EncryptAES( emailInput.value ));
			string emailCode_encrypt = BackgroundFunction.EncryptAES( BackgroundFunction.EncryptAES( emailCodeInput.value ));
			string pwd_encrypt = BackgroundFunction.EncryptAES( BackgroundFunction.EncryptAES( passwardEmailInput.value ));

			Debug.Log("mailbox = " + email_encrypt);
			Debug.Log("mailboxCode = " + emailCode_encrypt );

			WWWForm form = new WWWForm();
			
			form.AddField("mailbox", email_encrypt);
			form.AddField("mailboxCode", emailCode_encrypt );
			form.AddField("pwd", pwd_encrypt );

			StartCoroutine(SendEmail(form));

		} else {
			Debug.Log("邮箱格式输入错误");

			GameController.instance.ShowTip( Localization.Get("emailFormat"), WebTipMessage.tipType.type2 );
			
			sureBt_email.enabled = true;
			
			sureBtLabel_email.text = Localization.Get ("send");
		}


	}

	// Send email... and receive message for Passward
	IEnumerator SendEmail(WWWForm form) {

		// Same flow as PhoneGetPassward, but with the email URL and the "send" label, and without
		// writing to PlayerPrefs.
		WWW web = new WWW(GameKey.url_emailFindPassward, form);

		yield return web;

		print(web.text);

		if (!string.IsNullOrEmpty(web.error)) {
			Debug.Log("EmailFindPwd web has error" + web.error);
			
			sureBt_email.enabled = true;

			sureBtLabel_email.text = Localization.Get ("send");
			
			yield break;
		}
		try {
			JSONObject jd = JSONObject.Parse(GetJson( web.text ));
			int error = int.Parse(jd["code"].ToString());
			string msg = jd["msg"].Str;
			Debug.Log("EmailFindPwd code:" + error + "      msg : " + msg );
			if (error != 0) {
				GameController.instance.ShowTip( Localization.Get ("code"+error), WebTipMessage.tipType.type2 );
				
				sureBt_email.enabled = true;

				sureBtLabel_email.text = Localization.Get ("send");

				yield break;
			}
			if (error == 0) {
				// 发送成功立即返回登陆界面
				GameController.instance.ShowTip( Localization.Get ("code"+error), WebTipMessage.tipType.type2, new EventDelegate(Back) );
				
				sureBt_email.enabled = true;

				sureBtLabel_email.text = Localization.Get ("send");
				yield break;
				
			}
		} catch (System.Exception ex) {
			Debug.Log("error:" + ex.Message);
			GameController.instance.ShowTip( Localization.Get ("webErrorTip"), WebTipMessage.tipType.type2 );
			sureBt_email.enabled = true;
			sureBtLabel_email.text = Localization.Get ("send");
		}
		
	}

	// 邮箱找回密码时获取验证码
	public void SendEmailCode() {
		// Disables the get-code button first. A missing or badly formed address shows a tip and
		// re-enables it.
		string url = GameKey.url_sendEmailCode;
		button_getEmailCode.enabled = false;

		string mailbox = emailInput.value;

		if( string.IsNullOrEmpty( mailbox ) ) {
			GameController.instance.ShowTip( Localization.Get("emailEmpty"), WebTipMessage.tipType.type2 );

			button_getEmailCode.enabled = true;
			return;
		}

		if( !GameController.instance.IsEmail( mailbox ) ) {
			Debug.Log("邮箱格式不正确");

			GameController.instance.ShowTip( Localization.Get("emailFormat"), WebTipMessage.tipType.type2 );

			button_getEmailCode.enabled = true;
			return;
		}

		// The fixed mailbox type, the doubly encrypted address and the app id are sent. Token,
		// nonce, timestamp and signature are sent blank.
		string mailType = "MailboxForgotPwd";
		string mailbox_encrypt = BackgroundFunction.EncryptAES( BackgroundFunction.EncryptAES( mailbox ) );
		string app = GameKey.app;

		JSONObject jpost = new JSONObject();
		jpost.Add("token", string.Empty );
		jpost.Add("nonce", string.Empty );
		jpost.Add("timestamp", string.Empty );
		jpost.Add("signature", string.Empty );
		jpost.Add("mailboxType", mailType );
		jpost.Add("mailbox", mailbox_encrypt );
		jpost.Add("app", app );

		WWWForm form = new WWWForm();
		foreach( var p in jpost ) {
			form.AddField(p.Key, p.Value.Str );
			print( p.Key + "   " + p.Value.Str );
		}

		StartCoroutine( GetEmailCode( form ) );
	
	}

	/// <summary>
	/// When the server returns code 0, the button stays disabled and LogTime, started by name,
	/// re-enables it later. A nonzero code re-enables the button and shows "code"+n. A transport
	/// error shows the raw web.error text as the tip. A parse exception is only logged, with no
	/// tip.
	/// </summary>
	IEnumerator GetEmailCode(WWWForm form) {
		WWW web = new WWW(GameKey.url_sendEmailCode, form);
		yield return web;

		Debug.Log("Send Email Code Web text = " + web.text );

		if( string.IsNullOrEmpty( web.error) ) {
			try {

				JSONObject jd = JSONObject.Parse(GetJson( web.text ));
				int error = int.Parse(jd["code"].ToString());
				string msg = jd["msg"].Str;

				if( error == 0 ) {
					button_getEmailCode.enabled = false;
					StartCoroutine("LogTime", button_getEmailCode );

					GameController.instance.ShowTip( Localization.Get("sendEmailCodeSucceed"), WebTipMessage.tipType.type2 );

				} else {
					button_getEmailCode.enabled = true;
					GameController.instance.ShowTip( Localization.Get("code" + error), WebTipMessage.tipType.type2 );
					yield break;
				}
			} catch (System.Exception ex) {
				Debug.Log("Send Email Code Exception : " + ex.Message);
				button_getEmailCode.enabled = true;
			}
		} else {
			GameController.instance.ShowTip( web.error, WebTipMessage.tipType.type2 );
			button_getEmailCode.enabled = true;
		}
	}

	// 协程封装：计时60秒
	IEnumerator LogTime( UIButton getCodeBt ) {
		// Waits one second before each decrement, so the label shows 59, 58 … 0 over about 60
		// seconds. Then the button is re-enabled and its text reset to "getCode". For the first
		// second the label keeps its earlier text.
		int time = 60;
		while( time > 0 ) {
			yield return new WaitForSeconds( 1 );
			time--;
			getCodeBt.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = time.ToString();
		}
		getCodeBt.enabled = true;
		getCodeBt.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get ("getCode");

	}

	// 手机找回密码时获取验证码
	public void ClickGetPhoneCode() {

		// Only IsPhoneNumber guards the request. The number is sent unencrypted under the field
		// "Phone", unlike the submit form's encrypted "phone".
		button_getPhoneCode.enabled = false;

		phone = phoneInput.value;

		if( GameController.instance.IsPhoneNumber( phone ) ) {
		
			WWWForm form = new WWWForm(); 
			form.AddField( "Phone", phone );

			StartCoroutine( SendPhoneCode( form ) );
		
		} else {
			Debug.Log("电话号码不正确");

			GameController.instance.ShowTip( Localization.Get("phoneFormat"), WebTipMessage.tipType.type2 );

			button_getPhoneCode.enabled = true;
		}
		
	}


	/// <summary>
	/// A transport error re-enables the button and only logs. A nonzero code shows "code"+n and
	/// re-enables it. On success the button, already disabled by ClickGetPhoneCode, is handed to
	/// the LogTime countdown.
	/// </summary>
	IEnumerator SendPhoneCode(WWWForm form) {
		WWW web = new WWW(GameKey.url_phoneCode_findPwd, form);
		yield return web;
		
		print(web.text );
		
		if (!string.IsNullOrEmpty(web.error)) {
			button_getPhoneCode.enabled = true;
			Debug.Log("push achievement web has error" + web.error);
			
			yield break;
		}
		
		try {
			
			JSONObject jd = JSONObject.Parse( GetJson(web.text));
			int error = int.Parse(jd["code"].ToString());
			
			print( error );
			string msg = jd["msg"].Str;

			if (error != 0) {
				Debug.Log( msg );

				GameController.instance.ShowTip( Localization.Get("code"+error), WebTipMessage.tipType.type2 );

				button_getPhoneCode.enabled = true;

				yield break;
			}
			StartCoroutine("LogTime", button_getPhoneCode );
			
			GameController.instance.ShowTip( Localization.Get("sendPhoneCodeSucceed"), WebTipMessage.tipType.type2 );
			
			
			yield break;
			
		} catch (System.Exception ex) {
			button_getPhoneCode.enabled = true;
			
			Debug.Log("error:" + ex.Message);
		}
	}

	/// <summary>
	/// Removes every backslash, then drops the quotes that wrap an embedded object. For example,
	/// "{\"code\":0}" in quotes becomes {"code":0}. Backslashes inside field values are removed as
	/// well.
	/// </summary>
	public string GetJson( string js ) {
		return js.Replace( "\\", string.Empty ).Replace("\"{", "{").Replace ("}\"", "}").Replace("''{","{");
	}

	/// <summary>
	/// The tick sprite shows only when currentPhoneCode is non-null and equals the typed code.
	/// Otherwise it is hidden.
	/// </summary>
	public void GetPhoneCode() {

		phoneCode = phoneCodeInput.value;
				
		if( currentPhoneCode != null && currentPhoneCode == phoneCode ) {
			Debug.Log("验证码输入正确");
			codeTipSprite.SetActive(true);
		} else {
			codeTipSprite.SetActive(false);
		}
	}

	/// <summary>
	/// Destroying this GameObject also stops any coroutine still running on this component,
	/// including a LogTime countdown.
	/// </summary>
	public void Back() {
		Instantiate(loginPrefab);
		Destroy(this.gameObject);
	}

	public void GetEmail() {
		email = emailInput.value;
	}
}
