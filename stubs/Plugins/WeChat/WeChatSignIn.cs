// Stand-in for the WeChat sign-in native bridge ("WeiXingLogin" on the Android activity): answers "GetWxInfo" with the user in env WECHAT_USER.
using UnityEngine;

public static class WeChatSignIn
{
	public const string DefaultUser = "wx-test-user,,1,WeChatUser";

	[RuntimeInitializeOnLoadMethod]
	static void RegisterBridge()
	{
		AndroidJavaObject.Register("WeiXingLogin", args => SignIn());
	}

	// Sends "unionid,headimgurl,sex,nickname" to the object holding Login; nothing when there is none.
	public static void SignIn()
	{
		string user = System.Environment.GetEnvironmentVariable("WECHAT_USER");
		if (string.IsNullOrEmpty(user)) user = DefaultUser;
		Login login = Object.FindObjectOfType<Login>();
		if (login != null) login.gameObject.SendMessage("GetWxInfo", user);
	}
}
