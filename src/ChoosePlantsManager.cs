/*
 * Drives a screen for choosing one of seven plants and one of six backgrounds, paying with the
 * amount at index 3 of xmlManager.GetFM(), naming the plant and saving it through xmlManager.
 * Awake picks day or night from the local hour and calls Init, which shows background 0 and plant
 * 0; the arrow handlers change the indices, and SetPlantsShow and SetBackGroundShow destroy and
 * rebuild the shown objects. Prompts built from Prefabs/Tip are told to call ClickBuyBGOK,
 * ClickBuyFOK or ClickTipCancel by name on this object. While a prompt is open the four colliders
 * are switched off, and UnhideClick turns them back on. PlayerPrefs "IsBuy" selects between a
 * planting mode and an unlock mode.
 */
using UnityEngine;
using System;

public class ChoosePlantsManager : MonoBehaviour
{

	public int plantsCount;///植物的编号
	public int backGroundCount;//背景的编号
	public GameObject backGround;//背景融蒿
	public GameObject plant;//装载植物
	public GameObject takeTheName;//获取名字
	public GameObject buyTip;//是否购买植物提示
	public GameObject unlockTip;//解锁背景提示
	public GameObject backGroundTip;//切换背景提示
	public XMLManager xmlManager;//存储数据
	public UILabel FlowerName;//植物名字
	public GameObject menu;//菜单
	public UILabel buyTipLable;//购买提示
	public Material[] plantsMaterial;//植物的材料
	public int flowerOrBackGround;
	/// <summary>
	/// Filled lazily by SetPlantsShow, which loads each plant prefab the first time its index is
	/// shown and reuses it after that.
	/// </summary>
	private GameObject[] Plants=new GameObject[PlayerHelp.plantsName.Length];//植物
	/// <summary>
	/// Indices 0 to 5 hold day backgrounds and 6 to 11 hold their night versions, so background i
	/// at night is backGrounds[i + 6].
	/// </summary>
	private GameObject[] backGrounds = new GameObject[12];//背景
	public Transform BG;
	public BoxCollider groundC1;//平地触发
	public BoxCollider plantsC1;//花触发
	public BoxCollider groundC2;//平地触发
	public BoxCollider plantsC2;//花触发
	public GameObject cultivationButton;//种植按钮
	public GameObject buyBGButton;//解锁背景按钮
	public GameObject buyFButton;//解说植物按钮
	public GameObject backUnlock1;//未解锁背景
	public GameObject backUnlock2;
	public GameObject plantsUnlock;//未解锁植物
	public GameObject tip;
	public GameObject tip1;
	public GameObject tip2;
	public GameObject tip3;
	public UILabel mindCrystallizationCount;//精块
	public UILabel medSeedCount;//药种
	public GameObject backGroundNight;//黑夜味照
	public UILabel plantsTip1;
	public UILabel plantsTip2;
	public bool isNight;
	public UILabel[] plantsProperty;///植物需要的精块和药种的数量
	public GameObject free;//免费的水滴
	public BoxCollider backBt;//返回箭头
	/// <summary>
	/// 初始化
	/// </summary>
	void Awake ()
	{
		// An unset key reads as 0, so the help prefab appears until something else sets
		// "game_help_plant", and the back arrow stays hidden while it shows.
		if (PlayerPrefs.GetInt ("game_help_plant") == 0) {
			PlayerPrefs.SetString ("game_help_which", "GamePlant");
			Instantiate (Resources.Load ("Prefabs/GameHelp"));
			backBt.gameObject.SetActive (false);
		}
		plantsCount = 0;
		xmlManager = GameObject.Find ("ThinkGear").GetComponent<XMLManager> ();
		//现在时间的小时
		int hour = DateTime.Now.Hour;
		// Hours 7 to 18 count as day. For example, 19:30 gives hour 19, so NowTime is set to 1 and
		// the night assets are used.
		if (hour >= 7 && hour < 19) {
			PlayerPrefs.SetInt ("NowTime", 0);
			isNight = false;
		} else {
			PlayerPrefs.SetInt ("NowTime", 1);
			isNight = true;
		}
		Init ();
	}


	private void Init ()
	{
		// In planting mode only the cultivate button shows. In unlock mode all three start hidden,
		// and SetBackGroundShow may show the background buy button later.
		if (PlayerPrefs.GetInt ("IsBuy") == 0) {
			cultivationButton.SetActive (true);
			buyBGButton.SetActive (false);
			buyFButton.SetActive (false);
		} else {
			buyBGButton.SetActive (false);
			buyFButton.SetActive (false);
			cultivationButton.SetActive (false);
		}
		// Index 3 of GetFM() is the amount that plant and background costs are checked against.
		// Index 1 fills the medicine-seed label.
		mindCrystallizationCount.text = xmlManager.GetFM () [3].ToString ();
		medSeedCount.text = xmlManager.GetFM () [1].ToString ();
		SetPlantsShow ();
		Destroy (backGround);
		// Only background 0 is preloaded, as a day and night pair. The others load when first
		// selected. SetBackGroundShow takes its y position from backGrounds[0], so this entry must
		// be loaded first.
		backGrounds[0] = Resources.Load ("bj/bj_01_1") as GameObject;
		backGrounds[6] = Resources.Load ("bj/bj_01_2") as GameObject;
		if (!isNight) {
			backGround = Instantiate (backGrounds [0], new Vector3 (1010.995f, backGrounds [0].transform.position.y + 0.05f, 0.25f), Quaternion.Euler (new Vector3 (0, 180, 0))) as GameObject;
		} else {
			backGround = Instantiate (backGrounds [6], new Vector3 (1010.995f, backGrounds [0].transform.position.y + 0.05f, 0.25f), Quaternion.Euler (new Vector3 (0, 180, 0))) as GameObject;
			// The night overlay is parented to the background, so destroying the background also
			// removes the overlay.
			backGroundNight = Instantiate (Resources.Load ("bj/night")) as GameObject;
			backGroundNight.transform.parent = backGround.transform;
			backGroundNight.transform.localPosition = new Vector3 (0, 0.05f, 0.1f);
		}
		backGround.transform.localScale = new Vector3 (5.6f, 5.6f, 5.6f);
		backGround.transform.parent = BG;
	}
	/// <summary>
	/// 回到之前界面
	/// </summary>
	void ChooseBack ()
	{
		// The back arrow's collider is disabled so the return message is broadcast only once.
		backBt.enabled = false;
		if (PlayerPrefs.GetInt ("IsBuy") == 0) {
			Messenger.Broadcast ("ChooseBack");
		} else {
			Messenger.Broadcast ("ChooseToMenu");
		}
	}
	/// <summary>
	/// 点击左箭头减小编号
	/// </summary>
	void ClickPlantsLeft ()
	{
		// Wraps through 0 to 6. Going left from 0 gives 6.
		plantsCount--;
		if (plantsCount < 0) {
			plantsCount = 6;
		}
		SetPlantsShow ();
	}

	/// <summary>
	/// 点击右箭头增加编号
	/// </summary>
	void ClickPlantsRight ()
	{
		plantsCount++;
		if (plantsCount > 6) {
			plantsCount = 0;
		}
		SetPlantsShow ();
	}


	/// <summary>
	/// 点击左箭头减小编号
	/// </summary>
	void ClickBackGroundLeft ()
	{
		// Wraps through 0 to 5, matching the six day/night background pairs.
		backGroundCount--;
		if (backGroundCount < 0) {
			backGroundCount = 5;
		}
		SetBackGroundShow ();
	}

	/// <summary>
	/// 点击右箭头增加编号
	/// </summary>
	void ClickBackGroundRight ()
	{
		backGroundCount++;
		if (backGroundCount > 5) {
			backGroundCount = 0;
		}
		SetBackGroundShow ();
	}

	/// <summary>
	/// 显示当前选中的植物
	/// </summary>
	void SetPlantsShow ()
	{
		// The prefab path repeats the plant name. For a name N it is "N/N1/N1".
		if (Plants [plantsCount] == null) {
			Plants [plantsCount] = Resources.Load (PlayerHelp.plantsName [plantsCount] + "/" + PlayerHelp.plantsName [plantsCount] + "1/"+ PlayerHelp.plantsName [plantsCount]+"1") as GameObject;
		}
		Destroy (plant);
		// A free marker appears for the first two plants only, indices 0 and 1.
		if (plantsCount <= 1) {
			free.SetActive (true);
		} else {
			free.SetActive (false);
		}
		plant = Instantiate (Plants [plantsCount], new Vector3 (1011, Plants [plantsCount].transform.position.y, 0.25f), Quaternion.identity) as GameObject;
		plant.transform.GetComponentInChildren<PGY> ().PGYChoose ();
		// Localization keys are 1-based. plantsCount 2 reads "plantsName3" and "plantsSummary3".
		// The same name also fills the naming input as its default text.
		plantsTip1.text = Localization.Get ("plantsName" + (plantsCount + 1));
		plantsTip2.text = Localization.Get ("plantsSummary" + (plantsCount + 1));
		takeTheName.transform.FindChild("Input/Label").GetComponent<UILabel>().text = Localization.Get("plantsName" + (plantsCount + 1));
		// Column 0 is the cost that ClickCultivation and ClickBuyFOK compare with GetFM()[3].
		plantsProperty[0].text = PlayerHelp.plantsPropertys[plantsCount, 0].ToString();
		plantsProperty[1].text = PlayerHelp.plantsPropertys[plantsCount, 1].ToString();
		plantsProperty[2].text = PlayerHelp.plantsPropertys[plantsCount, 2].ToString();
		plant.transform.parent = BG;
	}

	void SetBackGroundShow ()
	{
		// The unlock button shows only in unlock mode and only while the current background is
		// still locked.
		if (PlayerPrefs.GetInt ("IsBuy") != 0) {
			if (!xmlManager.GetUnLockBackGround () [backGroundCount]) {
				buyBGButton.SetActive (true);
			} else {
				buyBGButton.SetActive (false);
			}
		} else {
			buyBGButton.SetActive (false);
		}
		// Day and night variants load together, so when the day slot is filled, slot index + 6 is
		// filled as well.
		if (backGrounds [backGroundCount] == null) {
			backGrounds [backGroundCount] = Resources.Load ("bj/bj_0" + (backGroundCount + 1) + "_1") as GameObject;
			backGrounds [backGroundCount + 6] = Resources.Load ("bj/bj_0" + (backGroundCount + 1) + "_2") as GameObject;
		}
		Destroy (backGround);
		if (!isNight) {
			backGround = Instantiate (backGrounds [backGroundCount], new Vector3 (1011, backGrounds [0].transform.position.y, 0.25f), Quaternion.Euler (new Vector3 (0, 180, 0))) as GameObject;
		} else {
			backGround = Instantiate (backGrounds [backGroundCount + 6], new Vector3 (1011, backGrounds [0].transform.position.y, 0.25f), Quaternion.Euler (new Vector3 (0, 180, 0))) as GameObject;
			backGroundNight = Instantiate (Resources.Load ("bj/night")) as GameObject;
			backGroundNight.transform.parent = backGround.transform;
			backGroundNight.transform.localPosition = new Vector3 (0, 0.05f, 0.1f);
		}

		// The two lock overlays follow the stored unlock flag for the current background.
		if (xmlManager.GetUnLockBackGround () [backGroundCount]) {
			backUnlock1.SetActive (false);
			backUnlock2.SetActive (false);
		} else {
			backUnlock1.SetActive (true);
			backUnlock2.SetActive (true);
		}
		backGround.transform.parent = BG;
	}

	/// <summary>
	/// 点击种植植物
	/// </summary>
	void ClickCultivation ()
	{
		// Planting needs enough currency for the plant and an unlocked background. If the
		// background is locked, the player is offered to unlock it for 150. If currency is short,
		// a failure tip appears instead.
		if (xmlManager.GetFM () [3] >= PlayerHelp.plantsPropertys [plantsCount, 0]) {
			if (xmlManager.GetUnLockBackGround () [backGroundCount]) {
				groundC1.active = false;
				plantsC1.active = false;
				groundC2.active = false;
				plantsC2.active = false;
				TweenScale.Begin (takeTheName, 0.5f, Vector3.one);
			} else {
				// The null check keeps a second prompt from stacking on an open one.
				if (tip == null) {
					tip = Instantiate (Resources.Load ("Prefabs/Tip"))as GameObject;
					tip.GetComponent<TipManager> ().Init ("tipBuyBG", 150, "buttonOK", "buttonNO", this.gameObject, this.gameObject, "ClickBuyBGOK", "ClickTipCancel", true);
				}
			}
		} else {
			if (tip == null) {
				tip = Instantiate (Resources.Load ("Prefabs/Tip"))as GameObject;
				tip.GetComponent<TipManager> ().Init ("tipBuyFail", "buttonOK", false);
			}
		}
	}
	/// <summary>
	/// 购买背景
	/// </summary>
	void ClickBuyBG ()
	{
		if (tip == null) {
			tip = Instantiate (Resources.Load ("Prefabs/Tip"))as GameObject;
			tip.GetComponent<TipManager> ().Init ("tipBuyBG", 150, "buttonOK", "buttonNO", this.gameObject, this.gameObject, "ClickBuyBGOK", "ClickTipCancel", true);
		}
	}
	/// <summary>
	/// 购买植物
	/// </summary>
	void ClickBuyF ()
	{
		// Colliders are disabled before the prompt opens. ClickTipCancel or ClickBuyFOK turn them
		// back on through UnhideClick.
		groundC1.active = false;
		plantsC1.active = false;
		groundC2.active = false;
		plantsC2.active = false;
		if (tip == null) {
			tip = Instantiate (Resources.Load ("Prefabs/Tip"))as GameObject;
			tip.GetComponent<TipManager> ().Init ("tipBuyPlants", PlayerHelp.plantsPropertys [plantsCount, 0], "buttonOK", "buttonNO", this.gameObject, this.gameObject, "ClickBuyFOK", "ClickTipCancel", true);
		}
	}
	/// <summary>
	/// 恢复碰撞器
	/// </summary>
	void UnhideClick ()
	{
		groundC1.active = true;
		plantsC1.active = true;
		groundC2.active = true;
		plantsC2.active = true;
	}

	/// <summary>
	/// 输入名字后确定
	/// </summary>
	void ClickDetermine ()
	{
		UnhideClick ();
		int plantsID;
		// When GetFM()[0] is above zero, the new ID follows the plant_num of record GetFM()[0] -
		// 1. For example, if that value is 3 and the record at index 2 has plant_num 7, the new ID
		// is 8. Otherwise the ID continues from PlayerPrefs "ID".
		if (xmlManager.GetFM () [0] > 0) {
			plantsID = xmlManager.GetDate () [xmlManager.GetFM () [0] - 1].plant_num + 1;
		} else {
			plantsID = PlayerPrefs.GetInt ("ID") + 1;
		}
		TweenScale.Begin (takeTheName, 0.5f, Vector3.zero);
		// The plant's cost is deducted and saved first. Then the new plant record is written with
		// the chosen name, the plant type and GetFM()[0] + 1.
		xmlManager.WriteIntoXML (xmlManager.GetFM () [3] - PlayerHelp.plantsPropertys [plantsCount, 0], 2);
		xmlManager.WriteIntoXML (plantsID, FlowerName.text, 0, 0, 0, plantsCount, 100, xmlManager.GetFM () [0] + 1);
		new NotifyManager ().SendNotification ();
		Messenger.Broadcast ("ChooseToMenu");
		// The ID is kept in PlayerPrefs so the fallback branch continues the numbering later.
		PlayerPrefs.SetInt ("ID", plantsID);
	}

	void ClickCancel ()
	{
		// Closes the naming panel without saving anything.
		UnhideClick ();
		TweenScale.Begin (takeTheName, 0.5f, Vector3.zero);
	}

	void ClickTipCancel ()
	{
		UnhideClick ();
		Destroy (tip);
	}
	/// <summary>
	/// 解锁背景
	/// </summary>
	void ClickBuyBGOK ()
	{
		// The confirm prompt is swapped for a result prompt. Its buttons take no callback names
		// here, unlike the prompt it replaces.
		Destroy (tip);
		tip = Instantiate (Resources.Load ("Prefabs/Tip"))as GameObject;
		if (xmlManager.GetFM () [3] >= 150) {
			// The label is lowered by parsing its own text, not by reading the stored value again.
			// For example, 400 shown becomes 250.
			mindCrystallizationCount.text = (int.Parse (mindCrystallizationCount.text) - 150).ToString ();
			tip.GetComponent<TipManager> ().Init ("tipBuyOK", "buttonOK", true);
			xmlManager.WriteIntoXML (xmlManager.GetFM () [3] - 150, 2);
			xmlManager.WriteIntoXML (backGroundCount, "BackGround");
			// Both views are rebuilt so the buy button and lock overlays match the new unlock
			// state.
			SetPlantsShow ();
			SetBackGroundShow ();
		} else {
			tip.GetComponent<TipManager> ().Init ("tipBuyFail", "buttonOK", false);
		}
		UnhideClick ();
	}
	/// <summary>
	/// 解锁植物
	/// </summary>
	void ClickBuyFOK ()
	{
		Destroy (tip);
		tip = Instantiate (Resources.Load ("Prefabs/Tip"))as GameObject;
		if (xmlManager.GetFM () [3] >= PlayerHelp.plantsPropertys [plantsCount, 0]) {
			// Works like ClickBuyBGOK, but the cost is the plant's column-0 value and the unlock
			// is written under "Flower".
			mindCrystallizationCount.text = (int.Parse (mindCrystallizationCount.text) - PlayerHelp.plantsPropertys [plantsCount, 0]).ToString ();
			tip.GetComponent<TipManager> ().Init ("tipBuyOK", "buttonOK", true);
			xmlManager.WriteIntoXML (xmlManager.GetFM () [3] - PlayerHelp.plantsPropertys [plantsCount, 0], 2);
			xmlManager.WriteIntoXML (plantsCount, "Flower");
			SetPlantsShow ();
			SetBackGroundShow ();
		} else {
			tip.GetComponent<TipManager> ().Init ("tipBuyFail", "buttonOK", false);
		}
		UnhideClick ();
	}

	void ClickBuyTipOK ()
	{
		Destroy (tip);
		// Success is judged by comparing the label's text with the literal success message. In
		// planting mode it then goes back into the planting check.
		if (buyTipLable.text == "恭喜你购买成功") {
			if (PlayerPrefs.GetInt ("IsBuy") == 0) {
				ClickCultivation ();
			} else {
				SetPlantsShow ();
				SetBackGroundShow ();
			}
		} else {
			ClickTipCancel ();
		}
	}

	/// <summary>
	/// 药种提示
	/// </summary>
	void ClickMedSeed(){
		TweenScale.Begin (tip1, 0.5f, Vector3.one);
	}
	/// <summary>
	/// 凋零提示
	/// </summary>
	void ClickDie(){
		TweenScale.Begin (tip3, 0.5f, Vector3.one);
	}
	/// <summary>
	/// 精块提示
	/// </summary>
	void ClickMindCrystallization(){
		TweenScale.Begin (tip2, 0.5f, Vector3.one);
	}


	/// <summary>
	/// g is expected to be a child of the panel, such as its close button, because the panel scaled
	/// down is g's parent. This undoes the scale-up from ClickMedSeed, ClickDie or
	/// ClickMindCrystallization.
	/// </summary>
	void CloseTip(GameObject g){
		TweenScale.Begin (g.transform.parent.gameObject, 0.5f, Vector3.zero);
	}
}
