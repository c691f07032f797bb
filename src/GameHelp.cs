/*
 * Static helpers and shared settings: array shuffling, regex checks for phone, email and password,
 * a network-type code, and two decoders that turn four-hex-digit escapes into characters.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class GameHelp {
	public static string language = "ying";

	public const int totalExp = 98200;

	public static string playMode = "single";
	public const string firstOpen = "firstOpen";

	public static string curCity;
	public static bool isOpenBrainShow = false;
	/// <summary>
	/// Picks from the unpicked front of arr and moves its last unpicked element into the gap, so
	/// arr itself is overwritten; e.g. [A,B,C] with picks 1,0,0 gives [B,A,C] and leaves arr as
	/// [C,C,C].
	/// </summary>
	public static Array MixArray(Array arr, Type type) {
		Array mixed = Array.CreateInstance(type,arr.Length); 
		System.Random random = new System.Random(); 

		for (int i = 0; i < mixed.Length; i++)
		{ 
			int pick = random.Next(0, arr.Length - i); 
			mixed.SetValue(arr.GetValue(pick), i); 
			arr.SetValue(arr.GetValue(arr.Length - 1 - i), pick);
		}
		return mixed; 
	}

	public static bool IsHandset(string str_handset) {
		// Accepts an optional 0, 86 or 17951 prefix before an 11-digit number, or 170 plus eight
		// digits; "8613812345678" passes.
		return System.Text.RegularExpressions.Regex.IsMatch(str_handset, @"^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$|^170[0-9]{8}$");
	}
	//验证Email
	public static bool IsEmail(string str_Email) {
		return System.Text.RegularExpressions.Regex.IsMatch(str_Email, @"^([\w-\.]+)@([\w-\.]+)(\.[a-zA-Z0-9]+)$");
	}
	//验证密码 (字母开头，允许6-18字节，允许字母数字下划线)
	public static bool IsPwdCorrect(string pwd) {
		// In .NET, \w also matches non-ASCII letters, so only the first character is held to ASCII
		// letters; "a12345" passes, "12345a" fails.
		return System.Text.RegularExpressions.Regex.IsMatch(pwd, @"^[a-zA-Z]\w{5,17}$");
	}

	/// <summary>
	/// 检测网络情况0为无网络，1为流量，2为WIFI
	/// </summary>
	/// <returns></returns>
	public static int GetNet() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return 0;
		} else {
			if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
				return 1;
			else
				return 2;
		}
	}

	public static string UnicodeToUTF8(string str)
	{
		Regex reg = new Regex(@"(?i)\\U([0-9a-f]{4})");
		return reg.Replace(str, delegate(Match m)  { return ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString(); });
	}

	public static string UnicodeToUTF8_mindSports(string str)
	{
		Regex reg = new Regex(@"(?i)U([0-9a-f]{4})");
		return reg.Replace(str, delegate(Match m)
			{
				return ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString();
			});
	}


}
