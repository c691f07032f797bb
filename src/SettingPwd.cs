/*
 * Runs the change-password screen. The button handler reads the three inputs and checks them,
 * stopping at the first failure with a localized tip. If all checks pass, it builds a signed form
 * and posts it through a coroutine. The coroutine turns the server's code into a tip. On success,
 * that tip's OK button calls LogOut, which brings back a login screen and removes the settings
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Boomlagoon.JSON;
using Random = System.Random;

public class SettingPwd : MonoBehaviour {
	public UIInput oldPasswardInput;
	public UIInput newPasswardInput;
	public UIInput newPasswardAgainInput;
	public UILabel nickNameLabel;
	string oldPassward;
	string newPassward;
	string newPasswardAgain;
	
	
	public GameObject settingMenu;//游戏中的设置菜单
	public GameObject setPassward;
	public GameObject bindAccount;

	public GameObject gameCenter;
	GameObject gc;
	/// <summary>
	/// Shows only the set-password panel and fills the nickname label from the "unick" PlayerPrefs
	/// entry.
	/// </summary>
	void Start () {
		settingMenu.SetActive(false);
		setPassward.SetActive(true);
		bindAccount.SetActive(false);
		nickNameLabel.text = PlayerPrefs.GetString("unick");
	}
	
	/// <summary>
	/// Checks run in a fixed order: old password empty, old format, new password empty, new format,
	/// then confirmation match. Only the first failing check's tip is shown.
	/// </summary>
	public void OnSetPassward(){
		oldPassward = oldPasswardInput.value;
		newPassward = newPasswardInput.value;
		newPasswardAgain = newPasswardAgainInput.value;
		 
		if (String.IsNullOrEmpty(oldPassward))
		{
			
			GameController.instance.ShowTip(Localization.Get("oldPwdEmpty"), WebTipMessage.tipType.type2);
			return;
		}
		//原密码格式不正确
		if (!GameController.instance.IsPwdCorrect(oldPassward))
		{
			
			GameController.instance.ShowTip(Localization.Get("pwdTip"), WebTipMessage.tipType.type2);
			return;
		}
		
		if (String.IsNullOrEmpty(newPassward))
		{
			GameController.instance.ShowTip(Localization.Get("newPwdEmpty"), WebTipMessage.tipType.type2);
			
			return;
		}
		//新密码格式不正确
		if (!GameController.instance.IsPwdCorrect(newPassward))
		{
			
			GameController.instance.ShowTip(Localization.Get("pwdTip"), WebTipMessage.tipType.type2);
			return;
		}
		
		// This ordinal string comparison runs only after both formats pass. A bad new password
		// with a mismatched confirmation therefore shows the format tip, not pwdNotSame.
		if (newPassward != newPasswardAgain)
		{
			Debug.Log("两次输入的密码不相同");
			GameController.instance.ShowTip(Localization.Get("pwdNotSame"), WebTipMessage.tipType.type2);
			
			
			return;
		}
		
		JSONObject jsonObj=new JSONObject ();
		// A fresh nonce and timestamp are made for each request, and the signature combines them
		// with the stored Token.
		string nonce=BackgroundFunction.CreateRandomString ();
		string timestamp=BackgroundFunction.CreateTimestamp ().ToString();
		
		string signature=BackgroundFunction.CreateSignature(PlayerPrefs.GetString("Token"),nonce,timestamp);
		// Each password goes through EncryptAES twice, and the confirmation is also sent on its
		// own as pwd2.
		string pwd=BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(oldPassward));
		string pwd1=BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(newPassward));
		string pwd2=BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(newPasswardAgain));
		jsonObj.Add("token",PlayerPrefs.GetString("Token"));
		jsonObj.Add("nonce",nonce);
		jsonObj.Add("timestamp",timestamp);
		jsonObj.Add("signature",signature);
		jsonObj.Add("pwd",pwd);
		jsonObj.Add ("pwd1",pwd1);
		jsonObj.Add ("pwd2",pwd2);
		WWWForm form=new WWWForm(); 
		// Each JSON entry is copied into the form through Str, so every field is posted as a
		// string.
		foreach (var pair in jsonObj)
		{ 
			form.AddField(pair.Key, pair.Value.Str);
		}
		
		StartCoroutine (PhoneSetPassward (form));
		
	}
	
	/// <summary>
	/// Waits for the POST to finish. A transport error is shown to the user as raw error text.
	/// Otherwise the reply's code decides between an error tip and the success tip.
	/// </summary>
	IEnumerator PhoneSetPassward(WWWForm form){
		WWW web=new WWW(GameKey.url_setPassward,form);
		yield return web;
		print (web.text);
		if(!string.IsNullOrEmpty(web.error)){
			Debug.Log("PhoneSetPassward web has error"+web.error);
			
			GameController.instance.ShowTip(web.error, WebTipMessage.tipType.type2);
			
			yield break;
		}
		
		try
		{
			// The response text passes through GameController.GetJson before it is parsed.
			JSONObject jd =JSONObject.Parse(GameController.instance.GetJson(web.text));
			print (jd["code"].ToString ());
			// A missing or non-numeric "code" throws here and ends up in the catch below, which
			// shows the web error tip.
			int error=int.Parse(jd["code"].ToString ());
			
			Debug.Log (error);
			string msg=jd["msg"].Str ;
			 
			// A nonzero code is used as a localization key, so code 3 shows the "code3" entry.
			if(error!=0){
				
				
				GameController.instance.ShowTip(Localization.Get("code" + error), WebTipMessage.tipType.type2);
				
				
				yield break;
			}else{
				//修改密码成功
				PlayerPrefs.SetInt("isPushed",1);
				print ("密码修改成功");
				
				GameController.instance.ShowTip(Localization.Get("updatePwdSucceed"), WebTipMessage.tipType.type2, new EventDelegate(LogOut));
				
				yield break;
				
			}
		}
		catch(Exception ex)
		{
			Debug.Log("error:"+ex.Message);
			GameController.instance.ShowTip(Localization.Get("webErrorTip"), WebTipMessage.tipType.type2);
		}		
	}
	
	/// <summary>
	/// The gc null check means only the first call does anything. That call logs out through the
	/// gameCenter's Login, makes a new copy showing its login panel, and destroys Setting(Clone)
	/// and this object.
	/// </summary>
	public void LogOut(){
		Debug.Log("注销");
		if (gc == null) {
			gameCenter.GetComponent<Login>().OnOKLogout();
			gc =
				Instantiate(gameCenter) as GameObject;
			gc.GetComponent<Login>().userInfoPanel.SetActive(false);
			gc.GetComponent<Login>().loginPanel.SetActive(true);
			DestroyImmediate(GameObject.Find("Setting(Clone)"));
			DestroyImmediate(gameObject);
		}
	}
	/// <summary>
	/// If Setting(Clone) exists, it gets a TweenAlpha with from 0 and to 1; no Begin is called on
	/// it here. This object then fades to alpha 0 over one second and is destroyed at that same
	/// one-second mark.
	/// </summary>
	public void Back(){
		if(GameObject.Find("Setting(Clone)")!=null){
			Debug.Log("Find Setting(Clone)");
			GameObject.Find("Setting(Clone)").AddComponent<TweenAlpha>();
			GameObject.Find("Setting(Clone)").GetComponent<TweenAlpha>().from=0;
			GameObject.Find("Setting(Clone)").GetComponent<TweenAlpha>().to=1;
		}else{
			Debug.Log(" Not Found Setting(Clone)");
		}
		TweenAlpha.Begin(gameObject, 1, 0);
		Destroy(gameObject, 1);
	}

}
