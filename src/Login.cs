#define NEW_EVENTDELEGATE

using UnityEngine;
using Boomlagoon.JSON;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using Draretec;

public class Login : MonoBehaviour {

	[HideInInspector]
	private string tokens = string.Empty;
	[HideInInspector]
	private string openids = string.Empty;
	[HideInInspector]
	string uid;
	[HideInInspector]
	string uname;
	[HideInInspector]
	string upass;
	[HideInInspector]
	string bundle;
	[HideInInspector]
	string group_id;
	[HideInInspector]
	string nick_name;
	[HideInInspector]
	string avatar;
	[HideInInspector]
	string sex;
	[HideInInspector]
	private string emailCode = string.Empty;
	public UIInput inputName;
	public UIInput inputPass;
    public UIInput Input_emailCode;
	bool ShowPassward;

    public UnityEngine.GameObject gameObject_loginBt;

    public UIButton btLogin;
	public GameObject userInfoPanel;
	public GameObject registerPrefab;
	GameObject rgs;
	public GameObject findPassword;
	GameObject fpd;
	public GameObject tipPrafab;
	GameObject tip;
	public GameObject loginPanel;
	public GameObject prefab_presonalCenter;
	public GameObject prefab_setting;
	GameObject presonalCenter;
	GameObject setting;
	public GameObject loadingPanel;
	GameObject loading;
	public UILabel label_nickname;
	public long expires = 0;
	public Texture2D macrofig;
	public Texture2D macrofig2;
	public UILabel newsLabel;
	public GameObject bindingBack;
	public GameObject syncLabel;
	public UILabel userinfo;
	public UITexture userAvatar;
	public GameObject wechatLoginBt;
	private LoginType LoginMode;
	enum LoginType
	{
		weixin,
		elrorix,
	}

	private string unionid;
	private string headimgurl;
	private string wxSex;
	private string nickName;
    [HideInInspector]
    private bool isActivated = true;
	private Coroutine loginRoutine;

	void Awake()
	{
        bundle = GameKey.game_id;
        uid = PlayerPrefs.GetString("uid");
        upass = PlayerPrefs.GetString("upass");
        uname = PlayerPrefs.GetString("uname");
        group_id = PlayerPrefs.GetString("ugroup");
        nick_name = PlayerPrefs.GetString("unick");
        avatar = PlayerPrefs.GetString("figureurl");
        sex = PlayerPrefs.GetString("usex");
        Debug.Log(uname);
        if (GameController.instance.GetNet() == 0)
        {
            GameController.instance.ShowTip(Localization.Get("getNet"), WebTipMessage.tipType.type2);
            return;
        }
        Debug.Log(PlayerPrefs.GetString("Token"));
        if (!PlayerPrefs.HasKey("isAutoLogin"))
        {
            PlayerPrefs.SetString("isAutoLogin", "false");
        }
	}

	void Start () 
	{
        if (PlayerPrefs.GetString("isAutoLogin") == "true")
        {
            loginPanel.SetActive(false);
            userInfoPanel.SetActive(true);
            AutoLogin();
        }
	}

	//临时解决json转化问题
	public string GetJson(string js)
	{
		return js.Replace("\\",string.Empty).Replace("\"{","{").Replace("}\"","}").Replace("''{","{");
	}
	void AutoLogin()         
	{
		if (GameController.instance.GetNet() == 0)
		{
            GameController.instance.ShowTip(Localization.Get("getNet"),WebTipMessage.tipType.type2);
			return;
		}
		if (PlayerPrefs.GetString("uid") == string.Empty)
		{
			Debug.Log("AutoLogin GameKey.uid = "+PlayerPrefs.GetString("uid"));
			return;//没有登录过就不自动验证
		}
		StartCoroutine("VerifyToken");
	}

	IEnumerator VerifyToken()    //启动登陆验证是否已登录
	{
		if (loading == null)
		{
			loading = Instantiate(loadingPanel) as GameObject;
		}
        StartCoroutine( News() );
		StartCoroutine("NoResponse");
		Debug.Log(GameKey.url_verifytoke+"?token="+PlayerPrefs.GetString("Token"));
		WWW web = new WWW(GameKey.url_verifytoke+"?token="+PlayerPrefs.GetString("Token"));
		yield return web;

		Debug.Log("验证token web.text = " + web.text);
		if (web.error == null)
		{
			try {
				JSONObject jo = JSONObject.Parse(GetJson(web.text));
				int error = int.Parse(jo["code"].ToString());
				string msg = jo["msg"].Str;
				if (error == 0)
				{
					StopCoroutine("NoResponse");
					label_nickname.text = PlayerPrefs.GetString("unick");
					loginPanel.SetActive(false);
					userInfoPanel.SetActive(true);
					Debug.Log("验证Token成功");
					RefreshAvatar();//刷新头像

					//把本地数据上传到服务器
                    UserPush();
				}
				else
				{
					Debug.Log("验证token 失败 = "+web.text);
					StopCoroutine("NoResponse");
					GameController.instance.ShowTip(Localization.Get("ValidationFailure"),WebTipMessage.tipType.type2);
					loginPanel.SetActive(true);
					userInfoPanel.SetActive(false);
					if (loading != null)
					{
						DestroyImmediate(loading);
					}
				}
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				GameController.instance.ShowTip(Localization.Get("webErrorTip"),WebTipMessage.tipType.type2);
				StopCoroutine("NoResponse");
			}
			if (loading != null)
			{
				DestroyImmediate(loading);
			}
		}
		else
		{
			Debug.Log("验证Token web 错误 = "+ web.error);
			StopCoroutine("NoResponse");
			GameController.instance.ShowTip(web.error,WebTipMessage.tipType.type2);
			if (loading != null)
			{
				DestroyImmediate(loading);
			}
		}
		yield return null;
	}

	public void WechatLogin()    //微信登录
	{
		Debug.LogError("OpenWxSopport");
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("WeiXingLogin");
	}

	void WXSendAuthCallback(string code)
	{
		switch (code)
		{
		case "0":
			break;
		case "-4":
			if (loading != null)
			{
				DestroyImmediate(loading);
			}
			break;
		case "-2":
			if (loading != null)
			{
				DestroyImmediate(loading);
			}
			break;
		}
	}
	//登录   服务器获取token
	public void GetWxInfo(string info)         //微信登录验证
	{
		if (loading == null)
		{
			loading = Instantiate(loadingPanel) as GameObject;
		}
		Debug.LogError("GetWxInfo");
		string[] wxFields = info.Split(new char[] { ',' }, 4);
		unionid = wxFields[0];
		headimgurl = wxFields[1];
		wxSex = wxFields[2];
		nickName = wxFields[3];
		Debug.Log("接受的微信返回的用户信息unionid：" + unionid +"headimgurl:"+headimgurl+"wxSex:"+wxSex);
		string url = GameKey.url_weixinglogin;
		JSONObject _data = new JSONObject();
		_data.Add ("unionid", unionid);
		_data.Add ("avatar", headimgurl);
		_data.Add ("sex", wxSex);	
		_data.Add ("nickname", nickName);
		_data.Add ("app",GameKey.app);
		_data.Add ("currentappversion", GameKey.app + "+" + GameKey.currentappversion);
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, JSONValue> entry in _data)
		{
			form.AddField(entry.Key, entry.Value.Str);
			Debug.Log(entry.Key + "   " +entry.Value.Str);
		}
		
		loginRoutine = StartCoroutine(login(url, form, LoginType.weixin));

	}

	public void OnLogin()            //点击登录并验证信息是否输入成功
	{
		PlayerPrefs.SetInt("loginType", 0);
		if (GameController.instance.GetNet() == 0)  {
			GameController.instance.ShowTip(Localization.Get("getNet"),WebTipMessage.tipType.type2);
			return;
		}
		if (string.IsNullOrEmpty(inputName.value)) {
			GameController.instance.ShowTip(Localization.Get("accountEmpty"),WebTipMessage.tipType.type2);
			return;
		}
		if (string.IsNullOrEmpty(inputPass.value)) {
			GameController.instance.ShowTip(Localization.Get("passwordEmpty"),WebTipMessage.tipType.type2);
			return;
		}
        if (string.IsNullOrEmpty(Input_emailCode.value) && !isActivated)
        {
            GameController.instance.ShowTip(Localization.Get("mailCodeNull"), WebTipMessage.tipType.type2);
            return;
        }
		btLogin.enabled = false;
		btLogin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("webTipLogin");
		UserLogin(inputName.value, inputPass.value);
		
	}
	void UserLogin(string name, string upass)     //验证登录信息
	{
		if (loading == null)
		{
			loading = Instantiate(loadingPanel) as GameObject;
		}
		Debug.Log("User Account : " + name);
        string url = GameKey.url_login;
        JSONObject _data = new JSONObject();
        string n = BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(name));
        string p = BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(upass));
        if (!string.IsNullOrEmpty(Input_emailCode.value))
        {
            emailCode = BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(Input_emailCode.value));
        }
        else
        {
            emailCode = string.Empty;
        }
        _data.Add("username", n);
        _data.Add("userpwd", p);
        _data.Add("app", GameKey.app);
        _data.Add("currentappversion", GameKey.app + "+" + GameKey.currentappversion);
        _data.Add("address", string.Empty);
        _data.Add("mailboxCode", emailCode);

        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, JSONValue> entry in _data)
        {
            form.AddField(entry.Key, entry.Value.Str);
            Debug.Log(entry.Key + "   " + entry.Value.Str);
        }
        loginRoutine = StartCoroutine(login(url, form, LoginType.elrorix));
	}

	IEnumerator login(string url, WWWForm form, LoginType type)    //登录并匹配信息
	{
		if (loading == null)
		{
			loading = Instantiate(loadingPanel) as GameObject;
		}
		StartCoroutine("NoResponse");
		WWW web = new WWW(url, form);
		Debug.Log("loginUrl = " + url);
		yield return web;
		Debug.Log("web.text = " + web.text);
		if (web.error == null)
		{
			Debug.Log("loginType = Account");
			JSONObject jd = JSONObject.Parse( GameController.instance.GetJson(web.text));
			Debug.Log(GameController.instance.GetJson(web.text));
			int error = int.Parse(jd["code"].ToString());
			string msg = jd["msg"].Str;
			if (error != 0)
			{
				StopCoroutine("NoResponse");  
				if (loading != null)
				{
					DestroyImmediate(loading);
				}
				GameController.instance.ShowTip(Localization.Get("code"+error), WebTipMessage.tipType.type2);
                userInfoPanel.SetActive(false);
                loginPanel.SetActive(true);
				btLogin.enabled = true;
				btLogin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("loginBt");
				yield break;
			}
			if (error == 0)  // 验证成功
			{
                StopCoroutine("NoResponse");

                emailCode = string.Empty;

                #region 判定是否激活账号

                isActivated = false;
                if (type != LoginType.weixin)
                {
                    if (jd["mailbox_code"] == null)
                    {
                        isActivated = true;
                        Debug.Log("已激活账号");
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(jd["mailbox_code"].ToString()))
                        {
                            isActivated = true;
                            Debug.Log("已激活账号");
                        }
                        else
                        {
                            isActivated = false;
                            Debug.Log("未激活账号");
                        }
                    }
                }
                else
                {
                    isActivated = true; 
                }
                #endregion

                if (isActivated)
                {
                    #region 已激活账户
                    if (tip != null)
                    {
                        DestroyImmediate(tip);
                    }
                    PlayerPrefs.SetString("upass", string.Empty);// the password is not kept on the device: the token signs in again
                    Debug.Log(jd["token"].Str);
                    Debug.Log("BackgroundFunction.DecryptDES(jd[Token]ToString() = " + BackgroundFunction.DecryptDES(jd["token"].Str));
                    string user_info = BackgroundFunction.DecryptDES(BackgroundFunction.DecryptDES(jd["token"].Str));
                    Debug.Log("user_info = " + user_info);
                    string[] userFields = user_info.Split('|');
                    int userId = int.Parse(userFields[0]);
                    string s2 = userFields[1];
                    string s3 = userFields[2];

                    Debug.Log("uid = " + userId);
                    uid = userId.ToString();
                    Debug.Log("after login msg:" + msg);
                    GameKey.isLogin = true;
                    if (inputName.value.Length > 1)
                    {
                        uname = inputName.value;
                        upass = inputPass.value;
                    }
                    string token = jd["token"].Str;
                    string nick_name = jd["nick_name"].Str;
                    string avatar = jd["avatar"].Str;
                    //这里做了本地游戏文件改名 当uid为null时 使用该文件
                    string user_current = PlayerPrefs.GetString("user_cur");
                    Debug.Log("user_current = " + user_current);
                    if (user_current != "player1")
                    {
                        user_current = uid;// only the file played before any sign-in is renamed: an account keeps to its own file
                    }
                    if (TYXml.XmlExist(user_current))
                    {
                        Draretec.GameData.garden_set _data = TYXml.XmlToObject(user_current);
                        _data.user_id = int.Parse(uid);
                        _data.user_name = uname;
                        _data.login_date = System.DateTime.Now.Date;
                        TYXml.ObjectToXml(user_current, _data);
                    }
                    if (user_current != uid)
                    {
                        TYXml.XmlRename(user_current, uid);
                    }
                    //这里做了本地游戏文件改名 当uid为null时 使用该文件
                    UserRecord(uid, uname, string.Empty, group_id, nick_name, avatar, sex, uid);
                    PlayerPrefs.SetString("Token", token);
                    Debug.Log("login token = " + PlayerPrefs.GetString("Token"));
                    label_nickname.text = PlayerPrefs.GetString("unick");
                    btLogin.enabled = true;
                    btLogin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("loginBt");
                    StartCoroutine(GameController.instance.SetAvatar(PlayerPrefs.GetString("figureurl"), userAvatar));
                    label_nickname.text = PlayerPrefs.GetString("unick");
                    #endregion
                }
                else
                {
                    #region 账号未激活
                    Debug.Log("提示用户账号未激活，填写邮箱激活码");
#if NEW_EVENTDELEGATE
                    GameController.instance.ShowTip(Localization.Get("mailCodeTip"), WebTipMessage.tipType.type2,new EventDelegate(new EventDelegate.Callback(ShowEmailCode)));
#endif
                    if (loading != null)
                    {
                        DestroyImmediate(loading);
                    }
                    btLogin.enabled = true;
                    btLogin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("loginBt");
                    yield break;
                    #endregion
                }
			}
		}
		else
		{
			Debug.Log("web has error" + web.error);
			if (loading != null)
			{
				DestroyImmediate(loading);
			}
			GameController.instance.ShowTip(web.error,WebTipMessage.tipType.type2);
			loginPanel.SetActive(true);
			userInfoPanel.SetActive(false);
            StopCoroutine("login");
            StopCoroutine("NoResponse");  
			btLogin.enabled = true;
			btLogin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("loginBt");
			yield break;
		}

		//账号登录后 把 本地xml 更新到 服务区
		StartCoroutine("WaitTokenSaveServer");
	}
    void ShowEmailCode()
    {
        Input_emailCode.transform.localScale = Vector3.zero;
        Input_emailCode.gameObject.SetActive(true);
        TweenScale.Begin(Input_emailCode.gameObject, 1f, Vector3.one);
        TweenPosition.Begin(gameObject_loginBt, 0.6f, new Vector3(0, -30));
    }

	IEnumerator WaitTokenSaveServer()
	{
		int waitTime = 15;
		while (waitTime >= 0)
		{
			WWW web = new WWW(GameKey.url_verifytoke+"?token="+PlayerPrefs.GetString("Token"));
			yield return web;					
			Debug.Log("WaitTokenSaveServer web.text = " + web.text);
			if (web.error != null )
			{
				yield return new WaitForSeconds(1);
				waitTime--;
			}
			else
			{
				JSONObject jb = JSONObject.Parse(web.text);
				int code = int.Parse(jb["code"].ToString());
				string msg = jb["msg"].Str;
				if (code == 0)
				{
					if (PlayerPrefs.GetString("isAutoLogin") == "false")
                    {
                        if (tip == null)
                        {

                            tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
                            tip.GetComponent<TipManager>().Init("webTipPull", 0, "tipPush", "tipPull", gameObject, gameObject, "OnOKPull", "OnCancelPull", true);
                        }
					}
					else
					{
                        UserPush();
					}
					PlayerPrefs.SetString("isAutoLogin", "true");
					userInfoPanel.SetActive(true);
					loginPanel.SetActive(false);
					if (loading != null)
					{
						DestroyImmediate(loading);
					}
					yield break;
				}
				else
				{
					yield return new WaitForSeconds(1);
					waitTime--;
					if (waitTime == 0)
					{
						GameController.instance.ShowTip(Localization.Get("code-1"), WebTipMessage.tipType.type2);
						if (loading != null)
						{
							DestroyImmediate(loading);
						}
					}
				}
			}
		}
	}
	
	void RefreshAvatar()//刷新头像
	{
        StartCoroutine(GameController.instance.SetAvatar(PlayerPrefs.GetString("figureurl"), userAvatar));
        label_nickname.text = PlayerPrefs.GetString("unick");
	}
	void OnOKPull()
	{
		if (tip != null)
		{
			DestroyImmediate(tip);
		}
		UserPull();
	}
	void OnCancelPull()
	{
		if (tip != null)
		{
			DestroyImmediate(tip);
		}
        UserPush();
	}
	IEnumerator NoResponse()
	{
		int times = 0;
		while (!GameKey.isLogin)
		{
			yield return new WaitForSeconds(1);
			times ++;
			if (times > 20)
			{
				if (loading != null)
				{
					DestroyImmediate(loading);
				}
				GameController.instance.ShowTip(Localization.Get("NoResponse"), WebTipMessage.tipType.type2);
				loginPanel.SetActive(true);
				userInfoPanel.SetActive(false);
				StopCoroutine(loginRoutine);
				btLogin.enabled = true;
				btLogin.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("loginBt");
				StopCoroutine(loginRoutine);
				break;
			}

		}
	}
	
	//调用push
    void UserPush()
	{
        string url = GameKey.url_push;
        if (PlayerPrefs.GetString("uid") == string.Empty || !TYXml.XmlExist(uid))
		{
			return;//没有登录过就不需要提交
		}
        string pushData = TYXml.XmlToString(uid);
        string nonce = BackgroundFunction.CreateRandomString();
		string timestamp = BackgroundFunction.CreateTimestamp().ToString();
		string signature = BackgroundFunction.Sha1(PlayerPrefs.GetString("Token"),nonce,timestamp);
        Debug.Log("_________push url === " + url);
		JSONObject _data = new JSONObject();
		_data.Add("token", PlayerPrefs.GetString("Token"));
		_data.Add("nonce", nonce);
		_data.Add("timestamp", timestamp);
		_data.Add("signature", signature);
		_data.Add("push", pushData);
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, JSONValue> entry in _data)
		{
			form.AddField(entry.Key, entry.Value.Str);
		}
		StartCoroutine(push(url, form));
	}

	IEnumerator push(string url, WWWForm form)
	{
		WWW web = new WWW(url, form);
		yield return web;
        Debug.Log("push 上传数据 web text:  " + web.text);
        if (web.error == null)
		{
			try {
				JSONObject jd = JSONObject.Parse(web.text);
				int error = int.Parse(jd["code"].ToString());
				string msg = jd["msg"].Str;
				if (error > 0)
				{
					Debug.Log(msg);
					yield break;
				}
				if (error == 0) //  验证成功
				{
                    IsGetBadge();//判断是否可以获取徽章
                    PushBrainShow();//上传脑力光谱数据
                    yield break;
				}
				else
				{
					if (msg == "push")
					{
					}
					else
					{
						Debug.Log(msg);
					}
				}
			}
			catch (Exception e)
			{
				Debug.Log("error:" + "GameKey.loginType"+e.Message);
			}
		}
		else
		{
			Debug.Log("Push web has error : " + web.error);
		}
	}
	
	//使用pull   
	void UserPull()
	{
		Debug.Log("下载,更新");
        string url = GameKey.url_pull;
		string nonce = BackgroundFunction.CreateRandomString();
		string timestamp = BackgroundFunction.CreateTimestamp().ToString();
		string signature = BackgroundFunction.Sha1(PlayerPrefs.GetString("Token"),nonce,timestamp);
		JSONObject _data = new JSONObject();
		_data.Add("token", PlayerPrefs.GetString("Token"));
		_data.Add("nonce", nonce);
		_data.Add("timestamp", timestamp);
		_data.Add("signature", signature);
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, JSONValue> entry in _data)
		{
			form.AddField(entry.Key, entry.Value.Str);
		}
		StartCoroutine(pull(url, form));
	}

	IEnumerator pull(string url, WWWForm form)
	{
		WWW web = new WWW(url, form);
		yield return web;
		if (web.error == null)
		{
			try {
				JSONObject jd = JSONObject.Parse(web.text);
				int error = int.Parse(jd["code"].ToString());
				string msg = jd["msg"].Str;
				if (error > 0)
				{
					Debug.Log(" 下载,更新 error : " + msg);
					yield break;
				}
				if (error == 0 && msg == "pull" && jd["data"] != null) //  验证成功
				{
					TYXml.StringToXml(uid, jd["data"].Str);
					Debug.Log("下载   cheng gong"); 
				}
				else
				{
					Debug.Log(msg);
				}
			}
			catch (Exception e)
			{
				Debug.Log("error:" + e.Message);
				GameController.instance.ShowTip(Localization.Get("webErrorTip"),WebTipMessage.tipType.type2);
			}
		}
		else
		{
			Debug.Log("web has error === " + web.error);
		}
	}

    #region 徽章和脑力光谱模块

    /// <summary>
    /// 验证时判断是否获取某个条件下的徽章
    /// </summary>
    private void IsGetBadge()
    {
        Draretec.GameData.garden_set xmldata = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));
        /*
        "盆景收藏家"  -- 拥有盆景园中所有7种盆景；
        "坚毅禅修者"  -- 从禅修结束界面的点标 / 树标达到5个以上；
        "园林庄主"    -- 获得所有饰品；
        "意念园丁"    -- 拥有第二种盆景；
         */
        int plantCount = xmldata.plant_count;//盆景数量
        int dabiao = xmldata.dabiao;//禅修结束界面的点标 / 树标的数量
        bool treeTaiping = false;//太平树等级4
        bool treeZhuni = false;//株泥树等级4
        bool treeKangtai = false;//康泰树等级4
        bool treeAn = false;//安贞树等级4
        bool treeLuyi = false;//绿意树等级4
        bool treeQiaoke = false;//巧克树等级4
        bool treeXinrong = false;//欣荣树等级4


        if (plantCount > 1)
        {
            UploadBadge("意念园丁");
        }
        if (dabiao >= 5)
        {
            UploadBadge("坚毅禅修者");
        }
        if (plantCount >= PlayerHelp.plantsName.Length)
        {
            for (int i = 0; i < xmldata.plant_list.Length; i++)
            {
                if (xmldata.plant_list[i].plant_id == 0 && xmldata.plant_list[i].plant_level == 4)
                {
                    treeTaiping = true;
                    continue;
                }
                if (xmldata.plant_list[i].plant_id == 1 && xmldata.plant_list[i].plant_level == 4)
                {
                    treeZhuni = true;
                    continue;
                }
                if (xmldata.plant_list[i].plant_id == 2 && xmldata.plant_list[i].plant_level == 4)
                {
                    treeKangtai = true;
                    continue;
                }
                if (xmldata.plant_list[i].plant_id == 3 && xmldata.plant_list[i].plant_level == 4)
                {
                    treeAn = true;
                    continue;
                }
                if (xmldata.plant_list[i].plant_id == 4 && xmldata.plant_list[i].plant_level == 4)
                {
                    treeLuyi = true;
                    continue;
                }
                if (xmldata.plant_list[i].plant_id == 5 && xmldata.plant_list[i].plant_level == 4)
                {
                    treeQiaoke = true;
                    continue;
                }
                if (xmldata.plant_list[i].plant_id == 6 && xmldata.plant_list[i].plant_level == 4)
                {
                    treeXinrong = true;
                    continue;
                }
            }
            if (treeTaiping && treeZhuni && treeKangtai && treeAn && treeLuyi && treeQiaoke && treeXinrong)
            {
                UploadBadge("盆景收藏家");
            }
        }
        if (xmldata.plant_bgunlock.Length == 11)
        {
            UploadBadge("园林庄主");
        }
    }
    /// <summary>
    /// 上传徽章数据
    /// </summary>
    /// <param name="badgename"></param>
    private void UploadBadge(string badgename)
    {
        Debug.Log("上传徽章");
        WWWForm form = new WWWForm();
        string randomString = BackgroundFunction.CreateRandomString();
        string timestamp = BackgroundFunction.CreateTimestamp().ToString();
        string Signature = BackgroundFunction.Sha1(PlayerPrefs.GetString("Token"), randomString, timestamp);
        form.AddField("token", PlayerPrefs.GetString("Token"));
        form.AddField("nonce", randomString);
        form.AddField("timestamp", timestamp);
        form.AddField("signature", Signature);
        form.AddField("badgename", badgename);
        Debug.Log("token = " + PlayerPrefs.GetString("Token") + "     nonce = " + randomString + "     timestamp = " + timestamp + "     signature = " + Signature + "      badgename = " + badgename);
        StartCoroutine(UploadBadgeData(form));
    }
    private IEnumerator UploadBadgeData(WWWForm form)
    {
        yield return new WaitForSeconds(0.1f);
        WWW www = new WWW(GameKey.url_pushBadge, form);

        Debug.Log("url_pushBadge : " + GameKey.url_pushBadge);
        yield return www;

        Debug.Log("上传徽章 www.text = " + www.text);
        if (www.error == null)
        {
            try
            {
                JSONObject jd = JSONObject.Parse(GetJson(www.text));
                int error = int.Parse(jd["code"].ToString());
                string msg = jd["msg"].Str;
                if (error == 0)
                {
                    Debug.Log("上传徽章 succeed");
                    GameKey.isGetNewBadge = true;
                }
                else if (error == 40020)
                {
                    Debug.Log("已获得此徽章");
                    GameKey.isGetNewBadge = false;
                }
                else
                {
                    Debug.Log("上传徽章 error : " + msg);
                    GameController.instance.ShowTip(Localization.Get("code" + error), WebTipMessage.tipType.type2);
                }
            }
            catch (Exception e)
            {
                Debug.Log("error:" + e.Message);
            }
        }
        else
        {
            Debug.Log("web error : " + www.error);
        }
    }
    /// <summary>
    /// 上传脑力光谱数据
    /// </summary>
    public void PushBrainShow()
    {
        //七大模块的PlayerPrefs字段如果没有需要先做为0处理
        if (!PlayerPrefs.HasKey("focus"))
        {
            PlayerPrefs.SetString("focus", "0");
        }
        if (!PlayerPrefs.HasKey("consistency"))
        {
            PlayerPrefs.SetString("consistency", "0");
        }
        if (!PlayerPrefs.HasKey("strength"))
        {
            PlayerPrefs.SetString("strength", "0");
        }
        if (!PlayerPrefs.HasKey("calmness"))
        {
            PlayerPrefs.SetString("calmness", "0");
        }
        if (!PlayerPrefs.HasKey("control"))
        {
            PlayerPrefs.SetString("control", "0");
        }
        if (!PlayerPrefs.HasKey("handling"))
        {
            PlayerPrefs.SetString("handling", "0");
        }
        if (!PlayerPrefs.HasKey("meditation"))
        {
            PlayerPrefs.SetString("meditation", "0");
        }
        Debug.Log("上传脑力光谱数据", gameObject);
        WWWForm form = new WWWForm();
        string randomString = BackgroundFunction.CreateRandomString();
        string timestamp = BackgroundFunction.CreateTimestamp().ToString();
        string Signature = BackgroundFunction.Sha1(PlayerPrefs.GetString("Token"), randomString, timestamp);
        Debug.Log("token = " + PlayerPrefs.GetString("Token") + "      nonce = " + randomString + "       timestamp = " + timestamp + "      signature = " + Signature);

        //各个模块分值判断  超过98200的按照98200来上传   缓存以前锻炼所得时长
        float focus = float.Parse(PlayerPrefs.GetString("focus")) >= GameHelp.totalExp ? GameHelp.totalExp : float.Parse(PlayerPrefs.GetString("focus"));
        float consistency = float.Parse(PlayerPrefs.GetString("consistency")) >= GameHelp.totalExp ? GameHelp.totalExp : float.Parse(PlayerPrefs.GetString("consistency"));
        float strength = float.Parse(PlayerPrefs.GetString("strength")) >= GameHelp.totalExp ? GameHelp.totalExp : float.Parse(PlayerPrefs.GetString("strength"));
        float calmness = float.Parse(PlayerPrefs.GetString("calmness")) >= GameHelp.totalExp ? GameHelp.totalExp : float.Parse(PlayerPrefs.GetString("calmness"));
        float control = float.Parse(PlayerPrefs.GetString("control")) >= GameHelp.totalExp ? GameHelp.totalExp : float.Parse(PlayerPrefs.GetString("control"));
        float handling = float.Parse(PlayerPrefs.GetString("handling")) >= GameHelp.totalExp ? GameHelp.totalExp : float.Parse(PlayerPrefs.GetString("handling"));
        float meditation = float.Parse(PlayerPrefs.GetString("meditation")) >= GameHelp.totalExp ? GameHelp.totalExp : float.Parse(PlayerPrefs.GetString("meditation"));

        Debug.Log("focus = " + focus + "    consistency = " + consistency + "    strength = " + strength + "     calmness = " + calmness);
        Debug.Log("control = " + control + "      handling = " + handling + "     meditation = " + meditation);
        form.AddField("token", PlayerPrefs.GetString("Token"));
        form.AddField("nonce", randomString);
        form.AddField("timestamp", timestamp);
        form.AddField("signature", Signature);
        form.AddField("app", GameKey.app);
        //添加键值对   
        form.AddField("focus", focus.ToString());
        form.AddField("consistency", consistency.ToString());
        form.AddField("strength", strength.ToString());
        form.AddField("calmness", calmness.ToString());
        form.AddField("control", control.ToString());
        form.AddField("handling", handling.ToString());
        form.AddField("meditation", meditation.ToString());
        StartCoroutine(PushBS(GameKey.url_BS, form));
    }

    private IEnumerator PushBS(string url, WWWForm form)
    {
        yield return new WaitForSeconds(0.1f);
        WWW web = new WWW(url, form);
        yield return web;

        Debug.Log("上传脑力光谱数据 web text = " + web.text);
        if (web.error == null)
        {
            try
            {
                JSONObject jd = JSONObject.Parse(web.text);
                int error = int.Parse(jd["code"].ToString());
                string msg = jd["msg"].Str;
                if (error == 0)
                {
                    Debug.Log("上传脑力光谱数据 Success!");
                    PlayerPrefs.SetString("focus", "0");
                    PlayerPrefs.SetString("consistency", "0");
                    PlayerPrefs.SetString("strength", "0");
                    PlayerPrefs.SetString("calmness", "0");
                    PlayerPrefs.SetString("control", "0");
                    PlayerPrefs.SetString("handling", "0");
                    PlayerPrefs.SetString("meditation", "0");
                    yield break;
                }
                else
                {
                    Debug.Log("上传脑力光谱数据 error = " + msg);
                    yield break;
                }


            }
            catch (Exception e)
            {
                Debug.Log("error:" + e.Message);
            }
        }
        else
        {
            Debug.Log("web has error" + web.error);
        }
    }
    #endregion
	//以下 关于返回/取消/登录/注册/退出登录
	public void OnBack()
	{
		OnBackOK();
	}
	void OnBackOK()
	{
		if (!GameKey.openURL)
		{
			Messenger.Broadcast("ButtonsInit");
		}
		else
		{
			GameKey.openURL = false;
		}
		Destroy(gameObject);
	}
	//QQ进入游戏进度
	public void QQGameStart()
	{
		if (PlayerPrefs.GetInt("game_help_set") != 0)
		{
			PlayerPrefs.SetInt("IsPlayVoice", 0);
            PlayerPrefs.SetInt("IsBL", 0);
			GameManager.timeCount = 300;
			PlayerPrefs.SetInt("SongCount", 0);
			Messenger.Broadcast("StartTraining");
			Destroy(gameObject);
		}
		else
		{
			OnBackOK();
		}
	}
	//登录界面相关
	public void ClickRegister()
	{
		if (rgs == null)
		{
			rgs = Instantiate(registerPrefab) as GameObject;
		}
		Destroy(gameObject);
	}
	
	public void FindPassward()
	{
		if (fpd == null)
		{
			fpd = Instantiate(findPassword) as GameObject;
		}
		Destroy(gameObject);
	}
	
	public void ClickPassward()
	{
		if (ShowPassward)
		{
			inputPass.inputType = UIInput.InputType.AutoCorrect;
			ShowPassward = false;
		}
		else
		{
			inputPass.inputType = UIInput.InputType.Password;
			ShowPassward = true;
		}
	}
	void UserRecord(string id, string sname, string pass, string group, string nick , string avatar, string sex, string current)
	{
		PlayerPrefs.SetString("uid", id);
		PlayerPrefs.SetString("uname", sname);
		PlayerPrefs.SetString("upass", pass);
		PlayerPrefs.SetString("ugroup", group);
		PlayerPrefs.SetString("unick", nick);
		PlayerPrefs.SetString("figureurl", avatar);
		Debug.Log("save avatar url : " +  PlayerPrefs.GetString("figureurl"));
		PlayerPrefs.SetString("usex", sex);
		if (current != string.Empty) {
			PlayerPrefs.SetString("user_cur", current);
		}
	}
	//个人中心退出的登录注销
	public void OnOKLogout()
	{
		if (tip != null)
		{
			DestroyImmediate(tip);
		}
		Debug.Log("OnOKLogout");
		GameKey.isLogin = false;
		PlayerPrefs.SetString("isAutoLogin", "false");
		UserRecord(string.Empty, string.Empty, string.Empty,string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
		PlayerPrefs.SetString("Token", string.Empty);
		PlayerPrefs.SetString("title", "1");
		inputName.value = string.Empty;
		inputPass.value = string.Empty;
		uname = string.Empty;
		upass = string.Empty;
		loginPanel.SetActive(true);
		userInfoPanel.SetActive(false);
	}

	public IEnumerator News()     //显示公告
	{
		WWW www = new WWW(GameKey.url_news + "?app="+GameKey.app);
		Debug.Log("URL:   " + GameKey.url_news);
		yield return www;
		Debug.Log("News Web Text = " + www.text,gameObject);
		if (www.error == null)
		{
			try
			{
                JSONObject jd = JSONObject.Parse(www.text);
				int error = int.Parse(jd["code"].ToString());
				string msg = jd["msg"].Str;
				if (error != 0)
				{
					Debug.Log("News msg = "+msg);
					yield break;
				}

				if (Localization.language == "Chinese")
				{
					newsLabel.text = jd["contents"].Str;
				}
				else if (Localization.language == "English")
				{
					newsLabel.text = jd["en_contents"].Str;
				}
				else if(Localization.language == "fan")
				{
					newsLabel.text = jd["contents"].Str;
				}
				
				Debug.Log("newsLabel.text : " + newsLabel.text,gameObject);

				int newsLength = newsLabel.width + 350;
				newsLength = -newsLength;
				GameObject newsGame = newsLabel.gameObject.transform.parent.gameObject;
				float time = newsLabel.width / 40f;
				Vector3 vec = newsLabel.gameObject.transform.parent.transform.localPosition;
				TweenPosition tw = TweenPosition.Begin(newsGame, time, new Vector3(newsLength, vec.y));
				tw.style = UITweener.Style.Loop;
				yield break;
			}
			catch (Exception e)
			{
				Debug.Log ("News Exception:" + e.Message);
			}
		}
		else
		{
			Debug.Log("News web error : " + www.error,gameObject);
		}
	}
	//个人中心界面相关
	public void PersonalData()
	{
		if (presonalCenter == null)
		{
			presonalCenter = Instantiate(prefab_presonalCenter) as GameObject;
			Destroy(gameObject);
		}
	}

	public void Setting()
	{
		if (setting == null)
		{
			setting = Instantiate(prefab_setting) as GameObject;
			Destroy(gameObject);
		}
	}
	
	public void Cancellation ()//左上角取消按钮
	{
        GameController.instance.ShowTip(Localization.Get("webTipLogout"), WebTipMessage.tipType.type1,new EventDelegate(new EventDelegate.Callback(OnOKLogout)));
	}
	
	public void Back()//返回按钮
	{
		Messenger.Broadcast("ButtonsInit");
        DestroyImmediate(gameObject);
	}
}
