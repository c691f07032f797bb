/*
 * Runs a data-center screen with three tabs: two switch panels and the third only shows a tip. On
 * Start it caches each item's Sprite and Label children and its parent, fetches seven scores with
 * a signed GET, and two seconds after a good reply animates seven radial sprites to them. The
 * brain-show tab polls a centering grid every frame and fills whichever item is centered, looked
 * up by its parent's index. All these paths share the scores array server, which holds zeros until
 * a reply arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// 数据中心（脑谱模块）.
/// </summary>
public class BrainShow : MonoBehaviour 
{
	public Texture2D blueBtBg;
	public Texture2D whiteBtBg;

	public UITexture dataCenterTexture;
	public UITexture brainShowTexture;
	public UITexture AppDataTexture;

	public UILabel dataCenterLabel;
	public UILabel brainShowLabel;
	public UILabel AppDataLabel;
	public UILabel titleLabel;
	
	public GameObject dataCenterPanel;
	public GameObject brainShowPanel;
	public GameObject AppDataPanel;
	public GameObject personalCenter;
	private GameObject center;


	//脑谱模块
	public GameObject[] brainShowItem;
	/// <summary>
	/// bsItem, bsDataLabel and bsItemParent run parallel to brainShowItem: index i of each refers
	/// to the same item, which is drawn with server[i].
	/// </summary>
	private UISprite[] bsItem;
	private UILabel[] bsDataLabel;
	private List<GameObject> bsItemParent;

	public GameObject brainShowTip_EN;
	public GameObject brainShowTip_CN;

	public GameObject myGrid;
	private GameObject currentBSItem;

	//提示
	public GameObject tipPrefab;
	private GameObject tip;

	//data
	private float meditation ;
	private float handling ;
	private float control ;
	private float calmness ;
	private float strength ;
	private float consistency ;
	private float focus;

	public UISprite jingsiruding;
	public UISprite paichujinzhang;
	public UISprite chongdongkongzhi;
	public UISprite kangganraoli;
	public UISprite danaoqiangzhuang;
	public UISprite zhuanzhuwending;
	public UISprite shunjianjizhang;
	/// <summary>
	/// Order is meditation, handling, control, calmness, strength, consistency, focus;
	/// BrainShowData and the brain-show items index it in that order.
	/// </summary>
	private float[] server;



	void Awake()
	{
		// Only the exact language name "English" shows the English tip; every other language shows
		// the Chinese one.
		if(Localization.language == "English")
		{
			brainShowTip_CN.SetActive(false);
			brainShowTip_EN.SetActive(true);
		}
		else
		{
			brainShowTip_CN.SetActive(true);
			brainShowTip_EN.SetActive(false);
		}
	}
	void Start()
	{

		bsItem = new UISprite[brainShowItem.Length];
		bsDataLabel = new UILabel[brainShowItem.Length];
		bsItemParent = new List<GameObject>();

		for(int i = 0;i<brainShowItem.Length;i++)
		{
			bsItem[i] = brainShowItem[i].transform.FindChild("Sprite").GetComponent<UISprite>();
			bsDataLabel[i] = brainShowItem[i].transform.FindChild("Label").GetComponent<UILabel>();
			// The parent is stored because UICenterOnChild reports the centered parent object,
			// which BrainShowItemData matches against this list.
			bsItemParent.Add(brainShowItem[i].transform.parent.gameObject);
			print(bsItem[i].name+"      "+brainShowItem[i].name+"       "+bsItemParent[i].name);
		}
		GetBrainShow ();
		DataCenterBt ();

		// Built after GetBrainShow starts because GetBS yields at the download before touching
		// server, so until a reply arrives every entry is 0.
		server = new float[]{	meditation,
			handling,
			control,
			calmness,
			strength,
			consistency,
			focus};
	}
	/// <summary>
	/// 脑谱模块button
	/// </summary>
	public void DataCenterBt()
	{
		dataCenterTexture.color = Color.white;
		// The selected tab turns white with a grey label, while the other two take the same tint
		// with white labels; BrainShowBt swaps the roles.
		brainShowTexture.color = new Color(121f/255,185f/255,0/255,1);
		AppDataTexture.color = new Color(121f/255,185f/255,0/255,1);
		dataCenterLabel.color = new Color(50f/255,50f/255,50f/255,150f/255);
		
		AppDataLabel.color = Color.white;
		brainShowLabel.color = Color.white;
		
		dataCenterPanel.SetActive (true);
		brainShowPanel.SetActive (false);
		AppDataPanel.SetActive (false);
		titleLabel.gameObject.SetActive (true);
		titleLabel.text = Localization.Get("brainwaveSpetrum");
	}
	public void BrainShowBt()
	{
		dataCenterTexture.color = new Color(121f/255,185f/255,0/255,1);
		brainShowTexture.color = Color.white;
		AppDataTexture.color = new Color(121f/255,185f/255,0/255,1);
		brainShowLabel.color = new Color(50f/255,50f/255,50f/255,150f/255);
		
		AppDataLabel.color = Color.white;
		dataCenterLabel.color = Color.white;
		
		dataCenterPanel.SetActive (false);
		brainShowPanel.SetActive (true);
		AppDataPanel.SetActive (false);
		titleLabel.gameObject.SetActive (false);

		// Stopped and started by name, because StopCoroutine with a string only stops coroutines
		// started the same way, so only one polling loop runs however often the tab is pressed.
		StopCoroutine ("BrainShowItemData");
		StartCoroutine ("BrainShowItemData");
	}
	public void APPDataBt()
	{
		// Unity's == reports a destroyed object as null, so a new tip is created only once the
		// previous one is gone.
		if(tip == null)
		{
			tip = Instantiate(tipPrefab) as GameObject;
			tip.GetComponent<WebTipMessage> ().TipInfo(  Localization.Get("syncTip3"),WebTipMessage.tipType.type2);
		}
	
	}

	/// <summary>
	/// 获取数据
	/// </summary>
	public void GetBrainShow()
	{
		StartCoroutine (GetBS ());
	}
	IEnumerator GetBS ()
	{
		string randomStr = BackgroundFunction.CreateRandomString();
		string timestamp = BackgroundFunction.CreateTimestamp().ToString();
		string signature = BackgroundFunction.CreateSignature(PlayerPrefs.GetString("Token"), randomStr, timestamp);
		print("url = "+GameKey.url_BrainShow+"nonce="+randomStr+"&timestamp="+timestamp);
		// The query is appended directly to GameKey.url_BrainShow, so that value has to end where
		// a parameter can begin; the printed URL above leaves out token and signature.
		WWW web = new WWW (GameKey.url_BrainShow+"token="+PlayerPrefs.GetString("Token")+"&nonce="+randomStr+"&timestamp="+timestamp+"&signature="+signature);
		yield return web;
		print (web.text);
		if (web.error == null) 
		{
			try
			{
				JSONObject jd = JSONObject.Parse (GetJson(web.text));
				print ("GetJson(web.text) : "+GetJson(web.text));
				// A non-zero code leaves server unchanged and shows nothing; any missing field or
				// failed parse also leaves server unchanged, since the exception skips the
				// assignment.
				var errorIndex = int.Parse (jd ["code"].ToString ());
				var msg = jd ["msg"].ToString ();
				print (msg);
				if (errorIndex == 0) 
				{
					focus = float.Parse(jd["focus"].ToString());
					consistency = float.Parse(jd["consistency"].ToString());
					strength = float.Parse(jd["strength"].ToString() );
					calmness = float.Parse(jd["calmness"].ToString() );
					control = float.Parse(jd["control"].ToString() );
					handling = float.Parse(jd["handling"].ToString() );
					meditation = float.Parse(jd["meditation"].ToString() );

					server = new float[]{	meditation,
						handling,
						control,
						calmness,
						strength,
						consistency,
						focus};

					// The animation starts two seconds after the reply rather than immediately.
					Invoke("DataShow",2);
				}
			}
			catch(System.Exception ex)
			{
				
				Debug.Log ("error : "+ex.Message );
			}
		}
		else 
		{
			Debug.Log ("web has error : "+web.error);
		}
	}

	void DataShow()
	{
		StartCoroutine ("BrainShowData");
	}
	IEnumerator BrainShowData ()
	{
		// Sprite i is filled with server[i], so this list must follow server's order: jingsiruding
		// gets meditation, shunjianjizhang gets focus.
		UISprite[] brainSprite = {jingsiruding, 
			paichujinzhang, 
			chongdongkongzhi, 
			kangganraoli, 
			danaoqiangzhuang, 
			zhuanzhuwending, 
			shunjianjizhang};

		for(int i = 0;i<server.Length;i++)
		{
			StartCoroutine ( Round (brainSprite[i] ,server[i] ) );
		}
		yield return null;
	}
	
	IEnumerator Round( UISprite bs, float data)
	{
		// Adds 0.01 per frame and stops at the score as a fraction: for 37 the fill passes 0.37 on
		// the 37th or 38th frame, depending on float rounding, and is then set to exactly 0.37. A
		// score of 0 is set to 0 on the first frame, and scores of 100 or more end when fill
		// reaches 1.
		float fill = 0;
		while(fill < 1)
		{
			fill += 0.01f;
			
			bs.fillAmount = fill;
			if(fill >data/100)
			{
				bs.fillAmount = data/100;
				break;
			}
			yield return null;
		}
	}

	IEnumerator BrainShowItemData()
	{
		currentBSItem = myGrid.GetComponent<UICenterOnChild>().centeredObject ;

		print (currentBSItem.name + "    )))))))))))))))");

		// The item centered when the tab opens is drawn at once, since the loop below only reacts
		// to changes.
		StartCoroutine ( Round (bsItem[bsItemParent.IndexOf(currentBSItem)] ,server[bsItemParent.IndexOf(currentBSItem)] ) );
		bsDataLabel[bsItemParent.IndexOf(currentBSItem)].text = server[bsItemParent.IndexOf(currentBSItem)]+"%";
		
		while (true) 
		{
			// A Round starts only when the centered item changes, so the fill replays each time an
			// item is scrolled to the center.
			if(myGrid.GetComponent<UICenterOnChild>().centeredObject != currentBSItem)
			{

				currentBSItem = myGrid.GetComponent<UICenterOnChild>().centeredObject ;
				var index = bsItemParent.IndexOf(currentBSItem);
				
				StartCoroutine ( Round (bsItem[index] ,server[index] ) );
				bsDataLabel[index].text = server[index]+"%";
			}
			yield return new WaitForEndOfFrame();
		}


	}

	public string GetJson (string js)
	{
		// Strips every backslash and the quotes around embedded objects: {"data":"{\"a\":1}"}
		// becomes {"data":"{"a":1}"} and then {"data":{"a":1}}.
		return js.Replace ("\\", string.Empty).Replace ("\"{", "{").Replace ("}\"", "}").Replace ("''{", "{");
	}
	

	public void Back ()
	{
		// A personal center is created unless one is already held, and then this screen is
		// destroyed at once without a fade.
		if(center == null)
		{
			center = Instantiate(personalCenter)as GameObject;
		}
		DestroyImmediate(this.gameObject);
	}

	public void ClickApp()
	{
		Application.OpenURL("https://apps.example/us/developer/sample-studio/id000000000");
	}
}
