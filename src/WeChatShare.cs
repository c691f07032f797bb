/*
 * Runs the screenshot share panel: OnScreenShot hides the share and set buttons, shows the panel,
 * lowers the ThinkGear camera's depth and starts GameController's screenshot coroutine, and
 * OnBtCancel undoes those view changes when ShareCallBack or ShowShareResult ends the share.
 */
using UnityEngine;

public class WeChatShare : MonoBehaviour {

	public Texture2D textureToShare;
	public Texture2D textureThumb;
	public Texture2D textureNews;
	public UITexture uitexture;

	public GameObject panelShare;
	public GameObject btShare;
	public GameObject btCancel;
	public GameObject btSet;
	public GameObject myParent;
	private Camera thinkgear;

	public UISprite sprite_erweima;
	
	//------------------外部调用Unity函数--------------------
	void Start()
	{
		thinkgear=GameObject.Find("ThinkGear/ThinkGearCamera").GetComponent<Camera>();
	}
	
	public void OnScreenShot()
	{
		if(myParent != null){
			// Optional parent; when set, its DeadTipCancel handler runs before the panel opens.
			myParent.SendMessage("DeadTipCancel");
		}
		thinkgear=GameObject.Find("ThinkGear/ThinkGearCamera").GetComponent<Camera>();
		btShare.SetActive(false);
		btSet.SetActive(false);
		panelShare.SetActive(true);
		// Depth -1 makes this camera render before higher-depth cameras, so they draw over it;
		// OnBtCancel restores 10.
		thinkgear.depth = -1;

		sprite_erweima.spriteName = "garden_Android";

		StartCoroutine(GameController.instance.Sceenshot(GameController.ChooseCallback.callback));
	}
	
	void ShareCallBack(string code)
	{
		
		OnBtCancel();
		// The panel closes for every code; only 0 broadcasts ShareSuccess, while -4 and -1 just
		// log.
		if(code == "0")
		{
			Messenger.Broadcast("ShareSuccess");
			Debug.Log("-------------Whcate Share 用户同意");
		}
		else if(code == "-4")
		{
			Debug.Log("-----------------Whcate Share 用户拒绝授权");
		}
		else if (code == "-1")
		{
			Debug.Log("------------Whcate Share 用户取消");
		}
		
	}
	
	void ShowSharePanel()
	{
		uitexture.mainTexture = textureToShare;
		panelShare.SetActive(true);
	}
	
	void OnBtCancel()
	{
		btShare.SetActive(true);
		btSet.SetActive(true);
		thinkgear.depth = 10;
		
		panelShare.SetActive(false);
	}
	
	void ShowShareResult()
	{
		OnBtCancel();
	}
}
