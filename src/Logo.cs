using UnityEngine;
using System.Collections;
using System;
public class Logo : MonoBehaviour {
    private float iphoneResolution;
    private float ipadResolution;
    private float screenResolution;
	public Font chineseFont;
	public Font EnglishFont;
    public GameObject fontPrafab;
    public GameObject thingerFontPrefab;
    public GameObject prefab_loading;
    string movie_4_3="4_3_1.mp4";
	string movie_16_9 = "16_9.mp4";
	string curlanguage = string.Empty;
	[Header("记得修改BundleID和版本号")]
	public MyLanguage language;

	[Header("服务器类型")]
	public ServerType server;
	AsyncOperation async;
		public enum MyLanguage
		{
			简体中文=0,
			英语=1,
			繁体中文=2,
			日语=3,
			Others=4,
			Null=5,
		}
		public enum ServerType
		{
			Test=0,
			Formal=1,
			Null =2,
		}
	void Awake()
	{
		
		if (language == MyLanguage.简体中文)
		{
			Localization.language = "Chinese";
			GameKey.app = "禅定花园";
			curlanguage = "CN";
		}
		else if (language == MyLanguage.英语)
		{
			Localization.language = "English";
			GameKey.app = "Zen Garden";
			curlanguage = "EN";
		}
		else if (language == MyLanguage.繁体中文)
		{
			Localization.language = "TC";
			GameKey.app = "禅定花园";
            GameKey.currentappversion = "3.6.8";
		}
		else if (language == MyLanguage.日语)
		{
			Localization.language = "Japanese";
			GameKey.app = "禅ガーデン";
			curlanguage = "JP";
		}
		Debug.Log("Localization.language == " + Localization.language+"    GameKey.currentappversion ==== "+GameKey.currentappversion);

		if (server == ServerType.Test) {
			GameKey.ip = "http://192.168.0.17:666";
		} else if (server == ServerType.Formal) {
			GameKey.ip= "https://api.zengarden.example";
		}
		GameKey.url_getUrl = GameKey.ip + "/api/v1/geturl";
	}
	void Start () {
		string platform = string.Empty;
		#if UNITY_ANDROID
		platform = "android";
		#elif UNITY_IPHONE
		platform = "ios";
		#endif
		Debug.Log("curlanguage + platform + GameKey.currentappversion ========= " + curlanguage + "-" + platform + "-" + GameKey.currentappversion);
		PlayerPrefs.SetInt ("user_welcome", 0);
        PlayerPrefs.SetInt("buyTip", 3);
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY",curlanguage+"-"+platform+"-"+GameKey.currentappversion);
		StartCoroutine(AndroidPlayMovie(PlayCGCallBack));
	}

	IEnumerator AndroidPlayMovie(Action callBack){		
		Screen.orientation = ScreenOrientation.Portrait;
		yield return new WaitForEndOfFrame();	
		yield return new WaitForEndOfFrame();		
		#if UNITY_ANDROID
		Handheld .PlayFullScreenMovie(movie_16_9,Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
		#elif UNITY_IPHONE
		Handheld .PlayFullScreenMovie(movie_4_3,Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		#endif
		if (callBack!=null) {
			yield return new WaitForEndOfFrame();	
			yield return new WaitForEndOfFrame();
			callBack();
		}

	}
	void PlayCGCallBack(){
		StartCoroutine(AsyncScene());
		Init();	
	}


	void Init(){
		Instantiate(prefab_loading);
		Messenger.Broadcast<int>("SetLoading", 8);

	}

	IEnumerator AsyncScene(){
		WWW web = new WWW(GameKey.url_getUrl);
		yield return web;
		GameKey.ip_active = web.error == null ? Boomlagoon.JSON.JSONObject.Parse(web.text)["url"].Str : GameKey.ip;
		GameKey.InitUrl();
		async = Application.LoadLevelAsync("Opening");
		async.allowSceneActivation=false;
		yield return new WaitForSeconds(1);
		async.allowSceneActivation=true;
	}
}
