/*
 * Maps a gameError value to a tip-key string. Two of the three values map to the same key, "12".
 */
using UnityEngine;

public class GameError {

	public enum gameError {
		非法请求或签名验证失败,
		非法用户,
		数据为空
	}
	private static string errorTipKey;

	public static string GetTip( gameError error) {
		switch( error ) {
		case gameError.非法请求或签名验证失败:
			errorTipKey = "12";
			break;
		case gameError.非法用户:
			errorTipKey = "22";
			break;
		case gameError.数据为空:
			errorTipKey = "12";
			break;
		}

		return errorTipKey;
	}

}
