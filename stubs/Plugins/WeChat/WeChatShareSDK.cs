// Stand-in for the WeChat share SDK: writes the shared PNG to $GAME_DATA/share/share-<n>.png, prints its path and answers "0" (success).
using System;
using System.IO;
using UnityEngine;

public static class WeChatShareSDK
{
	public static void Share(byte[] png, Action<string> callback)
	{
		string dir = Path.Combine(Application.persistentDataPath, "share");
		Directory.CreateDirectory(dir);
		int n = 1;
		while (File.Exists(Path.Combine(dir, "share-" + n + ".png"))) n++;
		string file = Path.Combine(dir, "share-" + n + ".png");
		File.WriteAllBytes(file, png);
		Debug.Log("WeChat share: " + file);
		if (callback != null) callback("0");
	}
}
