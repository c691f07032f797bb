// The game's persistent controller (one copy, from the "Opening" scene on): pop-up tips from the
// WebTip prefab, input checks, JSON unwrapping, avatars, the no-answer watcher and the WeChat share
// of a screenshot.
using System.Collections;
using UnityEngine;

public class GameController : MonoBehaviour
{
	public static GameController instance;

	/// <summary>Loading overlay the screens instantiate while they wait for the server.</summary>
	public GameObject prefab_webLoading;

	/// <summary>Seconds the no-answer watcher waits.</summary>
	public float noResponseSeconds = 20f;

	public const string webTipPath = "GameCenter/Resources/Prefabs/WebTip";

	public enum ChooseCallback
	{
		callback,
		nocallback
	}

	EventDelegate noResponseCallback;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	#region Tips
	public void ShowTip(string msg, WebTipMessage.tipType type)
	{
		ShowTip(msg, type, null, null);
	}

	public void ShowTip(string msg, WebTipMessage.tipType type, EventDelegate sure)
	{
		ShowTip(msg, type, sure, null);
	}

	/// <summary>
	/// Shows msg (already localized by the callers) in a new WebTip. sure runs on the sure buttons,
	/// cancel on the cancel button, after the tip's own SureBt/Cancel.
	/// </summary>
	public void ShowTip(string msg, WebTipMessage.tipType type, EventDelegate sure, EventDelegate cancel)
	{
		GameObject prefab = Resources.Load(webTipPath) as GameObject;
		if (prefab == null)
		{
			Debug.LogWarning("WebTip prefab missing: " + msg);
			return;
		}
		GameObject go = Instantiate(prefab) as GameObject;
		WebTipMessage tip = go.GetComponent<WebTipMessage>();
		tip.TipInfo(msg, type);
		AddClick(tip.tipButton_sure, new EventDelegate(tip.SureBt), sure);
		AddClick(tip.tipButton_sure1, new EventDelegate(tip.SureBt), sure);
		AddClick(tip.tipButton_cancel, new EventDelegate(tip.Cancel), cancel);
	}

	/// <summary>The tip's own handler is added only when the prefab button carries none.</summary>
	static void AddClick(UIButton button, EventDelegate own, EventDelegate extra)
	{
		if (button == null) return;
		if (button.onClick.Count == 0 && button.GetComponent<UIButtonMessage>() == null)
		{
			button.onClick.Add(own);
		}
		if (extra != null)
		{
			button.onClick.Add(extra);
		}
	}
	#endregion

	#region Checks
	/// <summary>0 no network, 1 mobile data, 2 WiFi.</summary>
	public int GetNet()
	{
		return GameHelp.GetNet();
	}

	public bool IsEmail(string email)
	{
		return GameHelp.IsEmail(email);
	}

	public bool IsPhoneNumber(string phone)
	{
		return GameHelp.IsHandset(phone);
	}

	public bool IsPwdCorrect(string pwd)
	{
		return GameHelp.IsPwdCorrect(pwd);
	}

	/// <summary>Unwraps JSON the server sent as an escaped string, as Login.GetJson does.</summary>
	public string GetJson(string js)
	{
		return js.Replace("\\", string.Empty).Replace("\"{", "{").Replace("}\"", "}").Replace("''{", "{");
	}
	#endregion

	/// <summary>Loads the image at url into target; an empty address or a failed load leaves it.</summary>
	public IEnumerator SetAvatar(string url, UITexture target)
	{
		if (string.IsNullOrEmpty(url)) yield break;
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("avatar " + url + ": " + www.error);
			yield break;
		}
		Texture2D tex = www.texture;
		if (tex != null && target != null)
		{
			target.mainTexture = tex;
		}
	}

	#region No answer
	/// <summary>
	/// Arms the watcher (again): if StopNoResponse is not called in time, the loading overlay goes,
	/// the "NoResponse" tip shows and onNoResponse runs.
	/// </summary>
	public void StartNoResponse(EventDelegate onNoResponse)
	{
		StopCoroutine("NoResponse");
		noResponseCallback = onNoResponse;
		StartCoroutine("NoResponse");
	}

	public void StopNoResponse()
	{
		StopCoroutine("NoResponse");
		noResponseCallback = null;
	}

	IEnumerator NoResponse()
	{
		yield return new WaitForSeconds(noResponseSeconds);
		if (prefab_webLoading != null)
		{
			string overlay = prefab_webLoading.name + "(Clone)";
			for (int i = 0; i < 16; i++)
			{
				GameObject go = GameObject.Find(overlay);
				if (go == null) break;
				DestroyImmediate(go);
			}
		}
		ShowTip(Localization.Get("NoResponse"), WebTipMessage.tipType.type2);
		EventDelegate callback = noResponseCallback;
		noResponseCallback = null;
		if (callback != null)
		{
			callback.Execute();
		}
	}
	#endregion

	/// <summary>
	/// Takes the screen at the end of the frame as a PNG and shares it through WeChat; with
	/// ChooseCallback.callback the share's result code goes to WeChatShare.ShareCallBack.
	/// </summary>
	public IEnumerator Sceenshot(ChooseCallback choose)
	{
		yield return new WaitForEndOfFrame();
		Texture2D shot = new Texture2D(Screen.width, Screen.height);
		shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		shot.Apply();
		byte[] png = shot.EncodeToPNG();
		WeChatShareSDK.Share(png, delegate (string code)
		{
			if (choose != ChooseCallback.callback) return;
			WeChatShare share = FindObjectOfType<WeChatShare>();
			if (share == null) return;
			share.gameObject.SendMessage("ShareCallBack", code);
		});
	}
}
