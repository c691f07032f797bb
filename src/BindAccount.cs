/*
 * Runs an account-binding screen with two tabs, phone and email, each with a get-code step and a
 * confirm-bind step. Each click handler disables its own button, checks the input, and builds
 * signed form fields from the stored Token, a nonce and a timestamp. It then hands the form to a
 * coroutine that posts it and reads the JSON reply. Failure paths re-enable the button, while a
 * successful code request keeps it locked through LogTime's 60-second countdown. A successful bind
 * empties the stored Token and passes Back to the tip as its callback.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System;

public class BindAccount : MonoBehaviour 
{
	//Phone
	[Header("PhoneBind")]
	public UIInput phoneInput;
	public UIInput phoneCodeInput;
	public GameObject phoneBindPanel;
	public UIButton button_getPhoneCode;
	public UIButton button_PhoneBind;
	public UIButton button_phoneBindSure;
	//Email
	[Header("EmailBind")]
	public UIInput emailInput;
	public UIInput input_emailCode;
	public GameObject emailBindPanel;
	public UIButton button_getEmailCode;
	public UIButton button_EmailBind;
	public UIButton button_emailBindSure;

	void Start () 
	{
		// Opens on the phone tab, so only the phone panel is visible and the tab alphas are set
		// before any input.
		ClickPhoneBind ();
	}

	public void ClickPhoneBind()
	{
		phoneBindPanel.SetActive (true);
		emailBindPanel.SetActive (false);

		// Both tabs reuse the phone tab's RGB and differ only in alpha: a tab tinted (1,1,1)
		// becomes (1,1,1,1) when active and its neighbour (1,1,1,0.5).
		Color color = button_PhoneBind.GetComponent<UITexture> ().color;

		button_PhoneBind.GetComponent<UITexture> ().color =  new Color (color.r,color.g,color.b,1);
		button_EmailBind.GetComponent<UITexture> ().color =  new Color (color.r,color.g,color.b,0.5f);

	}
	public void ClickEmailBind()
	{
		// RGB is read from the phone tab here too, so the email tab takes the phone tab's color
		// and only alpha marks the active tab.
		Color color = button_PhoneBind.GetComponent<UITexture> ().color;

		phoneBindPanel.SetActive (false);
		emailBindPanel.SetActive (true);

		button_PhoneBind.GetComponent<UITexture> ().color =  new Color (color.r,color.g,color.b,0.5f);
		button_EmailBind.GetComponent<UITexture> ().color =  new Color (color.r,color.g,color.b,1);
	}

	/// <summary>
	/// 绑定手机.
	/// </summary>
	public void OnBind_Phone()
	{
		// Disabled first so repeated clicks cannot start a second request; each early return turns
		// it back on, and on the valid path BindPhone re-enables it after the reply.
		button_phoneBindSure.enabled = false;
		string phoneNum = phoneInput.value;
		string phoneCode = phoneCodeInput.value;
		Debug.Log("OnBind_Phone!");
		
		if(string.IsNullOrEmpty(phoneNum))
		{
			GameController.instance.ShowTip(Localization.Get ("phoneNotNull"),WebTipMessage.tipType.type2);
			button_phoneBindSure.enabled = true;
			return;
		}
		if(string.IsNullOrEmpty(phoneCode))
		{
			GameController.instance.ShowTip(Localization.Get ("phoneCodeNull"),WebTipMessage.tipType.type2);
			button_phoneBindSure.enabled = true;
			return;
		}
		// The format check runs only after both fields are known to be non-empty, so an empty
		// number reports phoneNotNull rather than phoneFormat.
		if(GameController.instance.IsPhoneNumber(phoneNum))
		{
			string url = GameKey.url_bindPhone;
			
			string token = PlayerPrefs.GetString("Token");
			string randomStr = BackgroundFunction.CreateRandomString();
			string timestamp = BackgroundFunction.CreateTimestamp().ToString();
			// The signature is Sha1 over token, nonce and timestamp; the token is read from
			// PlayerPrefs again, giving the same string as token above.
			string signature = BackgroundFunction.Sha1(PlayerPrefs.GetString("Token"),randomStr,timestamp);
			
			WWWForm form = new WWWForm();
			// The JSONObject only collects keys in order; every value added is a string, so .Str
			// copies it into the form unchanged.
			JSONObject jd = new JSONObject ();
			jd.Add ("token", token);
			jd.Add ("nonce", randomStr);
			jd.Add ("timestamp", timestamp);
			jd.Add ("signature", signature);
			jd.Add ("phonecode",phoneCode);
			jd.Add("Phone",phoneNum);
			foreach (KeyValuePair<string, JSONValue> kvp in jd) 
			{
				form.AddField (kvp.Key, kvp.Value.Str);
				Debug.Log(" BindPhone = "+kvp.Key);
			}
			StartCoroutine(BindPhone(url,form));
		}
		else
		{
			Debug.Log("手机号格式不正确");
			GameController.instance.ShowTip(Localization.Get("phoneFormat"),WebTipMessage.tipType.type2);
			button_phoneBindSure.enabled = true;
		}
	}
	/// <summary>
	/// Waits for the POST to finish. A transport error shows web.error. Otherwise the body goes
	/// through GetJson before parsing, and the numeric code picks the localization key "code" plus
	/// the number, so a code of 0 looks up code0. A missing or non-numeric code, or a missing msg,
	/// throws into the catch and shows the generic webErrorTip.
	/// </summary>
	IEnumerator BindPhone (string url,WWWForm form) 
	{
		WWW web = new WWW (url,form);
		yield return web;

		Debug.Log("web.text = "+web.text);
		
		if (string.IsNullOrEmpty(web.error)) 
		{
			try 
			{
				JSONObject jo = JSONObject.Parse(GameController.instance.GetJson(web.text));
				var error = int.Parse(jo["code"].ToString());
				var msg = jo["msg"].Str;
				if (error == 0) 
				{
					// Only on code 0 is Back offered with the tip and the stored Token emptied, so
					// later signed requests from this screen carry an empty token.
					GameController.instance.ShowTip(Localization.Get ("code"+error),WebTipMessage.tipType.type2,new EventDelegate(Back));
					PlayerPrefs.SetString("Token",string.Empty);
				}
				else
				{
					GameController.instance.ShowTip(Localization.Get ("code"+error),WebTipMessage.tipType.type2);
				}
				
				// Reached on both the success and the server-error branch, so the bind button is
				// usable again either way.
				button_phoneBindSure.enabled = true;
			}
			catch (Exception ex) 
			{
				Debug.Log(ex.Message);
				GameController.instance.ShowTip(Localization.Get ("webErrorTip"),WebTipMessage.tipType.type2,new EventDelegate(Back));
				button_phoneBindSure.enabled = true;
			}
		}
		else 
		{
			// Transport errors also offer Back, unlike a non-zero code, which leaves the screen
			// open for another try.
			GameController.instance.ShowTip(web.error,WebTipMessage.tipType.type2,new EventDelegate(Back));
			button_phoneBindSure.enabled = true;
		}
	}
	/// <summary>
	/// email bind on click.
	/// </summary>
	public  void OnBind_Email()
	{
		// Same locking rule as OnBind_Phone: every early return re-enables the button, and
		// BindEmail re-enables it after the reply.
		button_emailBindSure.enabled = false;
		print("OnBind_Email!");
		string email = emailInput.value;
		string emailCode = input_emailCode.value;
		if(string.IsNullOrEmpty(email))
		{
			GameController.instance.ShowTip(Localization.Get("emailEmpty"),WebTipMessage.tipType.type2);
			button_emailBindSure.enabled = true;
			return;
		}
		if(string.IsNullOrEmpty(emailCode))
		{
			GameController.instance.ShowTip(Localization.Get ("phoneCodeNull"),WebTipMessage.tipType.type2);
			button_emailBindSure.enabled = true;
			return;
		}
		if(GameController.instance.IsEmail(email))
		{
			string url = GameKey.url_bindEmail;
			
			string token = PlayerPrefs.GetString("Token");
			string randomStr = BackgroundFunction.CreateRandomString();
			string timestamp = BackgroundFunction.CreateTimestamp().ToString();
			string signature = BackgroundFunction.Sha1(PlayerPrefs.GetString("Token"),randomStr,timestamp);
			
			WWWForm form = new WWWForm();
			JSONObject jd = new JSONObject ();
			jd.Add("token",token);
			jd.Add("nonce",randomStr);
			jd.Add("timestamp",timestamp);
			jd.Add("signature",signature);
			// The address and its code are each passed through EncryptAES twice, nested; the
			// token, nonce, timestamp and signature go as plain strings.
			jd.Add("mailbox",BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(email)));
			jd.Add("mailboxCode",BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(emailCode)));
			foreach (KeyValuePair<string, JSONValue> kvp in jd) 
			{
				form.AddField (kvp.Key, kvp.Value.Str);
				Debug.Log(" BindEmail = "+kvp.Key);
			}
			StartCoroutine(BindEmail(url,form));
		}
		else
		{
			Debug.Log("邮箱格式输入错误");
			GameController.instance.ShowTip(Localization.Get("emailFormat"),WebTipMessage.tipType.type2);
			button_emailBindSure.enabled = true;
			return;
		}
	}
	/// <summary>
	/// Same reply handling as BindPhone: code 0 empties the Token and offers Back, other codes show
	/// the "code"+number text, and parse or transport failures also offer Back.
	/// </summary>
	IEnumerator BindEmail (string url,WWWForm form) 
	{
		WWW web = new WWW (url,form);
		yield return web;
		Debug.Log("web.text = "+web.text);
		
		if (string.IsNullOrEmpty(web.error)) 
		{
			try 
			{
				JSONObject jo = JSONObject.Parse(GameController.instance.GetJson(web.text));
				int error = int.Parse(jo["code"].ToString());
				var msg = jo["msg"].Str;
				if (error == 0) 
				{
					GameController.instance.ShowTip(Localization.Get ("code"+error),WebTipMessage.tipType.type2,new EventDelegate(Back));
					PlayerPrefs.SetString("Token",string.Empty);
				}
				else
				{
					GameController.instance.ShowTip(Localization.Get ("code"+error),WebTipMessage.tipType.type2);	
				}
				button_emailBindSure.enabled = true;
			}
			catch (Exception ex) 
			{
				Debug.Log(ex.Message);
				GameController.instance.ShowTip(Localization.Get ("webErrorTip"),WebTipMessage.tipType.type2,new EventDelegate(Back));
				button_emailBindSure.enabled = true;
			}
		}
		else 
		{
			GameController.instance.ShowTip(web.error,WebTipMessage.tipType.type2,new EventDelegate(Back));
			button_emailBindSure.enabled = true;
			
		}
	}

	/// <summary>
	/// get code time logic.
	/// </summary>
	IEnumerator LogTime(UIButton getCodeBt)
	{
		// Counts down from 60 in one-second steps, writing the remaining seconds to the button's
		// Label child: 59 after the first second, 0 after the last. Only then is the button
		// re-enabled and the label restored, so no new code can be requested for a minute after a
		// successful send.
		var time = 60;
		while(time>0)
		{
			yield return new WaitForSeconds(1);
			time = time-1;
			getCodeBt.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text =time+"";
		}
		getCodeBt.enabled = true;
		getCodeBt.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text =Localization.Get("getCode");
	}

	/// <summary>
	/// 获取验证码.
	/// </summary>
	public void ClickGetPhoneCode()
	{
		// Stays disabled while the request runs; each failure path re-enables it, and success
		// hands it to LogTime.
		button_getPhoneCode.enabled = false;
		var url= GameKey.url_phoneCode_bind;
		string phoneNum = phoneInput.value;
		if(string.IsNullOrEmpty(phoneNum))
		{
			GameController.instance.ShowTip(Localization.Get ("phoneNotNull"),WebTipMessage.tipType.type2);
			button_getPhoneCode.enabled = true;
			return;
		}
		
		if(GameController.instance.IsPhoneNumber(phoneNum))
		{
			string token = PlayerPrefs.GetString("Token");
			string randomStr = BackgroundFunction.CreateRandomString();
			string timestamp = BackgroundFunction.CreateTimestamp().ToString();
			string signature = BackgroundFunction.Sha1(PlayerPrefs.GetString("Token"),randomStr,timestamp);
			WWWForm form = new WWWForm();
			JSONObject jd = new JSONObject ();
			jd.Add ("token", token);
			jd.Add ("nonce", randomStr);
			jd.Add ("timestamp", timestamp);
			jd.Add ("signature", signature);
			// The code request carries only the phone number beyond the four signed fields; note
			// the key here is lower-case "phone".
			jd.Add("phone",phoneNum);
			foreach (KeyValuePair<string, JSONValue> kvp in jd) 
			{
				form.AddField (kvp.Key, kvp.Value.Str);
				Debug.Log(" getPhoneCode = "+kvp.Key);
			}
			StartCoroutine( SendPhoneCode(url,form));
		}
		else
		{
			Debug.Log("电话号码不正确") ;
			GameController.instance.ShowTip(Localization.Get("phoneFormat"),WebTipMessage.tipType.type2);
			button_getPhoneCode.enabled = true;
		}
	}
	/// <summary>
	/// Unlike the bind coroutines, nothing here offers Back, and a non-zero code shows the server's
	/// msg text directly instead of a localized "code" key.
	/// </summary>
	IEnumerator SendPhoneCode (string url_phoneCode, WWWForm form) 
	{
		WWW web = new WWW(url_phoneCode, form);
		yield return web;
		print(web.text);
		if(!string.IsNullOrEmpty(web.error))
		{
			Debug.Log("send phone bind web error = "+web.error);
			GameController.instance.ShowTip(web.error,WebTipMessage.tipType.type2);
			button_getPhoneCode.enabled = true;
			yield break;
		}
		
		try 
		{
			JSONObject jd = JSONObject.Parse(GameController.instance.GetJson(web.text));
			Debug.Log(jd["code"].ToString());
			int error = int.Parse(jd["code"].ToString());
			print(error);
			string msg = jd["msg"].Str;
			
			if (error != 0) 
			{
				GameController.instance.ShowTip(msg,WebTipMessage.tipType.type2);
				button_getPhoneCode.enabled = true;
			} 
			
			else 
			{
		
				Debug.Log("phone code sent");
				// Kept disabled and LogTime started, so the get-code button stays locked for the
				// 60-second countdown.
				button_getPhoneCode.enabled = false;
				StartCoroutine(LogTime(button_getPhoneCode));
				GameController.instance.ShowTip(Localization.Get("sendPhoneCodeSucceed"),WebTipMessage.tipType.type2);
				yield break;
			}
		}
		catch (Exception ex) 
		{
			Debug.Log("error:"+ex.Message);
			GameController.instance.ShowTip(Localization.Get ("webErrorTip"),WebTipMessage.tipType.type2);
			button_getPhoneCode.enabled = true;
		}
		yield break;
	}
	/// <summary>
	/// get email code logic.
	/// </summary>
	public void ClickGetEmailCode()
	{
		// Same locking rule as ClickGetPhoneCode: failures re-enable the button, success leaves it
		// to LogTime.
		button_getEmailCode.enabled = false;

		string url_emailCode= GameKey.url_sendEmailCode;
		string email = emailInput.value;
		if(string.IsNullOrEmpty(email))
		{
			GameController.instance.ShowTip(Localization.Get("emailEmpty"),WebTipMessage.tipType.type2);
			button_getEmailCode.enabled = true;
			return;
		}
		if(GameController.instance.IsEmail(email))
		{
			string token = PlayerPrefs.GetString("Token");
			string randomStr = BackgroundFunction.CreateRandomString();
			string timestamp = BackgroundFunction.CreateTimestamp().ToString();
			string signature = BackgroundFunction.Sha1(PlayerPrefs.GetString("Token"),randomStr,timestamp);
			
			// The request names its purpose as UpdateMailbox, adds GameKey.app, and
			// double-encrypts the address the same way OnBind_Email does.
			var mailboxType = "UpdateMailbox";
			var mail = BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(email));
			var app = GameKey.app;
			
			JSONObject jd = new JSONObject ();
			jd.Add ("token", token);
			jd.Add ("nonce", randomStr);
			jd.Add ("timestamp", timestamp);
			jd.Add ("signature", signature);
			
			jd.Add("mailboxType",mailboxType);
			jd.Add("mailbox",mail);
			jd.Add ("app", app);
			
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, JSONValue> kvp in jd) 
			{
				form.AddField (kvp.Key, kvp.Value.Str);
				print(kvp.Key);
			}
			
			StartCoroutine(SendEmailCode(url_emailCode,form));
		}
		else
		{
			GameController.instance.ShowTip(Localization.Get("emailFormat"),WebTipMessage.tipType.type2);
			button_getEmailCode.enabled = true;
		}
		
	}
	/// <summary>
	/// Mirrors SendPhoneCode: transport and parse errors re-enable the button, a non-zero code
	/// shows msg, and code 0 starts the countdown.
	/// </summary>
	IEnumerator SendEmailCode (string url_emailCode, WWWForm form) 
	{
		WWW web = new WWW(url_emailCode, form);
		yield return web;
		print(web.text);
		if(!string.IsNullOrEmpty(web.error))
		{
			Debug.Log("send email bind web error = "+web.error);
			GameController.instance.ShowTip(web.error,WebTipMessage.tipType.type2);
			button_getEmailCode.enabled = true;
			yield break;
		}
		
		try 
		{
			var jd = JSONObject.Parse(GameController.instance.GetJson(web.text));
			Debug.Log(jd["code"].ToString());
			var error = int.Parse(jd["code"].ToString());
			print(error);
			var msg = jd["msg"].Str;

			if (error != 0) 
			{
				GameController.instance.ShowTip(msg,WebTipMessage.tipType.type2);
				button_getEmailCode.enabled = true;
			} 

			else 
			{
				button_getEmailCode.enabled = false;
				StartCoroutine(LogTime(button_getEmailCode));
				GameController.instance.ShowTip(Localization.Get("sendEmailCodeSucceed"),WebTipMessage.tipType.type2);
				yield break;
			}
		}
		catch (Exception ex) 
		{
			Debug.Log("error:"+ex.Message);
			GameController.instance.ShowTip(Localization.Get ("webErrorTip"),WebTipMessage.tipType.type2);
			button_getEmailCode.enabled = true;
		}
		
		yield break;
	}

	/// <summary>
	/// 关闭绑定账号界面.
	/// </summary>
	public void Back()
	{
		// If a Setting(Clone) object exists, a TweenAlpha running from 0 to 1 is added to it. This
		// object then fades to alpha 0 over 1 second and is destroyed after the same 1 second, so
		// the fade finishes before removal.
		if(GameObject.Find("Setting(Clone)")!=null)
		{
			Debug.Log("Find Setting(Clone)");
			GameObject.Find("Setting(Clone)").AddComponent<TweenAlpha> ();
			GameObject.Find("Setting(Clone)").GetComponent<TweenAlpha> ().from =  0;
			GameObject.Find("Setting(Clone)").GetComponent<TweenAlpha> ().to =  1;
		}
		else
		{
			Debug.Log(" Not Found Setting(Clone)");
		}
		TweenAlpha.Begin (this.gameObject,1,0);
		
		Destroy(this.gameObject,1);
	}
}
