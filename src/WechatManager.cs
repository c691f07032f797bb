/*
 * Declares an empty Wechat class and a WechatManager component with a static instance field and
 * two private strings.
 */
using UnityEngine;

public class Wechat{

	public Wechat () {
		
	}

}
public class WechatManager:MonoBehaviour
{
	public static WechatManager WechatInit;

	private string wx_appid = "YOUR_WECHAT_APP_ID";//微信appid
	private string wx_secret = "YOUR_WECHAT_APP_SECRET";//微信secret
}
