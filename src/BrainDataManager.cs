/*
 * Runs a statistics screen with three tabs: overall totals with advice, per-ability charts for
 * year, month, week and day, and a ranking list with a side-by-side comparison. Awake builds seven
 * rows and seven hidden detail panels in each period grid, and Start opens the totals tab. On a
 * first visit, each tab handler starts a coroutine that sends a signed request, parses the JSON
 * reply into shared fields, and then calls the Set methods that fill the widgets. The seven
 * abilities keep one index order everywhere: strength, consistency, focus, calmness, control,
 * handling, meditation. All fetches share one loading overlay.
 */
using System;

using System.Collections;

using System.Collections.Generic;


using Boomlagoon.JSON;

using DataType;

using UnityEngine;



/// <summary>
/// Public GameObject and texture fields are assigned in the Unity inspector, and the code
/// dereferences them without null checks. It also finds many children by path, such as Texture_BG,
/// Sprite, Label, DataObject/Button_strength and the Grid_year, Grid_month, Grid_week, Grid_day and
/// Grid_ranked names it compares against. Renaming any of those objects in the scene or prefabs
/// breaks the lookups that rely on them.
/// </summary>
public class BrainDataManager : MonoBehaviour

{

	#region 数据获取及分配赋值



	/// <summary>
	/// TotalBrainData fills the overall averages, maxima and user sums per ability. A key absent
	/// from the reply leaves the previous value in place. An empty value or the text null sets 0,
	/// and any other text is parsed as float.
	/// </summary>
	float avg_focus,avg_consistency,avg_strength,avg_calmness,avg_control,avg_handling,avg_meditation;

	float max_focus,max_consistency,max_strength,max_calmness,max_control,max_handling,max_meditation;

	/// <summary>
	/// The user values come from the user_sum_* keys of the totals reply, not from the period sums.
	/// </summary>
	float user_focus,user_consistency,user_strength,user_calmness,user_control,user_handling,user_meditation;

	/// <summary>
	/// These are seven-element copies of the three groups above, each divided by GameHelp.totalExp
	/// and indexed strength, consistency, focus, calmness, control, handling, meditation. SetAdvice
	/// compares them index by index and maps an index to advice text and textures, so all three
	/// arrays must keep this order.
	/// </summary>
	float[] totalData_avg,totalData_max,totalData_user;



	/// <summary>
	/// This is the ability button currently highlighted on the totals panel. ClickTotalBrainData
	/// sets it to Button_strength on first open. ClickBrainData dereferences it before checking
	/// anything else, so the totals tab must have been opened before any ability button can be
	/// clicked.
	/// </summary>
	GameObject curClickBrainObj;

	/// <summary>

	/// 脑力光谱总体数据 建议 label

	/// </summary>

	public UILabel adviceLabel;

	/// <summary>
	/// SetAdvice fills these texture slots from one of the seven per-ability arrays below. Each of
	/// those arrays needs at least adviceApp.Length entries, or the copy loop runs past its end.
	/// </summary>
	public UITexture[] adviceApp;

	/// <summary>
	/// These are the texture sets for each ability. The order in which SetAdvice adds them to
	/// adviceApp_brainData decides which ability they belong to, not the order of this declaration.
	/// </summary>
	public Texture2D[] strengthApp,consistencyApp,focusApp,calmnessApp,controlApp,handlingApp,meditation;

	/// <summary>
	/// SetAdvice clears and rebuilds this list on each call, so entry i is always the texture set
	/// for ability i.
	/// </summary>
	List<Texture2D[]> adviceApp_brainData = new List<Texture2D[]>();





	#region 脑力光谱数据

	[Header("Year")]

	/// <summary>

	/// 7项脑力数据 item 对象

	/// </summary>

	public GameObject prefab_yearItem;

	/// <summary>
	/// Awake passes this field to InitLine while it is still null, and a null value is the
	/// condition under which InitLine builds the rows. InitLine assigns only its own parameter,
	/// never this field. The same holds for the month, week and day item fields.
	/// </summary>
	GameObject yearItem;



	/// <summary>

	/// 脑力光谱年统计数据 ScrollView

	/// </summary>

	public GameObject scrollView_year;

	/// <summary>

	/// 脑力光谱年统计数据 Grid

	/// </summary>

	public GameObject grid_year;

	/// <summary>

	/// 脑力光谱 年的7项数据的item

	/// </summary>

	GameObject[] items;

	/// <summary>

	/// 脑力光谱 年 对象 （目前的按钮状态）

	/// </summary>

	public GameObject yearObj;

	/// <summary>
	/// This is a period tab button. ClickYear, ClickMonth, ClickWeek and ClickDay set its UITexture
	/// alpha to 1 when it is selected and to 1/255 otherwise.
	/// </summary>
	public GameObject yearButton;



	/// <summary>
	/// This is the template for the expandable detail panel under each row. InitLine deactivates
	/// the template before cloning it, so every clone starts hidden and appears only when its row
	/// is clicked.
	/// </summary>
	public GameObject prefab_yearItem_dataPanel;

	GameObject yearItem_dataPanel;

	[Header("Month")]

	public GameObject prefab_monthItem;

	GameObject monthItem;

	public GameObject scrollView_month;

	public GameObject grid_month;

	public GameObject x_axi_month;

	public GameObject x_axi_month1;

	/// <summary>
	/// This holds the number of entries in the month reply's avg_data. A count of 4 selects
	/// lineGraph and the X_Axi_month axis. Any other count selects lineGraph1 and X_Axi_month (1).
	/// SetBrainData, GetLineSeries, SetDataLabelPos and UpdateAnim_month all branch on this value,
	/// so MonthBrainData must set it before any of them touches the month grid.
	/// </summary>
	int weekInMonth;

	public GameObject monthObj;

	public GameObject monthButton;

	public GameObject prefab_monthItem_dataPanel;

	GameObject monthItem_dataPanel;

	[Header("Week")]

	public GameObject prefab_weekItem;

	GameObject weekItem;

	public GameObject scrollView_week;

	public GameObject grid_week;

	public GameObject weekObj;

	public GameObject weekButton;

	public GameObject prefab_weekItem_dataPanel;

	GameObject weekItem_dataPanel;

	[Header("Day")]

	public GameObject prefab_dayItem;

	GameObject dayItem;

	public GameObject scrollView_day;

	public GameObject grid_day;

	public GameObject dayObj;

	public GameObject dayButton;

	public GameObject prefab_dayItem_dataPanel;

	GameObject dayItem_dataPanel;

	    

	/// <summary>

	/// 脑力光谱中动画的设定

	/// </summary>

	float animationDuration = 1f;

	/// <summary>
	/// This chooses the chart animation style in OnAnimationPlayClick. Nothing in this class
	/// reassigns it, so Line_Point_Left is the style in effect.
	/// </summary>
	animType type = animType.Line_Point_Left;

	/// <summary>

	/// 脑力光谱年统计数据  个人数据

	/// </summary>

	List<BrainData> brainData_year = new List<BrainData>();

	/// <summary>

	/// 脑力光谱年统计数据 平均数据

	/// </summary>

	List<BrainData> brainData_year_avg = new List<BrainData>();

	/// <summary>

	/// 脑力光谱年统计数据  APP数据

	/// </summary>

	List<BrainData_appData> appData_year = new List<BrainData_appData>();

	/// <summary>
	/// The month and week lists work like the year ones: personal sums, averages and per-app gains
	/// for one period. Each successful fetch clears and refills them. The day view keeps only app
	/// gains, because day rows have no chart.
	/// </summary>
	List<BrainData> brainData_month = new List<BrainData>();

	List<BrainData> brainData_month_avg = new List<BrainData>();

	List<BrainData_appData> appData_month = new List<BrainData_appData>();

	List<BrainData> brainData_week = new List<BrainData>();

	List<BrainData> brainData_week_avg = new List<BrainData>();

	List<BrainData_appData> appData_week = new List<BrainData_appData>();

	List<BrainData_appData> appData_day = new List<BrainData_appData>();

	/// <summary>
	/// This is a scratch record reused by every parse loop. Each loop overwrites its fields for one
	/// reply entry and then adds it to a list.
	/// </summary>
	BrainData brainData;

	BrainData_appData appData;

	/// <summary>
	/// There are seven abilities. The loops over rows item0 to item6, the experience arrays,
	/// other_app and the JSON key tables all use this count. It must match the seven keys in each
	/// table and the rows InitLine builds.
	/// </summary>
	int brainAbilityCount = 7;

	/// <summary>
	/// LevelLabelPos tests levels 0 through this value, so eleven levels in all.
	/// </summary>
	int maxLevel = 10;

	[Header("LineAnimation")]

	bool isAnimating;

	/// <summary>
	/// SetEaseTypeFromDropdown sets this just before each chart animation starts.
	/// </summary>
	Holoville.HOTween.EaseType easeType;

	float other_app_strength,

	other_app_consistency,

	other_app_focus,

	other_app_calmness,

	other_app_control,

	other_app_handling,

	other_app_meditation;

	float total_app_strength,

	total_app_consistency,

	total_app_focus,

	total_app_calmness,

	total_app_control,

	total_app_handling,

	total_app_meditation;

	/// <summary>
	/// other_app holds the gain from apps beyond the listed ones, per ability. Each period
	/// coroutine refills it only when its app list has more than one entry, and SetAppData reads it
	/// only under that same condition.
	/// </summary>
	float[] other_app,total_app;



	float totalExp_strength,totalExp_consistency,totalExp_focus,totalExp_calmness,totalExp_control,totalExp_handling,totalExp_meditation;

	float addExp_strength,addExp_consistency,addExp_focus,addExp_calmness,addExp_control,addExp_handling,addExp_meditation;

	/// <summary>
	/// These hold the running experience and the gain of the period fetched last, per ability.
	/// Every period coroutine replaces both arrays before calling the Set methods. SetAppData reads
	/// the field addExp rather than a parameter, so addExp must already be filled when SetAppData
	/// runs.
	/// </summary>
	float[] totalExp,addExp;





	//当前脑力光谱显示界面的日周月标识符 scrollviewitem 的名字

	string  curCenterObjName;

	GameObject curCenterObj,curCenterObj_year,curCenterObj_month,curCenterObj_week;

	/// <summary>
	/// These record the detail panel last opened in each chart grid. ClickBrainDataItem sets them,
	/// and the replay coroutines take the row number from the panel's name.
	/// </summary>
	GameObject curShowDataPanel_year,curShowDataPanel_month,curShowDataPanel_week;





	#endregion

	

	#region 排行榜数据

	[Header("Ranked")]

	/// <summary>

	/// 没有头像的时候 默认头像

	/// </summary>

	public Texture2D defaultAvatar;

	public GameObject prefab_rankedItem;



	/// <summary>
	/// SetRanked uses this for the row it has just instantiated while building the list.
	/// </summary>
	GameObject rankedObj;

	/// <summary>

	///  新的 ranked grid

	/// </summary>

	public GameObject grid_ranked;

	/// <summary>
	/// These are the two comparison panels. They start as assigned in the inspector.
	/// ClickRankedPlayerInfo repoints them to the userInfo and otherInfo children of the clicked
	/// row's data panel.
	/// </summary>
	public GameObject rankedPK_user,rankedPK_other;

	/// <summary>
	/// This holds the texture from the avatar download that finished last. SetRanked, SetUserPKInfo
	/// and GetRankedUserAvatar each set it and use it before starting their next download.
	/// </summary>
	Texture2D playerAvatar;



	/// <summary>

	/// 新数据获取赋值方法 (2014-09-30)

	/// </summary>

	public GameObject prefab_ranked_dataPanel;

	GameObject ranked_dataPanel;



	public GameObject gameobject_ranked;

	/// <summary>
	/// These are the players parsed from the ranking reply, in reply order. Entry i becomes item i
	/// and item_DataPanel i in grid_ranked and is shown as rank i+1.
	/// </summary>
	List<BrainData_ranked> ranked = new List<BrainData_ranked>();

	/// <summary>
	/// This holds the signed-in user's own totals, read from the top-level fields of the ranking
	/// reply.
	/// </summary>
	BrainData_ranked ranked_user;

	/// <summary>
	/// This is a scratch record for one ranking entry, overwritten for each player before it is
	/// added to ranked.
	/// </summary>
	BrainData_ranked dataRanked;

	#endregion



	#region 成熟度解析

	[Header("")]

	public GameObject brainDataPanel;

	/// <summary>
	/// ClickBrainDataTip creates this page on first use and keeps it for the life of this screen.
	/// </summary>
	GameObject brainDataTipPanel;

	/// <summary>

	/// 用户数据说明 页面

	/// </summary>

	public GameObject prefabBrainTip;

	public GameObject prefab_tip;

	GameObject tip;



	/// <summary>
	/// This is the one loading overlay shared by every fetch coroutine. Each coroutine creates it
	/// only if it is missing and destroys it on every exit path. A fetch started while another runs
	/// reuses the overlay, and whichever finishes first removes it.
	/// </summary>
	GameObject loading;



	public GameObject prefab_mainMenu;

	GameObject mainMenu;

	public GameObject prefab_userCenter;

	GameObject userCenter;

	public GameObject Panel_TotalData;

	public GameObject Panel_brainAbility;

	public GameObject Panel_ranked;

	public GameObject Button_TotalData;

	public GameObject Button_brainAbility;

	public GameObject Button_ranked;

	/// <summary>
	/// openedTotalData is set before the request is sent, so the totals are requested once per
	/// screen whatever the outcome. The period and ranking flags are set only after a successful
	/// parse, so a failed load is tried again on the next tab click.
	/// </summary>
	bool openedTotalData=false;

	bool openedYearData=false;

	bool openedMonthData=false;

	bool openedWeekData=false;

	bool openedDayData=false;

	bool openedRanked=false;



	public GameObject shareButton;



	/// <summary>
	/// These are the last row clicked in any grid and its detail panel, and they are always
	/// assigned together. ClickBrainDataItem uses them to close the previous panel. The tab
	/// handlers use the panel to collapse it when the user returns to its grid.
	/// </summary>
	GameObject beforItemPanel;

	GameObject beforeDatatPanel;


	/// <summary>
	/// GetRankedUserAvatar sets this, and every comparison uses it for the user's side.
	/// </summary>
	Texture2D texture_userAvatar;


	#endregion

	#endregion


	/// <summary>
	/// These are the chart animation styles that OnAnimationPlayClick maps to pivot and scale
	/// calls. All, Series or Point decides whether everything, one series at a time or one point at
	/// a time animates. Center, Left or Right picks the Center, Top or Bottom pivot. The Bar styles
	/// use the non-main scale vectors.
	/// </summary>
	enum animType
	{
		Line_All_Center,
		Line_All_Left,
		Line_All_Right,
		Line_Series_Center,
		Line_Series_Left,
		Line_Series_Right,
		Line_Point_Center,
		Line_Point_Left,
		Line_Point_Right,
		Bar_All,
		Bar_Series,
		Bar_Point
	}


	/// <summary>
	/// This shows the totals tab. On first open it highlights the strength button and starts the
	/// fetch. Later opens only switch panels, so the totals are never requested twice. The selected
	/// tab's background gets alpha 1 and the other two get 77/255.
	/// </summary>
	public void ClickTotalBrainData()
	{
		if(!openedTotalData)
		{
			// Strength is the starting highlight because it is ability 0. The path must match the
			// button names that ClickBrainData cuts with Substring(7).
			curClickBrainObj = Panel_TotalData.transform.FindChild("DataObject/Button_strength").gameObject;
			curClickBrainObj.transform.FindChild("Sprite").gameObject.SetActive(true);
			curClickBrainObj.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(255f/255f,92f/255f,108f/255f);

			openedTotalData = true;
			GetTotalBrainData ();
		}
		Panel_TotalData.SetActive(true);
		Panel_brainAbility.SetActive(false);
		Panel_ranked.SetActive(false);
		gameobject_ranked.SetActive (false);
		Button_TotalData.transform.FindChild("Texture_BG").GetComponent<UITexture>().color = new Color(1f,1f,1f,1f);
		Button_brainAbility.transform.FindChild("Texture_BG").GetComponent<UITexture>().color = new Color(1f,1f,1f,77f/255f);
		Button_ranked.transform.FindChild("Texture_BG").GetComponent<UITexture>().color = new Color(1f,1f,1f,77f/255f);
	}

	/// <summary>
	/// Gets the total brain data.
	/// </summary>
	void GetTotalBrainData ()
	{
		StartCoroutine (TotalBrainData ());
	}

	/// <summary>
	/// This requests the overall statistics. When code is 0, it fills the three value groups, turns
	/// them into fractions and hands them to the totals panel and to SetAdvice. A nonzero code
	/// shows the server's msg. A parse failure shows webErrorTip with a button back to the menu. A
	/// transport error shows web.error. The overlay is removed on each of these paths.
	/// </summary>
	IEnumerator TotalBrainData ()
	{
		if(loading == null)
		{
			loading = Instantiate(GameController.instance.prefab_webLoading) as GameObject;
		}

		// The request carries the stored token, a random nonce, a timestamp and a signature that
		// BackgroundFunction computes over those three. Every fetch in this class builds the same
		// four query parameters in this order.
		string tokenStr = PlayerPrefs.GetString("Token");

		string randomStr = BackgroundFunction.CreateRandomString ();

		string timestamp = BackgroundFunction.CreateTimestamp ().ToString ();

		string signatureStr = BackgroundFunction.CreateSignature (tokenStr, randomStr, timestamp);


		string url = GameKey.url_totalBrainData + "?token="+tokenStr+"&nonce="+randomStr+"&timestamp="+timestamp+"&signature="+signatureStr;

		WWW web = new WWW (url);
		// Yielding the WWW object suspends the coroutine until the download completes or fails.
		// Only after that are text and error read.
		yield return web;
		
		Debug.Log ("脑力光谱综合统计 web.text = "+web.text);
		if (web.error==null) 
		{
			try
			{
				JSONObject jo = JSONObject.Parse(web.text);
				// code and msg are read without null checks, so a reply lacking either throws and
				// lands in the catch below.
				int code = int.Parse(jo["code"].ToString());
				string msg = jo["msg"].Str;
				if(code == 0)
				{
					// All 21 values (seven abilities times average, maximum and user) follow one
					// pattern. A key absent from the reply keeps the field's previous value. An
					// empty string or the text null sets 0. Any other text must parse as float, or
					// the whole block jumps to the catch.
					if(jo["avg_strength"] != null)
					{
						if(!string.IsNullOrEmpty(jo["avg_strength"].ToString()) && jo["avg_strength"].ToString()!="null")
						{
							avg_strength = float.Parse(jo["avg_strength"].ToString());
						}
						else
						{
							avg_strength = 0;
						}
					}
					if(jo["max_strength"] != null)
					{
						if(!string.IsNullOrEmpty(jo["max_strength"].ToString()) && jo["max_strength"].ToString()!="null")
						{
							max_strength = float.Parse(jo["max_strength"].ToString());
						}
						else
						{
							max_strength = 0;
						}
					}
					
					if(jo["user_sum_strength"] != null)
					{
						if(!string.IsNullOrEmpty(jo["user_sum_strength"].ToString()) && jo["user_sum_strength"].ToString()!="null")
						{
							user_strength = float.Parse(jo["user_sum_strength"].ToString());
						}
						else
						{
							user_strength = 0;
						}
					}
					
					if(jo["avg_consistency"] != null)
					{
						if(!string.IsNullOrEmpty(jo["avg_consistency"].ToString()) && jo["avg_consistency"].ToString()!="null")
						{
							avg_consistency = float.Parse(jo["avg_consistency"].ToString());
						}
						else
						{
							avg_consistency = 0;
						}
					}
					if(jo["max_consistency"] != null)
					{
						if(!string.IsNullOrEmpty(jo["max_consistency"].ToString()) && jo["max_consistency"].ToString()!="null")
						{
							max_consistency = float.Parse(jo["max_consistency"].ToString());
						}
						else
						{
							max_consistency = 0;
						}
					}
					
					if(jo["user_sum_consistency"] != null)
					{
						if(!string.IsNullOrEmpty(jo["user_sum_consistency"].ToString()) && jo["user_sum_consistency"].ToString()!="null")
						{
							user_consistency = float.Parse(jo["user_sum_consistency"].ToString());
						}
						else
						{
							user_consistency = 0;
						}
					}
					if(jo["avg_focus"] != null)
					{
						if(!string.IsNullOrEmpty(jo["avg_focus"].ToString()) && jo["avg_focus"].ToString()!="null")
						{
							avg_focus = float.Parse(jo["avg_focus"].ToString());
						}
						else
						{
							avg_focus = 0;
						}
					}
					if(jo["max_focus"] != null)
					{
						if(!string.IsNullOrEmpty(jo["max_focus"].ToString()) && jo["max_focus"].ToString()!="null")
						{
							max_focus = float.Parse(jo["max_focus"].ToString());
						}
						else
						{
							max_focus = 0;
						}
					}
					
					if(jo["user_sum_focus"] != null)
					{
						if(!string.IsNullOrEmpty(jo["user_sum_focus"].ToString()) && jo["user_sum_focus"].ToString()!="null")
						{
							user_focus = float.Parse(jo["user_sum_focus"].ToString());
						}
						else
						{
							user_focus = 0;
						}
					}
					
					if(jo["avg_calmness"] != null)
					{
						if(!string.IsNullOrEmpty(jo["avg_calmness"].ToString()) && jo["avg_calmness"].ToString()!="null")
						{
							avg_calmness = float.Parse(jo["avg_calmness"].ToString());
						}
						else
						{
							avg_calmness = 0;
						}
					}
					if(jo["max_calmness"] != null)
					{
						if(!string.IsNullOrEmpty(jo["max_calmness"].ToString()) && jo["max_calmness"].ToString()!="null")
						{
							max_calmness = float.Parse(jo["max_calmness"].ToString());
						}
						else
						{
							max_calmness = 0;
						}
					}
					
					if(jo["user_sum_calmness"] != null)
					{
						if(!string.IsNullOrEmpty(jo["user_sum_calmness"].ToString()) && jo["user_sum_calmness"].ToString()!="null")
						{
							user_calmness = float.Parse(jo["user_sum_calmness"].ToString());
						}
						else
						{
							user_calmness = 0;
						}
					}
					
					if(jo["avg_control"] != null)
					{
						if(!string.IsNullOrEmpty(jo["avg_control"].ToString()) && jo["avg_control"].ToString()!="null")
						{
							avg_control = float.Parse(jo["avg_control"].ToString());
						}
						else
						{
							avg_control = 0;
						}
					}
					if(jo["max_control"] != null)
					{
						if(!string.IsNullOrEmpty(jo["max_control"].ToString()) && jo["max_control"].ToString()!="null")
						{
							max_control = float.Parse(jo["max_control"].ToString());
						}
						else
						{
							max_control = 0;
						}
					}
					
					if(jo["user_sum_control"] != null)
					{
						if(!string.IsNullOrEmpty(jo["user_sum_control"].ToString()) && jo["user_sum_control"].ToString()!="null")
						{
							user_control = float.Parse(jo["user_sum_control"].ToString());
						}
						else
						{
							user_control = 0;
						}
					}
					
					if(jo["avg_handling"] != null)
					{
						if(!string.IsNullOrEmpty(jo["avg_handling"].ToString()) && jo["avg_handling"].ToString()!="null")
						{
							avg_handling = float.Parse(jo["avg_handling"].ToString());
						}
						else
						{
							avg_handling = 0;
						}
					}
					
					if(jo["max_handling"] != null)
					{
						if(!string.IsNullOrEmpty(jo["max_handling"].ToString()) && jo["max_handling"].ToString()!="null")
						{
							max_handling = float.Parse(jo["max_handling"].ToString());
						}
						else
						{
							max_handling = 0;
						}
					}
					
					if(jo["user_sum_handling"] != null)
					{
						if(!string.IsNullOrEmpty(jo["user_sum_handling"].ToString()) && jo["user_sum_handling"].ToString()!="null")
						{
							user_handling = float.Parse(jo["user_sum_handling"].ToString());
						}
						else
						{
							user_handling = 0;
						}
					}
					
					if(jo["avg_meditation"] != null)
					{
						if(!string.IsNullOrEmpty(jo["avg_meditation"].ToString()) && jo["avg_meditation"].ToString()!="null")
						{
							avg_meditation = float.Parse(jo["avg_meditation"].ToString());
						}
						else
						{
							avg_meditation = 0;
						}
					}
					if(jo["max_meditation"] != null)
					{
						if(!string.IsNullOrEmpty(jo["max_meditation"].ToString()) && jo["max_meditation"].ToString()!="null")
						{
							max_meditation = float.Parse(jo["max_meditation"].ToString());
						}
						else
						{
							max_meditation = 0;
						}
					}
					
					if(jo["user_sum_meditation"] != null)
					{
						if(!string.IsNullOrEmpty(jo["user_sum_meditation"].ToString()) && jo["user_sum_meditation"].ToString()!="null")
						{
							user_meditation = float.Parse(jo["user_sum_meditation"].ToString());
						}
						else
						{
							user_meditation = 0;
						}
					}

					// Dividing by GameHelp.totalExp turns each value into the fraction the sliders
					// show. For example, with a divisor of 1000, a user sum of 250 becomes 0.25.
					// The array order is the ability index order used everywhere else.
					totalData_avg = new float[7]{avg_strength/GameHelp.totalExp,avg_consistency/GameHelp.totalExp,avg_focus/GameHelp.totalExp,avg_calmness/GameHelp.totalExp,avg_control/GameHelp.totalExp,avg_handling/GameHelp.totalExp,avg_meditation/GameHelp.totalExp};
					totalData_max = new float[7]{max_strength/GameHelp.totalExp,max_consistency/GameHelp.totalExp,max_focus/GameHelp.totalExp,max_calmness/GameHelp.totalExp,max_control/GameHelp.totalExp,max_handling/GameHelp.totalExp,max_meditation/GameHelp.totalExp};
					totalData_user = new float[7]{user_strength/GameHelp.totalExp,user_consistency/GameHelp.totalExp,user_focus/GameHelp.totalExp,user_calmness/GameHelp.totalExp,user_control/GameHelp.totalExp,user_handling/GameHelp.totalExp,user_meditation/GameHelp.totalExp};
					
					SetTotalBrainData(TotalDataInfo.sliderType.avg,totalData_avg);
					SetTotalBrainData(TotalDataInfo.sliderType.max,totalData_max);
					SetTotalBrainData(TotalDataInfo.sliderType.user,totalData_user);
					
					// SetAdvice runs after the three slider calls and reads the same arrays; it
					// changes none of them.
					SetAdvice(totalData_user,totalData_avg,totalData_max,adviceLabel);
				}
				else
				{
					ShowTip(msg,true);
				}
				if(loading != null)
				{
					Destroy(loading);
				}
			}
			catch (System.Exception ex)
			{
				Debug.Log ("脑力光谱综合统计抛出异常 : "+ex.Message );
				// Only a parse failure wires the tip's button to BackToMenu, which leaves this
				// screen. The other error paths just show the message.
				ShowTip(Localization.Get("webErrorTip"),true,new EventDelegate(BackToMenu));
				if(loading != null)
				{
					Destroy(loading);
				}
			}
		}
		else
		{
			ShowTip(web.error,true);
			if(loading != null)
			{
				Destroy(loading);
			}
		}
	}
		
		
		
		/// <summary>
		/// This passes one of the three series to the TotalDataInfo component on the totals panel.
		/// datatype tells it whether the values are averages, maxima or the user's own.
		/// </summary>
		void SetTotalBrainData(TotalDataInfo.sliderType datatype,float[] data)
		{
			Panel_TotalData.GetComponent<TotalDataInfo>().SetData(datatype,data);
		}

		//选择单项脑力光谱
		public void ClickBrainData()
		{
			// This moves the highlight on the totals panel to the clicked ability button. The old
			// button hides its sprite and turns grey (80,80,80). The new button shows its sprite
			// and takes that ability's colour. Clicking the button that is already highlighted
			// changes nothing.
			if(UICamera.currentTouch.current != curClickBrainObj)
			{
				// Button names are Button_ followed by the ability. Dropping the first seven
				// characters leaves the ability, so Button_focus gives focus.
				string clickObjName = UICamera.currentTouch.current.name.Substring(7);


				// The old highlight is cleared before the switch. A name that matches no case
				// leaves no button highlighted, while curClickBrainObj still points to the old
				// button.
				curClickBrainObj.transform.FindChild("Sprite").gameObject.SetActive(false);
				curClickBrainObj.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(80f/255f,80f/255f,80f/255f);
				
				switch(clickObjName)
				{
				case"strength":
					curClickBrainObj  = UICamera.currentTouch.current;
					curClickBrainObj.transform.FindChild("Sprite").gameObject.SetActive(true);
					curClickBrainObj.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(255f/255f,92f/255f,108f/255f);
					break;
				case"consistency":
					curClickBrainObj  = UICamera.currentTouch.current;
					curClickBrainObj.transform.FindChild("Sprite").gameObject.SetActive(true);
					curClickBrainObj.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(247f/255f,136f/255f,92f/255f);
					break;
				case"focus":
					curClickBrainObj  = UICamera.currentTouch.current;
					curClickBrainObj.transform.FindChild("Sprite").gameObject.SetActive(true);
					curClickBrainObj.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(246f/255f,218f/255f,103f/255f);
					break;
				case"calmness":
					curClickBrainObj  = UICamera.currentTouch.current;
					curClickBrainObj.transform.FindChild("Sprite").gameObject.SetActive(true);
					curClickBrainObj.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(134f/255f,197f/255f,125f/255f);
					break;
				case"control":
					curClickBrainObj  = UICamera.currentTouch.current;
					curClickBrainObj.transform.FindChild("Sprite").gameObject.SetActive(true);
					curClickBrainObj.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(67f/255f,171f/255f,233f/255f);
					break;
				case"handling":
					curClickBrainObj  = UICamera.currentTouch.current;
					curClickBrainObj.transform.FindChild("Sprite").gameObject.SetActive(true);
					curClickBrainObj.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(87f/255f,110f/255f,206f/255f);
					break;
				case"meditation":
					curClickBrainObj  = UICamera.currentTouch.current;
					curClickBrainObj.transform.FindChild("Sprite").gameObject.SetActive(true);
					curClickBrainObj.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(172f/255f,116f/255f,172f/255f);
					break;
				default:
					break;
				}
			}
		}


		/// <summary>
		/// This builds the advice text and picks the app textures from the user, average and
		/// maximum fractions. All three arrays must have length seven and use ability order. Among
		/// values below average, the lowest gives a lowerAvg line. Among values above the maximum,
		/// the highest gives a higherMax line. Counts of values below and above average add a
		/// leading tip. If all seven lie between average and maximum, lines from the total tables
		/// are used instead.
		/// </summary>
		void SetAdvice(float[] userData,float[] avgData,float[] maxData,UILabel tipLabel)
		{
			// Row i of each table is the text for ability i; the key numbers 1 to 7 run in ability
			// order.
			string[] lowerAvg_advice = {Localization.Get("lowerAvg1"),Localization.Get("lowerAvg2"),Localization.Get("lowerAvg3"),Localization.Get("lowerAvg4"),Localization.Get("lowerAvg5"),Localization.Get("lowerAvg6"),Localization.Get("lowerAvg7")};
			string[] higherMax_advice = {Localization.Get("higherMax1"),Localization.Get("higherMax2"),Localization.Get("higherMax3"),Localization.Get("higherMax4"),Localization.Get("higherMax5"),Localization.Get("higherMax6"),Localization.Get("higherMax7")};
			string[] totalLowerAvg_advice = {Localization.Get("totalLowerAvg1"),Localization.Get("totalLowerAvg2"),Localization.Get("totalLowerAvg3"),Localization.Get("totalLowerAvg4"),Localization.Get("totalLowerAvg5"),Localization.Get("totalLowerAvg6"),Localization.Get("totalLowerAvg7")};
			string[] totalHigherMax_advice = {Localization.Get("totalHigherMax1"),Localization.Get("totalHigherMax2"),Localization.Get("totalHigherMax3"),Localization.Get("totalHigherMax4"),Localization.Get("totalHigherMax5"),Localization.Get("totalHigherMax6"),Localization.Get("totalHigherMax7")};



			int inAvgMax_num=0,lowerAvg_num=0,higherAvg_num=0;
			string adviceTip="";
			string higherMax_advice_openTip="",totalHigherMax_advice_openTip="",lowerAvg_advice_openTip="";
			List<float> higherList = new List<float>();
			List<float> lowerList = new List<float>();
			List<float> allList = new List<float>();


			// Because the list is rebuilt on every call, index i of adviceApp_brainData is always
			// the texture set for ability i, in the same order as the data arrays.
			adviceApp_brainData.Clear ();
			adviceApp_brainData.Add (strengthApp);
			adviceApp_brainData.Add (consistencyApp);
			adviceApp_brainData.Add (focusApp);
			adviceApp_brainData.Add (calmnessApp);
			adviceApp_brainData.Add (controlApp);
			adviceApp_brainData.Add (handlingApp);
			adviceApp_brainData.Add (meditation);
					
			// allList keeps the original order so that IndexOf can turn a value back into its
			// ability index. Equal values map to the first ability that has them. If strength and
			// focus are both 0.2 and 0.2 is the lowest, strength is picked.
			for(int i=0;i<userData.Length;i++)
			{
				allList.Add (userData[i]);
			}
			// One pass counts three groups: below average, above average, and between average and
			// maximum inclusive. A value equal to its average counts neither as lower nor as
			// higher, so lower plus higher is at most seven.
			for(int i=0;i<userData.Length;i++)
			{
				if(userData[i]<avgData[i])
				{
					lowerAvg_num ++;
					lowerList.Add (userData[i]);
				}
				
				// The sort runs inside the loop, so the list is ascending after each step. Only
				// the state after the last step matters, when lowerList[0] is the smallest value
				// below average.
				lowerList.Sort();
				if(lowerList.Count>0)
					lowerAvg_advice_openTip = lowerAvg_advice[allList.IndexOf(lowerList[0])];
				
				if(userData[i]>avgData[i])
				{
					higherAvg_num ++;
				}
				
				if(userData[i]>maxData[i])
				{
					higherList.Add (userData[i]);
				}
				// higherList is ascending as well, so its last element is the largest value above
				// the maximum.
				higherList.Sort();
				if(higherList.Count > 0)
					higherMax_advice_openTip = higherMax_advice[allList.IndexOf(higherList[higherList.Count-1])];
				
				//大于平均值，小于最高值
				if(userData[i]>=avgData[i] && userData[i]<=maxData[i])
				{
					inAvgMax_num++;
				}
			}
			Debug.Log ("大于平均值，小于最大值 num == "+inAvgMax_num);



			// At most one of these two conditions can hold, because both counts reaching four
			// would need eight abilities. When neither holds, adviceTip stays empty.
			if(lowerAvg_num >= 4)
			{
				adviceTip = Localization.Get("moreHigherAvg");
			}
			if(higherAvg_num >= 4)
			{
				adviceTip = Localization.Get("moreLowerAvg");
			}

			// All seven values within [average, maximum] means none is below average or above
			// maximum. Both lists are then empty and both tips are still empty at this point. The
			// lowest and highest user values then choose lines from the total tables, and the
			// textures come from the lowest ability.
			if(inAvgMax_num == brainAbilityCount)
			{
				List<float> IAM_data = new List<float>();
				for(int i=0;i<userData.Length;i++)
				{
					IAM_data.Add (userData[i]);
				}
				IAM_data.Sort();
				
				int lowerIndex = allList.IndexOf(IAM_data[0]);
				int higherIndex = allList.IndexOf(IAM_data[userData.Length-1]);
				
				if(string.IsNullOrEmpty(higherMax_advice_openTip))
				{
					higherMax_advice_openTip = totalHigherMax_advice[higherIndex];
				}
				if(string.IsNullOrEmpty(lowerAvg_advice_openTip))
				{
					lowerAvg_advice_openTip = totalLowerAvg_advice [lowerIndex];
					Debug.Log ("大于平均值，小于最高值 lower");

					for(int i=0;i<adviceApp.Length;i++)
					{
						adviceApp[i].mainTexture = adviceApp_brainData[lowerIndex][i];
					}
				}
			}


			// When some value is below average, the textures come from the lowest such ability. If
			// nothing is below average and not all seven are in range, the textures keep whatever
			// the previous call set.
			if(!string.IsNullOrEmpty (lowerAvg_advice_openTip) && lowerList.Count > 0)
			{
				Debug.Log ("小于平均值， lower");

				for(int i=0;i<adviceApp.Length;i++)
				{
					adviceApp[i].mainTexture = adviceApp_brainData[allList.IndexOf(lowerList[0])][i];
				}
			}


			// Example with every average 0.3 and every maximum 0.6, and user values
			// [0.2,0.4,0.1,0.5,0.7,0.35,0.45]. Focus, at 0.1, is the lowest below average, giving
			// lowerAvg3 and the focusApp textures. Control, at 0.7, is the only value above its
			// maximum, giving higherMax5. Five values exceed their average, so the moreLowerAvg
			// text leads. The label joins these in that order and ends with adviceTip.
			tipLabel.text = adviceTip + higherMax_advice_openTip + lowerAvg_advice_openTip + Localization.Get("adviceTip");
		}


		/// <summary>
		/// This hides the main panel and opens the explanation page. The page is created once, and
		/// its back button calls ShowBrainDataPanel, which shows the main panel again. Later calls
		/// only hide the main panel and create nothing new.
		/// </summary>
		public void ClickBrainDataTip()
		{
			brainDataPanel.SetActive(false);
			if(brainDataTipPanel == null)
			{
				brainDataTipPanel = Instantiate(prefabBrainTip) as GameObject;
				brainDataTipPanel.GetComponent<BrainDataTip>().button_back.onClick.Add(new EventDelegate(ShowBrainDataPanel));
			}
		}
		void ShowBrainDataPanel()
		{
			brainDataPanel.SetActive(true);
		}

		#region  脑力光谱 数据获取及创建
		/// <summary>
		/// This switches to the ability tab and always lands on the year view, fetching the year
		/// data on its first visit.
		/// </summary>
		public void ClickBrainAbility()
		{
			Panel_TotalData.SetActive(false);
			Panel_brainAbility.SetActive(true);
			Panel_ranked.SetActive(false);
			gameobject_ranked.SetActive(false);
			Button_TotalData.transform.FindChild("Texture_BG").GetComponent<UITexture>().color = new Color(1f,1f,1f,77f/255f);
			Button_brainAbility.transform.FindChild("Texture_BG").GetComponent<UITexture>().color = new Color(1f,1f,1f,1f);
			Button_ranked.transform.FindChild("Texture_BG").GetComponent<UITexture>().color = new Color(1f,1f,1f,77f/255f);
			
			ClickYear ();
		}

		/// <summary>
		/// Awake runs before Start, so all four period grids are built before the first tab opens.
		/// Every later lookup of item0 to item6 and item_DataPanel0 to item_DataPanel6 depends on
		/// these four calls.
		/// </summary>
		void Awake()
		{
			if(Localization.language != "Chinese")
			{
				shareButton.SetActive(false);
			}
			else
			{
				shareButton.SetActive(false);
			}
				// The item and panel fields passed here are still null. That is the condition
				// InitLine needs in order to build a grid's rows.
				InitLine(yearItem,yearItem_dataPanel,grid_year,prefab_yearItem,prefab_yearItem_dataPanel);
				InitLine(monthItem,monthItem_dataPanel,grid_month,prefab_monthItem,prefab_monthItem_dataPanel);
				InitLine(weekItem,weekItem_dataPanel,grid_week,prefab_weekItem,prefab_weekItem_dataPanel);
				InitLine(dayItem,dayItem_dataPanel,grid_day,prefab_dayItem,prefab_dayItem_dataPanel);
		}

		/// <summary>
		/// This opens the totals tab, which also starts the first fetch.
		/// </summary>
		void Start()
		{
			ClickTotalBrainData();
		}


		/// <summary>
		/// This shows the year view. The first call fetches the data. Later calls collapse a detail
		/// panel left open in this grid, reposition the grid and spring the scroll panel back to
		/// the top. The other three period handlers follow the same pattern.
		/// </summary>
		public void ClickYear()
		{
			yearObj.SetActive(true);
			monthObj.SetActive(false);
			weekObj.SetActive(false);
			dayObj.SetActive(false);

			yearButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f);
			monthButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);
			weekButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);
			dayButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);

			if(!openedYearData)
			{
				GetYearBrainData();
			}
			else
			{
				// beforeDatatPanel can belong to another grid. In that case only this grid's
				// position and scroll are reset, and the panel elsewhere stays open. With no panel
				// ever opened, nothing is reset.
				if(beforeDatatPanel != null)
				{
					if(beforeDatatPanel.transform.parent.name == "Grid_year")
					{
						beforeDatatPanel.SetActive(false);
						beforeDatatPanel.transform.parent.GetComponent<UIGrid>().Reposition();
					}
					grid_year.transform.localPosition = Vector3.zero;
					SpringPanel.Begin(grid_year.transform.parent.GetComponent<UIPanel>().gameObject,Vector3.zero,13f).strength = 8f;
				}
			}
		}
		
		void GetYearBrainData()
		{

			StartCoroutine(YearBrainData());

		}
		
		/// <summary>
		/// This fetches the year statistics and fills the year grid. The chart goes through
		/// SetBrainData, the app gains through SetAppData and the experience through SetExpInfo, in
		/// that order. openedYearData becomes true only after all three have run.
		/// </summary>
		IEnumerator YearBrainData()
		{

			string tokenStr = PlayerPrefs.GetString ("Token");
			
			string randomStr = BackgroundFunction.CreateRandomString ();
			
			string timestamp = BackgroundFunction.CreateTimestamp ().ToString ();
			
			string signatureStr = BackgroundFunction.CreateSignature (tokenStr, randomStr, timestamp);
			

			string url = GameKey.url_yearBrainData + "?token="+tokenStr+"&nonce="+randomStr+"&timestamp="+timestamp+"&signature="+signatureStr;

			if(loading == null)
			{
				loading = Instantiate(GameController.instance.prefab_webLoading) as GameObject;
			}

			WWW web = new WWW (url);
			yield return web;

			Debug.Log ("脑力光谱用户年统计 web.text = "+web.text);

			if (web.error==null) 
			{
				try
				{
					JSONObject jo = JSONObject.Parse(web.text);
					
					int code = int.Parse(jo["code"].ToString());

					string msg = jo["msg"].Str;

					if(code == 0)
					{
						Boomlagoon.JSON.JSONArray ja = Boomlagoon.JSON.JSONArray.Parse (jo["avg_data"].ToString());
						brainData_year_avg.Clear();
						
						// One entry per month so far is read, so in May the first five entries of
						// avg_data and sum_data are used. A reply with fewer entries throws on
						// indexing and ends in the catch.
						DateTime day = System.DateTime.Today;
						int monthInYear = day.Month;			//今天是今年的第几个月
						
						// An empty avg_data leaves the average series empty. SetBrainData then
						// takes each axis maximum from the user values alone.
						if(ja.Length > 0)
						{

							for(int i=0;i<monthInYear;i++)
							{
								Boomlagoon.JSON.JSONValue jv = ja[i];
								// These values are checked only for an empty string; any other
								// text must parse as float, or the block ends in the catch.
								if(!string.IsNullOrEmpty(jv.Obj["avg_strength"].ToString()))
								{
									brainData.strength = float.Parse(jv.Obj["avg_strength"].ToString());
								}
								else
								{
									brainData.strength = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_consistency"].ToString()))
								{
									brainData.consistency = float.Parse(jv.Obj["avg_consistency"].ToString());
								}
								else
								{
									brainData.consistency = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_focus"].ToString()))
								{
									brainData.focus = float.Parse(jv.Obj["avg_focus"].ToString());
								}
								else
								{
									brainData.focus = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_calmness"].ToString()))
								{
									brainData.calmness = float.Parse(jv.Obj["avg_calmness"].ToString());
								}
								else
								{
									brainData.calmness = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_control"].ToString()))
								{
									brainData.control = float.Parse(jv.Obj["avg_control"].ToString());
								}
								else
								{
									brainData.control = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_handling"].ToString()))
								{
									brainData.handling = float.Parse(jv.Obj["avg_handling"].ToString());
								}
								else
								{
									brainData.handling = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_meditation"].ToString()))
								{
									brainData.meditation = float.Parse(jv.Obj["avg_meditation"].ToString());
								}
								else
								{
									brainData.meditation = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["month"].ToString()))
								{
									brainData.month = float.Parse(jv.Obj["month"].ToString());
								}
								else
								{
									brainData.month = 0;
								}
								
								brainData_year_avg.Add(brainData);
							}
						}
						
						
						// sum_data holds the user's own values per month and is read the same way.
						// This list feeds series 0 of each chart, and the average list feeds
						// series 1.
						Boomlagoon.JSON.JSONArray jy = Boomlagoon.JSON.JSONArray.Parse (jo["sum_data"].ToString());
						brainData_year.Clear();
						
						
						if(jy.Length > 0)
						{

							for(int i=0;i<monthInYear;i++)
							{
								Boomlagoon.JSON.JSONValue jv = jy[i];
								if(!string.IsNullOrEmpty(jv.Obj["sum_strength"].ToString()))
								{
									brainData.strength = float.Parse(jv.Obj["sum_strength"].ToString());
								}
								else
								{
									brainData.strength = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_consistency"].ToString()))
								{
									brainData.consistency = float.Parse(jv.Obj["sum_consistency"].ToString());
								}
								else
								{
									brainData.consistency = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_focus"].ToString()))
								{
									brainData.focus = float.Parse(jv.Obj["sum_focus"].ToString());
								}
								else
								{
									brainData.focus = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_calmness"].ToString()))
								{
									brainData.calmness = float.Parse(jv.Obj["sum_calmness"].ToString());
								}
								else
								{
									brainData.calmness = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_control"].ToString()))
								{
									brainData.control = float.Parse(jv.Obj["sum_control"].ToString());
								}
								else
								{
									brainData.control = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_handling"].ToString()))
								{
									brainData.handling = float.Parse(jv.Obj["sum_handling"].ToString());
								}
								else
								{
									brainData.handling = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_meditation"].ToString()))
								{
									brainData.meditation = float.Parse(jv.Obj["sum_meditation"].ToString());
								}
								else
								{
									brainData.meditation = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["month"].ToString()))
								{
									brainData.month = float.Parse(jv.Obj["month"].ToString());
								}
								else
								{
									brainData.month = 0;
								}
								
								brainData_year.Add(brainData);
							}
						}
						
						// Each app_data entry names the leading app for each ability and its gain.
						// An empty name becomes the unknowApp text. The entry's position becomes
						// its display slot in SetAppData, and slots 0 to 3 exist.
						Boomlagoon.JSON.JSONArray ja_appdata = Boomlagoon.JSON.JSONArray.Parse (jo["app_data"].ToString());
						appData_year.Clear();
						
						for(int i=0;i<ja_appdata.Length;i++)
						{
							Boomlagoon.JSON.JSONValue jv = ja_appdata[i];
							if(!string.IsNullOrEmpty(jv.Obj["strength_app"].Str))
							{
								appData.strength_appName = jv.Obj["strength_app"].Str;
							}
							else
							{
								appData.strength_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["consistency_app"].Str))
							{
								appData.consistency_appName = jv.Obj["consistency_app"].Str;
							}
							else
							{
								appData.consistency_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["focus_app"].Str))
							{
								appData.focus_appName = jv.Obj["focus_app"].Str;
							}
							else
							{
								appData.focus_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["calmness_app"].Str))
							{
								appData.calmness_appName = jv.Obj["calmness_app"].Str;
							}
							else
							{
								appData.calmness_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["control_app"].Str))
							{
								appData.control_appName = jv.Obj["control_app"].Str;
							}
							else
							{
								appData.control_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["handling_app"].Str))
							{
								appData.handling_appName = jv.Obj["handling_app"].Str;
							}
							else
							{
								appData.handling_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["meditation_app"].Str))
							{
								appData.meditation_appName = jv.Obj["meditation_app"].Str;
							}
							else
							{
								appData.meditation_appName = Localization.Get("unknowApp");
							}
							
							// Gains are parsed as float and truncated toward zero before storage,
							// so 12.9 becomes 12 and -0.5 becomes 0.
							if(!string.IsNullOrEmpty(jv.Obj["app_strength"].ToString()))
							{
								appData.app_strength = (int)float.Parse(jv.Obj["app_strength"].ToString());
							}
							else
							{
								appData.app_strength = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_consistency"].ToString()))
							{
								appData.app_consistency = (int)float.Parse(jv.Obj["app_consistency"].ToString());
							}
							else
							{
								appData.app_consistency = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_focus"].ToString()))
							{
								appData.app_focus = (int)float.Parse(jv.Obj["app_focus"].ToString());
							}
							else
							{
								appData.app_focus = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_calmness"].ToString()))
							{
								appData.app_calmness = (int)float.Parse(jv.Obj["app_calmness"].ToString());
							}
							else
							{
								appData.app_calmness = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_control"].ToString()))
							{
								appData.app_control = (int)float.Parse(jv.Obj["app_control"].ToString());
							}
							else
							{
								appData.app_control = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_handling"].ToString()))
							{
								appData.app_handling = (int)float.Parse(jv.Obj["app_handling"].ToString());
							}
							else
							{
								appData.app_handling = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_meditation"].ToString()))
							{
								appData.app_meditation = (int)float.Parse(jv.Obj["app_meditation"].ToString());
							}
							else
							{
								appData.app_meditation = 0;
							}
							
							
							appData_year.Add(appData);
							
						}

						// other_app is refilled only when there are two or more app entries. With
						// fewer, it keeps the previous values, and SetAppData does not read it in
						// that case.
						if(appData_year.Count >1)
						{
							string[] keyName_otherAPP = {"other_app_strength","other_app_consistency","other_app_focus","other_app_calmness","other_app_control","other_app_handling","other_app_meditation"};
							other_app = new float[brainAbilityCount];
							for(int i=0;i<other_app.Length;i++)
							{
								if(jo[keyName_otherAPP[i]] != null)
								{
									if(!string.IsNullOrEmpty(jo[keyName_otherAPP[i]].ToString()) && jo[keyName_otherAPP[i]].ToString()!="null")
									{
										other_app[i] = float.Parse(jo[keyName_otherAPP[i]].ToString());
									}
									else
									{
										other_app[i] = 0;
									}
								}
								else
								{
									other_app[i] = 0;
								}
							}
						}

						// The total_* keys give the running experience per ability. Each key falls
						// back to 0 when it is missing, empty or null, so the arrays always have
						// seven entries.
						string[] keyName_totalExp = {"total_strength","total_consistency","total_focus","total_calmness","total_control","total_handling","total_meditation"};
						totalExp = new float[brainAbilityCount];
						for(int i=0;i<keyName_totalExp.Length;i++)
						{
							if(jo[keyName_totalExp[i]] != null)
							{
								if(!string.IsNullOrEmpty(jo[keyName_totalExp[i]].ToString()) && jo[keyName_totalExp[i]].ToString()!="null")
								{
									totalExp[i] = float.Parse(jo[keyName_totalExp[i]].ToString());
								}
								else
								{
									totalExp[i] = 0;
								}
							}
							else
							{
								totalExp[i] = 0;
							}
						}
						
						// The year_total_* keys give this period's gain. Only this prefix differs
						// between the four period coroutines: year_, month_, week_ or day_.
						string[] keyName_addExp = {"year_total_strength","year_total_consistency","year_total_focus","year_total_calmness","year_total_control","year_total_handling","year_total_meditation"};
						addExp = new float[brainAbilityCount];
						for(int i=0;i<keyName_addExp.Length;i++)
						{
							if(jo[keyName_addExp[i]] != null)
							{
								if(!string.IsNullOrEmpty(jo[keyName_addExp[i]].ToString()) && jo[keyName_addExp[i]].ToString()!="null")
								{
									addExp[i] = float.Parse(jo[keyName_addExp[i]].ToString());
								}
								else
								{
									addExp[i] = 0;
								}
							}
							else
							{
								addExp[i] = 0;
							}
						}

						// SetAppData reads the addExp field filled just above, so these calls must
						// follow the parsing. SetExpInfo sets the bars and the level labels.
						SetBrainData(grid_year,brainData_year,brainData_year_avg);
						SetAppData(grid_year,appData_year);
						SetExpInfo(grid_year,totalExp,addExp);

						if(loading != null)
						{
							Destroy(loading);
						}
						// The flag is set last, so an exception anywhere above leaves it false and
						// the next ClickYear fetches again.
						openedYearData = true;
					}
					else
					{
						Debug.Log("年统计 数据获取错误 code = "+code+"   msg = "+msg);
						ShowTip(msg,true);
						if(loading != null)
						{
							// DestroyImmediate removes the overlay at once rather than at the end
							// of the frame. The totals and ranking coroutines use Destroy.
							DestroyImmediate(loading);
						}
					}
				}
				catch (System.Exception ex)
				{
					Debug.Log ("脑力光谱用户年统计 抛出异常 : "+ex.Message );
					// A parse failure shows the generic webErrorTip text, not the server's msg.
					ShowTip(Localization.Get("webErrorTip"),true);
					if(loading != null)
					{
						DestroyImmediate(loading);
					}
				}
			}
			else
			{
				Debug.Log ("脑力光谱用户年统计 web error : "+web.error);
				
				ShowTip(web.error,true);
				if(loading != null)
				{
					DestroyImmediate(loading);
				}
				
			}
		}
		
		/// <summary>
		/// This follows the same flow as ClickYear for the month grid and its flag.
		/// </summary>
		public void ClickMonth()
		{
			yearObj.SetActive(false);
			monthObj.SetActive(true);
			weekObj.SetActive(false);
			dayObj.SetActive(false);
			
			yearButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);
			monthButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f);
			weekButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);
			dayButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);

			if(!openedMonthData)
			{
				GetMonthBrainData();
			}
			else
			{
				if(beforeDatatPanel != null)
				{
					if(beforeDatatPanel.transform.parent.name == "Grid_month")
					{
						beforeDatatPanel.SetActive(false);
						beforeDatatPanel.transform.parent.GetComponent<UIGrid>().Reposition();
					}
					grid_month.transform.localPosition = Vector3.zero;
					SpringPanel.Begin(grid_month.transform.parent.GetComponent<UIPanel>().gameObject,Vector3.zero,13f).strength = 8f;
				}
			}
		}


		void GetMonthBrainData()
		{
			
			StartCoroutine(MonthBrainData());
		}
		/// <summary>
		/// This works like YearBrainData, but the number of weeks comes from the reply itself.
		/// weekInMonth becomes the length of avg_data, and that value later chooses between the two
		/// month charts.
		/// </summary>
		IEnumerator MonthBrainData()
		{
			
			if(loading == null)
			{
				loading = Instantiate(GameController.instance.prefab_webLoading) as GameObject;
			}
			
			string tokenStr = PlayerPrefs.GetString ("Token");
			
			string randomStr = BackgroundFunction.CreateRandomString ();
			
			string timestamp = BackgroundFunction.CreateTimestamp ().ToString ();
			
			string signatureStr = BackgroundFunction.CreateSignature (tokenStr, randomStr, timestamp);
			
			string url = GameKey.url_monthBrainData + "?token="+tokenStr+"&nonce="+randomStr+"&timestamp="+timestamp+"&signature="+signatureStr;

			
			WWW web = new WWW (url);
			yield return web;

			Debug.Log ("脑力光谱用户月统计 web.text = "+web.text);

			if (web.error==null) 
			{
				try
				{
					JSONObject jo = JSONObject.Parse(web.text);
					
					int code = int.Parse(jo["code"].ToString());

					string msg = jo["msg"].Str;

					if(code == 0)
					{
						Boomlagoon.JSON.JSONArray ja = Boomlagoon.JSON.JSONArray.Parse (jo["avg_data"].ToString());
						brainData_month_avg.Clear();
						weekInMonth = ja.Length;

						if(ja.Length > 0)
						{
							for(int i=0;i<weekInMonth;i++)
							{
								Boomlagoon.JSON.JSONValue jv = ja[i];
								// Here a missing key gives 0 instead of throwing. An empty string
								// is still passed to float.Parse, which throws into the catch.
								if(jv.Obj["avg_strength"] != null)
								{
									brainData.strength = float.Parse(jv.Obj["avg_strength"].ToString());
								}
								else
								{
									brainData.strength = 0;
								}
								if(jv.Obj["avg_consistency"] != null)
								{
									brainData.consistency = float.Parse(jv.Obj["avg_consistency"].ToString());
								}
								else
								{
									brainData.consistency = 0;
								}
								if(jv.Obj["avg_focus"] != null)
								{
									brainData.focus = float.Parse(jv.Obj["avg_focus"].ToString());
								}
								else
								{
									brainData.focus = 0;
								}
								if(jv.Obj["avg_calmness"] != null)
								{
									brainData.calmness = float.Parse(jv.Obj["avg_calmness"].ToString());
								}
								else
								{
									brainData.calmness = 0;
								}
								if(jv.Obj["avg_control"] != null)
								{
									brainData.control = float.Parse(jv.Obj["avg_control"].ToString());
								}
								else
								{
									brainData.control = 0;
								}
								if(jv.Obj["avg_handling"] != null)
								{
									brainData.handling = float.Parse(jv.Obj["avg_handling"].ToString());
								}
								else
								{
									brainData.handling = 0;
								}
								if(jv.Obj["avg_meditation"] != null)
								{
									brainData.meditation = float.Parse(jv.Obj["avg_meditation"].ToString());
								}
								else
								{
									brainData.meditation = 0;
								}
								// In the averages, a missing week number falls back to the entry's
								// position, so entry 0 becomes week 1. In the sums below, it falls
								// back to 0.
								if(jv.Obj["week"] != null)
								{
									brainData.week = float.Parse(jv.Obj["week"].ToString());
								}
								else
								{
									brainData.week = i+1;
								}
								
								
								brainData_month_avg.Add(brainData);
							}
						}
						
						
						Boomlagoon.JSON.JSONArray jy = Boomlagoon.JSON.JSONArray.Parse (jo["sum_data"].ToString());
						brainData_month.Clear();
						
						
						if(jy.Length > 0)
						{
							// The sum loop runs over its own length, not weekInMonth, so the two
							// series can differ in length. SetBrainData and LineLabel both accept
							// unequal counts.
							for(int i=0;i<jy.Length;i++)
							{
								Boomlagoon.JSON.JSONValue jv = jy[i];
								if(jv.Obj["sum_strength"] != null)
								{
									brainData.strength = float.Parse(jv.Obj["sum_strength"].ToString());
								}
								else
								{
									brainData.strength = 0;
								}
								if(jv.Obj["sum_consistency"] != null)
								{
									brainData.consistency = float.Parse(jv.Obj["sum_consistency"].ToString());
								}
								else
								{
									brainData.consistency = 0;
								}
								if(jv.Obj["sum_focus"] != null)
								{
									brainData.focus = float.Parse(jv.Obj["sum_focus"].ToString());
								}
								else
								{
									brainData.focus = 0;
								}
								if(jv.Obj["sum_calmness"] != null)
								{
									brainData.calmness = float.Parse(jv.Obj["sum_calmness"].ToString());
								}
								else
								{
									brainData.calmness = 0;
								}
								if(jv.Obj["sum_control"] != null)
								{
									brainData.control = float.Parse(jv.Obj["sum_control"].ToString());
								}
								else
								{
									brainData.control = 0;
								}
								if(jv.Obj["sum_handling"] != null)
								{
									brainData.handling = float.Parse(jv.Obj["sum_handling"].ToString());
								}
								else
								{
									brainData.handling = 0;
								}
								if(jv.Obj["sum_meditation"] != null)
								{
									brainData.meditation = float.Parse(jv.Obj["sum_meditation"].ToString());
								}
								else
								{
									brainData.meditation = 0;
								}
								if(jv.Obj["week"] != null)
								{
									brainData.week = float.Parse(jv.Obj["week"].ToString());
								}
								else
								{
									brainData.week = 0;
								}

								Debug.Log ("brainData.focus = "+brainData.focus);
								
								
								brainData_month.Add(brainData);
							}
						}
						


						Boomlagoon.JSON.JSONArray ja_appdata = Boomlagoon.JSON.JSONArray.Parse (jo["app_data"].ToString());
						appData_month.Clear();
						
						for(int i=0;i<ja_appdata.Length;i++)
						{
							Boomlagoon.JSON.JSONValue jv = ja_appdata[i];
							if(!string.IsNullOrEmpty(jv.Obj["strength_app"].Str))
							{
								appData.strength_appName = jv.Obj["strength_app"].Str;
							}
							else
							{
								appData.strength_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["consistency_app"].Str))
							{
								appData.consistency_appName = jv.Obj["consistency_app"].Str;
							}
							else
							{
								appData.consistency_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["focus_app"].Str))
							{
								appData.focus_appName = jv.Obj["focus_app"].Str;
							}
							else
							{
								appData.focus_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["calmness_app"].Str))
							{
								appData.calmness_appName = jv.Obj["calmness_app"].Str;
							}
							else
							{
								appData.calmness_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["control_app"].Str))
							{
								appData.control_appName = jv.Obj["control_app"].Str;
							}
							else
							{
								appData.control_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["handling_app"].Str))
							{
								appData.handling_appName = jv.Obj["handling_app"].Str;
							}
							else
							{
								appData.handling_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["meditation_app"].Str))
							{
								appData.meditation_appName = jv.Obj["meditation_app"].Str;
							}
							else
							{
								appData.meditation_appName = Localization.Get("unknowApp");
							}
							
							
							
							if(!string.IsNullOrEmpty(jv.Obj["app_strength"].ToString()))
							{
								appData.app_strength = (int)float.Parse(jv.Obj["app_strength"].ToString());
							}
							else
							{
								appData.app_strength = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_consistency"].ToString()))
							{
								appData.app_consistency = (int)float.Parse(jv.Obj["app_consistency"].ToString());
							}
							else
							{
								appData.app_consistency = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_focus"].ToString()))
							{
								appData.app_focus = (int)float.Parse(jv.Obj["app_focus"].ToString());
							}
							else
							{
								appData.app_focus = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_calmness"].ToString()))
							{
								appData.app_calmness = (int)float.Parse(jv.Obj["app_calmness"].ToString());
							}
							else
							{
								appData.app_calmness = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_control"].ToString()))
							{
								appData.app_control = (int)float.Parse(jv.Obj["app_control"].ToString());
							}
							else
							{
								appData.app_control = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_handling"].ToString()))
							{
								appData.app_handling = (int)float.Parse(jv.Obj["app_handling"].ToString());
							}
							else
							{
								appData.app_handling = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_meditation"].ToString()))
							{
								appData.app_meditation = (int)float.Parse(jv.Obj["app_meditation"].ToString());
							}
							else
							{
								appData.app_meditation = 0;
							}

							appData_month.Add(appData);
							
						}

						if(appData_month.Count >1)
						{
							string[] keyName_otherAPP = {"other_app_strength","other_app_consistency","other_app_focus","other_app_calmness","other_app_control","other_app_handling","other_app_meditation"};
							other_app = new float[brainAbilityCount];
							for(int i=0;i<other_app.Length;i++)
							{
								if(jo[keyName_otherAPP[i]] != null)
								{
									if(!string.IsNullOrEmpty(jo[keyName_otherAPP[i]].ToString()) && jo[keyName_otherAPP[i]].ToString()!="null")
									{
										other_app[i] = float.Parse(jo[keyName_otherAPP[i]].ToString());
									}
									else
									{
										other_app[i] = 0;
									}
								}
								else
								{
									other_app[i] = 0;
								}
							}
						}

						string[] keyName_totalExp = {"total_strength","total_consistency","total_focus","total_calmness","total_control","total_handling","total_meditation"};
						totalExp = new float[brainAbilityCount];
						for(int i=0;i<keyName_totalExp.Length;i++)
						{
							if(jo[keyName_totalExp[i]] != null)
							{
								if(!string.IsNullOrEmpty(jo[keyName_totalExp[i]].ToString()) && jo[keyName_totalExp[i]].ToString()!="null")
								{
									totalExp[i] = float.Parse(jo[keyName_totalExp[i]].ToString());
								}
								else
								{
									totalExp[i] = 0;
								}
							}
							else
							{
								totalExp[i] = 0;
							}
						}
						
						// Apart from these month_total_* gain keys and the grid, this part matches
						// the year coroutine.
						string[] keyName_addExp = {"month_total_strength","month_total_consistency","month_total_focus","month_total_calmness","month_total_control","month_total_handling","month_total_meditation"};
						addExp = new float[brainAbilityCount];
						for(int i=0;i<keyName_addExp.Length;i++)
						{
							if(jo[keyName_addExp[i]] != null)
							{
								if(!string.IsNullOrEmpty(jo[keyName_addExp[i]].ToString()) && jo[keyName_addExp[i]].ToString()!="null")
								{
									addExp[i] = float.Parse(jo[keyName_addExp[i]].ToString());
								}
								else
								{
									addExp[i] = 0;
								}
							}
							else
							{
								addExp[i] = 0;
							}
						}

						SetBrainData(grid_month,brainData_month,brainData_month_avg);
						SetAppData(grid_month,appData_month);
						SetExpInfo(grid_month,totalExp,addExp);
						
						if(loading != null)
						{
							Debug.Log ("月统计 loading 存在");
							DestroyImmediate(loading);
						}
						openedMonthData = true;
					}
					else
					{
						Debug.Log ("月统计 code = "+code+"   msg = "+msg);
						ShowTip(msg,true);
						if(loading != null)
						{
							Debug.Log ("月统计 loading 存在");
							DestroyImmediate(loading);
						}
					}
				}
				catch (System.Exception ex)
				{
					Debug.Log ("月统计 抛出异常 : "+ex.Message );
					ShowTip(Localization.Get("webErrorTip"),true);
					// Clearing the flag after an exception makes the next ClickMonth fetch again.
					openedMonthData = false;
					if(loading != null)
					{
						DestroyImmediate(loading);
					}
				}
			}
			else
			{
				Debug.Log ("月统计 web error = "+web.error);
				
				ShowTip(web.error,true);
				if(loading != null)
				{
					DestroyImmediate(loading);
				}
				
			}
		}

		/// <summary>
		/// This follows the same flow as ClickYear for the week grid.
		/// </summary>
		public void ClickWeek()
		{
			yearObj.SetActive(false);
			monthObj.SetActive(false);
			weekObj.SetActive(true);
			dayObj.SetActive(false);
			
			yearButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);
			monthButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);
			weekButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f);
			dayButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);
				
			if(!openedWeekData)
			{
				GetWeekBrainData();
			}
			else
			{
				if(beforeDatatPanel != null)
				{
					if(beforeDatatPanel.transform.parent.name == "Grid_week")
					{
						beforeDatatPanel.SetActive(false);
						beforeDatatPanel.transform.parent.GetComponent<UIGrid>().Reposition();
					}
					grid_week.transform.localPosition = Vector3.zero;
					SpringPanel.Begin(grid_week.transform.parent.GetComponent<UIPanel>().gameObject,Vector3.zero,13f).strength = 8f;
				}
			}
		}
		
		
		void GetWeekBrainData()
		{
			
			StartCoroutine(WeekBrainData());
		}
		/// <summary>
		/// This fetches the week statistics. It reads one entry per day up to today from avg_data
		/// and sum_data, then handles the app and experience data the same way as the other
		/// periods. The overlay is removed after the code check, whichever way it went.
		/// </summary>
		IEnumerator WeekBrainData()
		{
			
			if(loading == null)
			{
				loading = Instantiate(GameController.instance.prefab_webLoading) as GameObject;
			}
			
			string tokenStr = PlayerPrefs.GetString ("Token");
			
			string randomStr = BackgroundFunction.CreateRandomString ();
			
			string timestamp = BackgroundFunction.CreateTimestamp ().ToString ();
			
			string signatureStr = BackgroundFunction.CreateSignature (tokenStr, randomStr, timestamp);

				string url = GameKey.url_weekBrainData + "?token="+tokenStr+"&nonce="+randomStr+"&timestamp="+timestamp+"&signature="+signatureStr;

				Debug.Log (" 周统计  url = "+GameKey.url_yearBrainData);
				Debug.Log (" 周统计  nonce = "+randomStr);
				Debug.Log (" 周统计  timestamp = "+timestamp);
				Debug.Log (" 周统计  signature = "+signatureStr);
				
				WWW web = new WWW (url);
			yield return web;

		Debug.Log (" 周统计 web.text = "+web.text);

		if (web.error==null) 
			{
				try
				{
					JSONObject jo = JSONObject.Parse(web.text);
					
					int code = int.Parse(jo["code"].ToString());

					string msg = jo["msg"].Str;

					if(code == 0)
					{
						Boomlagoon.JSON.JSONArray ja = Boomlagoon.JSON.JSONArray.Parse (jo["avg_data"].ToString());
						brainData_week_avg.Clear();
						
						DateTime day = System.DateTime.Today;
						// The week starts on Monday: on Wednesday 3 day entries are read, and on
						// Sunday, which DayOfWeek counts as 0, all 7.
						int dayOfWeek = day.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)day.DayOfWeek;			//今天是星期几
						
						
						

						if(ja.Length > 0)
						{
							for(int i=0;i<dayOfWeek;i++)
							{
								Boomlagoon.JSON.JSONValue jv = ja[i];
								if(!string.IsNullOrEmpty(jv.Obj["avg_strength"].ToString()))
								{
									brainData.strength = float.Parse(jv.Obj["avg_strength"].ToString());
								}
								else
								{
									brainData.strength = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_consistency"].ToString()))
								{
									brainData.consistency = float.Parse(jv.Obj["avg_consistency"].ToString());
								}
								else
								{
									brainData.consistency = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_focus"].ToString()))
								{
									brainData.focus = float.Parse(jv.Obj["avg_focus"].ToString());
								}
								else
								{
									brainData.focus = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_calmness"].ToString()))
								{
									brainData.calmness = float.Parse(jv.Obj["avg_calmness"].ToString());
								}
								else
								{
									brainData.calmness = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_control"].ToString()))
								{
									brainData.control = float.Parse(jv.Obj["avg_control"].ToString());
								}
								else
								{
									brainData.control = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_handling"].ToString()))
								{
									brainData.handling = float.Parse(jv.Obj["avg_handling"].ToString());
								}
								else
								{
									brainData.handling = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_meditation"].ToString()))
								{
									brainData.meditation = float.Parse(jv.Obj["avg_meditation"].ToString());
								}
								else
								{
									brainData.meditation = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["avg_meditation"].ToString()))
								{
									brainData.day = float.Parse(jv.Obj["day"].ToString());
								}

							Debug.Log ("brainData.focus = "+brainData.focus);
								
								
								brainData_week_avg.Add(brainData);
							}
						}
						
						Boomlagoon.JSON.JSONArray jy = Boomlagoon.JSON.JSONArray.Parse (jo["sum_data"].ToString());
						brainData_week.Clear();
						
						
						// The sums use the same day count as the averages, so sum_data must also
						// hold at least that many entries.
						if(jy.Length > 0)
						{

							for(int i=0;i<dayOfWeek;i++)
							{
								Boomlagoon.JSON.JSONValue jv = jy[i];
								if(!string.IsNullOrEmpty(jv.Obj["sum_strength"].ToString()))
								{
									brainData.strength = float.Parse(jv.Obj["sum_strength"].ToString());
								}
								else
								{
									brainData.strength = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_consistency"].ToString()))
								{
									brainData.consistency = float.Parse(jv.Obj["sum_consistency"].ToString());
								}
								else
								{
									brainData.consistency = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_focus"].ToString()))
								{
									brainData.focus = float.Parse(jv.Obj["sum_focus"].ToString());
								}
								else
								{
									brainData.focus = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_calmness"].ToString()))
								{
									brainData.calmness = float.Parse(jv.Obj["sum_calmness"].ToString());
								}
								else
								{
									brainData.calmness = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_control"].ToString()))
								{
									brainData.control = float.Parse(jv.Obj["sum_control"].ToString());
								}
								else
								{
									brainData.control = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_handling"].ToString()))
								{
									brainData.handling = float.Parse(jv.Obj["sum_handling"].ToString());
								}
								else
								{
									brainData.handling = 0;
								}
								if(!string.IsNullOrEmpty(jv.Obj["sum_meditation"].ToString()))
								{
									brainData.meditation = float.Parse(jv.Obj["sum_meditation"].ToString());
								}
								else
								{
									brainData.meditation = 0;
								}
								// The day number in the sums is read without any check, so an
								// entry lacking it throws into the catch.
								brainData.day = float.Parse(jv.Obj["day"].ToString());

								Debug.Log ("brainData.focus = "+brainData.focus);
								
								
								brainData_week.Add(brainData);
							}
						}
						

						Boomlagoon.JSON.JSONArray ja_appdata = Boomlagoon.JSON.JSONArray.Parse (jo["app_data"].ToString());
						appData_week.Clear();
						
						for(int i=0;i<ja_appdata.Length;i++)
						{
							Boomlagoon.JSON.JSONValue jv = ja_appdata[i];
							if(!string.IsNullOrEmpty(jv.Obj["strength_app"].Str))
							{
								appData.strength_appName = jv.Obj["strength_app"].Str;
							}
							else
							{
								appData.strength_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["consistency_app"].Str))
							{
								appData.consistency_appName = jv.Obj["consistency_app"].Str;
							}
							else
							{
								appData.consistency_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["focus_app"].Str))
							{
								appData.focus_appName = jv.Obj["focus_app"].Str;
							}
							else
							{
								appData.focus_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["calmness_app"].Str))
							{
								appData.calmness_appName = jv.Obj["calmness_app"].Str;
							}
							else
							{
								appData.calmness_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["control_app"].Str))
							{
								appData.control_appName = jv.Obj["control_app"].Str;
							}
							else
							{
								appData.control_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["handling_app"].Str))
							{
								appData.handling_appName = jv.Obj["handling_app"].Str;
							}
							else
							{
								appData.handling_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["meditation_app"].Str))
							{
								appData.meditation_appName = jv.Obj["meditation_app"].Str;
							}
							else
							{
								appData.meditation_appName = Localization.Get("unknowApp");
							}
							
							
							
							if(!string.IsNullOrEmpty(jv.Obj["app_strength"].ToString()))
							{
								appData.app_strength = (int)float.Parse(jv.Obj["app_strength"].ToString());
							}
							else
							{
								appData.app_strength = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_consistency"].ToString()))
							{
								appData.app_consistency = (int)float.Parse(jv.Obj["app_consistency"].ToString());
							}
							else
							{
								appData.app_consistency = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_focus"].ToString()))
							{
								appData.app_focus = (int)float.Parse(jv.Obj["app_focus"].ToString());
							}
							else
							{
								appData.app_focus = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_calmness"].ToString()))
							{
								appData.app_calmness = (int)float.Parse(jv.Obj["app_calmness"].ToString());
							}
							else
							{
								appData.app_calmness = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_control"].ToString()))
							{
								appData.app_control = (int)float.Parse(jv.Obj["app_control"].ToString());
							}
							else
							{
								appData.app_control = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_handling"].ToString()))
							{
								appData.app_handling = (int)float.Parse(jv.Obj["app_handling"].ToString());
							}
							else
							{
								appData.app_handling = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_meditation"].ToString()))
							{
								appData.app_meditation = (int)float.Parse(jv.Obj["app_meditation"].ToString());
							}
							else
							{
								appData.app_meditation = 0;
							}

							
							appData_week.Add(appData);
							
						}

						if(appData_week.Count >1)
						{
							string[] keyName_otherAPP = {"other_app_strength","other_app_consistency","other_app_focus","other_app_calmness","other_app_control","other_app_handling","other_app_meditation"};
							other_app = new float[brainAbilityCount];
							for(int i=0;i<other_app.Length;i++)
							{
								if(jo[keyName_otherAPP[i]] != null)
								{
									if(!string.IsNullOrEmpty(jo[keyName_otherAPP[i]].ToString()) && jo[keyName_otherAPP[i]].ToString()!="null")
									{
										other_app[i] = float.Parse(jo[keyName_otherAPP[i]].ToString());
									}
									else
									{
										other_app[i] = 0;
									}
								}
								else
								{
									other_app[i] = 0;
								}
							}
						}

						string[] keyName_totalExp = {"total_strength","total_consistency","total_focus","total_calmness","total_control","total_handling","total_meditation"};
						totalExp = new float[brainAbilityCount];
						for(int i=0;i<keyName_totalExp.Length;i++)
						{
							if(jo[keyName_totalExp[i]] != null)
							{
								if(!string.IsNullOrEmpty(jo[keyName_totalExp[i]].ToString()) && jo[keyName_totalExp[i]].ToString()!="null")
								{
									totalExp[i] = float.Parse(jo[keyName_totalExp[i]].ToString());
								}
								else
								{
									totalExp[i] = 0;
								}
							}
							else
							{
								totalExp[i] = 0;
							}
						}
						
						string[] keyName_addExp = {"week_total_strength","week_total_consistency","week_total_focus","week_total_calmness","week_total_control","week_total_handling","week_total_meditation"};
						addExp = new float[brainAbilityCount];
						for(int i=0;i<keyName_addExp.Length;i++)
						{
							if(jo[keyName_addExp[i]] != null)
							{
								if(!string.IsNullOrEmpty(jo[keyName_addExp[i]].ToString()) && jo[keyName_addExp[i]].ToString()!="null")
								{
									addExp[i] = float.Parse(jo[keyName_addExp[i]].ToString());
								}
								else
								{
									addExp[i] = 0;
								}
							}
							else
							{
								addExp[i] = 0;
							}
						}

						SetBrainData(grid_week,brainData_week,brainData_week_avg);
						SetAppData(grid_week,appData_week);
						SetExpInfo(grid_week,totalExp,addExp);
						openedWeekData = true;
					}
					else
					{
						Debug.Log ("!!!!!!!!!周统计!!   获取数据失败    !!!!   error＝"+code+"       msg = "+msg);
						ShowTip(msg,true);
					}

					// This removal runs after both outcomes of the code check. A nonzero code
					// therefore also clears the overlay before its tip is seen.
					if(loading != null)
					{
						DestroyImmediate(loading);
					}
				}
				catch (System.Exception ex)
				{
					Debug.Log ("周统计抛出异常 : "+ex.Message );
					ShowTip(Localization.Get("webErrorTip"),true);
					if(loading != null)
					{
						DestroyImmediate(loading);
					}

					// Clearing the flag after an exception makes the next ClickWeek fetch again.
					openedWeekData = false;
				}
			}
			else
			{
				Debug.Log ("!!!!!!!!!周统计!!   web error  !!!!!!");

				ShowTip(web.error,true);
				if(loading != null)
				{
					DestroyImmediate(loading);
				}
			}
		}

		/// <summary>
		/// This follows the same flow as ClickYear for the day grid.
		/// </summary>
		public void ClickDay()
		{
			yearObj.SetActive(false);
			monthObj.SetActive(false);
			weekObj.SetActive(false);
			dayObj.SetActive(true);
			
			yearButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);
			monthButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);
			weekButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f/255f);
			dayButton.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f);

			if(!openedDayData)
			{
				GetDayBrainData();
			}
			else
			{
				if(beforeDatatPanel != null)
				{
					if(beforeDatatPanel.transform.parent.name == "Grid_day")
					{
						beforeDatatPanel.SetActive(false);
						beforeDatatPanel.transform.parent.GetComponent<UIGrid>().Reposition();
					}
					grid_day.transform.localPosition = Vector3.zero;
					SpringPanel.Begin(grid_day.transform.parent.GetComponent<UIPanel>().gameObject,Vector3.zero,13f).strength = 8f;
				}
			}
		}
		
		
		void GetDayBrainData()
		{
			
			StartCoroutine(DayBrainData());
		}
		/// <summary>
		/// This fetches the day statistics. Only app gains and experience are read, because day
		/// rows carry no chart. openedDayData is set on success and cleared again on an exception.
		/// </summary>
		IEnumerator DayBrainData()
		{
			
			if(loading == null)
			{
				loading = Instantiate(GameController.instance.prefab_webLoading) as GameObject;
			}

			string tokenStr = PlayerPrefs.GetString ("Token");
			
			string randomStr = BackgroundFunction.CreateRandomString ();
			
			string timestamp = BackgroundFunction.CreateTimestamp ().ToString ();
			
			string signatureStr = BackgroundFunction.CreateSignature (tokenStr, randomStr, timestamp);
			
			string url = GameKey.url_dayBrainData + "?token="+tokenStr+"&nonce="+randomStr+"&timestamp="+timestamp+"&signature="+signatureStr;

			Debug.Log ("日统计  url = "+GameKey.url_yearBrainData);
			Debug.Log ("日统计  nonce = "+randomStr);
			Debug.Log ("日统计  timestamp = "+timestamp);
			Debug.Log ("日统计  signature = "+signatureStr);
			
			WWW web = new WWW (url);
			yield return web;

			Debug.Log ("日统计 web.text = "+web.text);
			
			if (web.error==null) 
			{
				
				try
				{
					JSONObject jo = JSONObject.Parse(web.text);
					
					int code = int.Parse(jo["code"].ToString());

					string msg = jo["msg"].Str;

					if(code == 0)
					{
						//appData_day
						Boomlagoon.JSON.JSONArray ja_appdata = Boomlagoon.JSON.JSONArray.Parse (jo["app_data"].ToString());
						appData_day.Clear();
						
						for(int i=0;i<ja_appdata.Length;i++)
						{
							Boomlagoon.JSON.JSONValue jv = ja_appdata[i];
							if(!string.IsNullOrEmpty(jv.Obj["strength_app"].Str))
							{
								appData.strength_appName = jv.Obj["strength_app"].Str;
							}
							else
							{
								appData.strength_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["consistency_app"].Str))
							{
								appData.consistency_appName = jv.Obj["consistency_app"].Str;
							}
							else
							{
								appData.consistency_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["focus_app"].Str))
							{
								appData.focus_appName = jv.Obj["focus_app"].Str;
							}
							else
							{
								appData.focus_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["calmness_app"].Str))
							{
								appData.calmness_appName = jv.Obj["calmness_app"].Str;
							}
							else
							{
								appData.calmness_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["control_app"].Str))
							{
								appData.control_appName = jv.Obj["control_app"].Str;
							}
							else
							{
								appData.control_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["handling_app"].Str))
							{
								appData.handling_appName = jv.Obj["handling_app"].Str;
							}
							else
							{
								appData.handling_appName = Localization.Get("unknowApp");
							}
							if(!string.IsNullOrEmpty(jv.Obj["meditation_app"].Str))
							{
								appData.meditation_appName = jv.Obj["meditation_app"].Str;
							}
							else
							{
								appData.meditation_appName = Localization.Get("unknowApp");
							}
							
							
							if(!string.IsNullOrEmpty(jv.Obj["app_strength"].ToString()))
							{
								appData.app_strength = (int)float.Parse(jv.Obj["app_strength"].ToString());
							}
							else
							{
								appData.app_strength = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_consistency"].ToString()))
							{
								appData.app_consistency = (int)float.Parse(jv.Obj["app_consistency"].ToString());
							}
							else
							{
								appData.app_consistency = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_focus"].ToString()))
							{
								appData.app_focus = (int)float.Parse(jv.Obj["app_focus"].ToString());
							}
							else
							{
								appData.app_focus = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_calmness"].ToString()))
							{
								appData.app_calmness = (int)float.Parse(jv.Obj["app_calmness"].ToString());
							}
							else
							{
								appData.app_calmness = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_control"].ToString()))
							{
								appData.app_control = (int)float.Parse(jv.Obj["app_control"].ToString());
							}
							else
							{
								appData.app_control = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_handling"].ToString()))
							{
								appData.app_handling = (int)float.Parse(jv.Obj["app_handling"].ToString());
							}
							else
							{
								appData.app_handling = 0;
							}
							if(!string.IsNullOrEmpty(jv.Obj["app_meditation"].ToString()))
							{
								appData.app_meditation = (int)float.Parse(jv.Obj["app_meditation"].ToString());
							}
							else
							{
								appData.app_meditation = 0;
							}
							
							
							appData_day.Add(appData);
							
						}

						
						if(appData_day.Count >1)
						{
							string[] keyName_otherAPP = {"other_app_strength","other_app_consistency","other_app_focus","other_app_calmness","other_app_control","other_app_handling","other_app_meditation"};
							other_app = new float[brainAbilityCount];
							for(int i=0;i<other_app.Length;i++)
							{
								if(jo[keyName_otherAPP[i]] != null)
								{
									if(!string.IsNullOrEmpty(jo[keyName_otherAPP[i]].ToString()) && jo[keyName_otherAPP[i]].ToString()!="null")
									{
										other_app[i] = float.Parse(jo[keyName_otherAPP[i]].ToString());
									}
									else
									{
										other_app[i] = 0;
									}
								}
								else
								{
									other_app[i] = 0;
								}
							}
						}

						string[] keyName_totalExp = {"total_strength","total_consistency","total_focus","total_calmness","total_control","total_handling","total_meditation"};
						totalExp = new float[brainAbilityCount];
						for(int i=0;i<keyName_totalExp.Length;i++)
						{
							if(jo[keyName_totalExp[i]] != null)
							{
								if(!string.IsNullOrEmpty(jo[keyName_totalExp[i]].ToString()) && jo[keyName_totalExp[i]].ToString()!="null")
								{
									totalExp[i] = float.Parse(jo[keyName_totalExp[i]].ToString());
								}
								else
								{
									totalExp[i] = 0;
								}
							}
							else
							{
								totalExp[i] = 0;
							}
						}

						string[] keyName_addExp = {"day_total_strength","day_total_consistency","day_total_focus","day_total_calmness","day_total_control","day_total_handling","day_total_meditation"};
						addExp = new float[brainAbilityCount];
						for(int i=0;i<keyName_addExp.Length;i++)
						{
							if(jo[keyName_addExp[i]] != null)
							{
								if(!string.IsNullOrEmpty(jo[keyName_addExp[i]].ToString()) && jo[keyName_addExp[i]].ToString()!="null")
								{
									addExp[i] = float.Parse(jo[keyName_addExp[i]].ToString());
								}
								else
								{
									addExp[i] = 0;
								}
							}
							else
							{
								addExp[i] = 0;
							}
						}

						// SetBrainData is not called here, because day rows have no chart.
						SetAppData(grid_day,appData_day);
						SetExpInfo(grid_day,totalExp,addExp);
						openedDayData = true;
					}
					else
					{
						Debug.Log ("日统计 web   code = "+code+"     msg = "+msg);
						ShowTip(msg,true);
					}

					if(loading != null)
					{
						DestroyImmediate(loading);
					}
				}
				catch (System.Exception ex)
				{
					Debug.Log ("日统计 "+ex.Message );
					ShowTip(Localization.Get("webErrorTip"),true);
					openedDayData = false;
					if(loading != null)
					{
						DestroyImmediate(loading);
					}
					
				}
			}
			else
			{
				ShowTip(web.error,true);
				if(loading != null)
				{
					DestroyImmediate(loading);
				}
			}
		}





		/// <summary>
		/// This shows up to four app lines under each of the seven rows. All slots are hidden
		/// first. For each app entry k and ability i, a nonzero gain shows slot k with the app
		/// name, the gain and a bar. A zero gain shows slot 3, the no-gain slot, but only when the
		/// first entry also gave this ability nothing. An empty list puts the noAddPrecent text in
		/// slot 3 of every row.
		/// </summary>
		void SetAppData(GameObject grid,List<BrainData_appData> appData)
		{
			for(int i=0;i<brainAbilityCount;i++)
			{
				// appDataObj slots 0 to 3 are the Data1 to Data4 children of the row's panel,
				// wired by InitLine.
				int appDataObjLength = grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj.Length;
				for(int j=0;j<appDataObjLength;j++)
				{
					grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[j].SetActive(false);
				}
			}

			if(appData.Count!=0)
			{
				for(int k=0;k<appData.Count;k++)
				{
					for(int i=0;i<brainAbilityCount;i++)
					{
						switch(i)
						{
						case 0:
							if(appData[k].app_strength != 0)
							{
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].SetActive(true);
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Label").GetComponent<UILabel>().text = appData[k].strength_appName+"  ＋"+appData[k].app_strength;
								// Each bar is a share of the period gain in the addExp field. The
								// first app's bar shows its own gain, and each later bar shows the
								// first app's gain plus its own. With addExp 200 and gains of 50
								// and then 30, the bars read 0.25 and 0.4. The int gain is divided
								// by a float, so no integer truncation happens.
								if(k==0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = appData[k].app_strength/addExp[i];
								}
								else
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = (appData[0].app_strength+appData[k].app_strength)/addExp[i];
								}
							}
							else
							{
								// Slot 3 appears only when the first app gave this ability
								// nothing. This holds even while k is a later entry.
								if(appData[0].app_strength == 0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[3].SetActive(true);
								}
							}
							break;
						case 1:
							if(appData[k].app_consistency != 0)
							{
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].SetActive(true);
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Label").GetComponent<UILabel>().text = appData[k].consistency_appName+"  ＋"+appData[k].app_consistency;
								
								if(k==0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = appData[k].app_consistency/addExp[i];
								}
								else
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = (appData[0].app_consistency+appData[k].app_consistency)/addExp[i];
								}
							}
							else
							{
								if(appData[0].app_consistency == 0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[3].SetActive(true);
								}
							}
							break;
						case 2:
							if(appData[k].app_focus != 0)
							{
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].SetActive(true);
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Label").GetComponent<UILabel>().text = appData[k].focus_appName+"  ＋"+appData[k].app_focus;
								
								if(k==0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = appData[k].app_focus/addExp[i];
								}
								else
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = (appData[0].app_focus+appData[k].app_focus)/addExp[i];
								}
							}
							else
							{
								if(appData[0].app_focus == 0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[3].SetActive(true);
								}
							}
							break;
						case 3:
							if(appData[k].app_calmness != 0)
							{
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].SetActive(true);
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Label").GetComponent<UILabel>().text = appData[k].calmness_appName+"  ＋"+appData[k].app_calmness;
								
								if(k==0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = appData[k].app_calmness/addExp[i];
								}
								else
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = (appData[0].app_calmness+appData[k].app_calmness)/addExp[i];
								}
							}
							else
							{
								if(appData[0].app_calmness == 0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[3].SetActive(true);
								}
							}
							break;
						case 4:
							if(appData[k].app_control != 0)
							{
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].SetActive(true);
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Label").GetComponent<UILabel>().text = appData[k].control_appName+"  ＋"+appData[k].app_control;
								
								if(k==0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = appData[k].app_control/addExp[i];
								}
								else
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = (appData[0].app_control+appData[k].app_control)/addExp[i];
								}
							}
							else
							{
								if(appData[0].app_control == 0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[3].SetActive(true);
								}
							}
							break;
						case 5:
							if(appData[k].app_handling != 0)
							{
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].SetActive(true);
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Label").GetComponent<UILabel>().text = appData[k].handling_appName+"  ＋"+appData[k].app_handling;
								
								if(k==0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = appData[k].app_handling/addExp[i];
								}
								else
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = (appData[0].app_handling+appData[k].app_handling)/addExp[i];
								}
							}
							else
							{
								if(appData[0].app_handling == 0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[3].SetActive(true);
								}
							}
							break;
						case 6:
							if(appData[k].app_meditation != 0)
							{
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].SetActive(true);
								grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Label").GetComponent<UILabel>().text = appData[k].meditation_appName+"  ＋"+appData[k].app_meditation;
								
								if(k==0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = appData[k].app_meditation/addExp[i];
								}
								else
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[k].transform.FindChild("Sprite_exp").GetComponent<UISprite>().fillAmount = (appData[0].app_meditation+appData[k].app_meditation)/addExp[i];
								}
							}
							else
							{
								if(appData[0].app_meditation == 0)
								{
									grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[3].SetActive(true);
								}
							}
							break;
						}
					}
				}
			}
			else
			{
				for(int i=0;i<brainAbilityCount;i++)
				{
					grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[3].SetActive(true);
					grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[3].transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("noAddPrecent");
				}
			}

			// With two or more entries, slot 2 shows the other-apps gain when that gain is
			// positive and slot 3 is not showing. Its label then replaces whatever the third entry
			// wrote there.
			if(appData.Count > 1)
			{	
				Debug.Log("other_app_strength = " + other_app_strength);

				for(int i=0;i<other_app.Length;i++)
				{
					if(other_app[i] > 0 && !grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[3].activeSelf)
					{
						grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[2].SetActive(true);
						grid.transform.FindChild("item"+i).GetComponent<DataInfo>().appDataObj[2].transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("other")+"  ＋"+other_app[i];
					}
				}

			}
		}


		/// <summary>
		/// This fills each row's experience bars. A positive gain writes +gain and sets the outer
		/// bar to (total+gain)/GameHelp.totalExp. A zero gain leaves that label and bar as they
		/// were. A non-negative total writes the total, sets the inner bar to
		/// total/GameHelp.totalExp and updates the level label. Displayed numbers are truncated, so
		/// 99.7 shows 99.
		/// </summary>
		void SetExpInfo(GameObject grid,float[] totalExp,float[] addExp)
		{

			for(int i=0;i<brainAbilityCount;i++)
			{
				if(addExp[i] > 0)
				{
					grid.transform.FindChild("item"+i).GetComponent<DataInfo>().label_addExp.text = "+"+((int)(addExp[i])).ToString();
					grid.transform.FindChild("item"+i).GetComponent<DataInfo>().sprite_addExp.fillAmount = (totalExp[i]+addExp[i])/GameHelp.totalExp;
				}
				if(totalExp[i] >= 0)
				{
					grid.transform.FindChild("item"+i).GetComponent<DataInfo>().label_exp.text = ((int)(totalExp[i])).ToString();
					grid.transform.FindChild("item"+i).GetComponent<DataInfo>().sprite_totalExp.fillAmount = totalExp[i]/GameHelp.totalExp;
					LevelLabelPos(((int)(totalExp[i])).ToString(),grid.transform.FindChild("item"+i).GetComponent<DataInfo>().label_level);
				}
			}

		}


		
		/// <summary>
		/// This loads the user series (index 0) and the average series (index 1) of each ability's
		/// chart. Each chart's y-axis top becomes the larger of the two series' largest values.
		/// Points get x 0, and only their y values come from the data. For the month grid, it first
		/// picks lineGraph or lineGraph1 by weekInMonth and shows the matching x-axis object on
		/// every panel.
		/// </summary>
		void SetBrainData(GameObject grid,List<BrainData> brainData,List<BrainData> brainData_avg)
		{

			WMG_Axis_Graph[] lineGraph = new WMG_Axis_Graph[brainAbilityCount];
			if(grid.name == "Grid_month")
			{
				for(int i=0;i<brainAbilityCount;i++)
				{
					// Four weeks use the first chart and the X_Axi_month axis. Any other count
					// uses lineGraph1 and X_Axi_month (1), and the unused chart is hidden.
					if(weekInMonth  == 4)
					{
						lineGraph[i] = grid.transform.FindChild("item"+i).GetComponent<DataInfo>().lineGraph;
						grid.transform.FindChild("item"+i).GetComponent<DataInfo>().lineGraph1.gameObject.SetActive(false);
						grid.transform.FindChild("item_DataPanel"+i+"/DataObj/X_Axi_month").gameObject.SetActive(true);
						grid.transform.FindChild("item_DataPanel"+i+"/DataObj/X_Axi_month (1)").gameObject.SetActive(false);
					}
					else
					{
						lineGraph[i] = grid.transform.FindChild("item"+i).GetComponent<DataInfo>().lineGraph1;
						grid.transform.FindChild("item"+i).GetComponent<DataInfo>().lineGraph.gameObject.SetActive(false);
						grid.transform.FindChild("item_DataPanel"+i+"/DataObj/X_Axi_month").gameObject.SetActive(false);
						grid.transform.FindChild("item_DataPanel"+i+"/DataObj/X_Axi_month (1)").gameObject.SetActive(true);
					}
				}

			}
			else
			{
				for(int i=0;i<brainAbilityCount;i++)
				{
					lineGraph[i] = grid.transform.FindChild("item"+i).GetComponent<DataInfo>().lineGraph;
				}
			}

			for(int i=0;i<brainAbilityCount;i++)
			{
				// Each series gets a new point list, so values from a previous fetch of this grid
				// are dropped before the new ones are added.
				GetLineSeries(grid)[i][0].GetComponent<WMG_Series>().pointValues = new List<Vector2>();
				for(int j=0;j<brainData.Count;j++)
				{
					if(i==0)
					{
						GetLineSeries(grid)[i][0].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData[j].strength));
					}
					else if(i==1)
					{
						GetLineSeries(grid)[i][0].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData[j].consistency));
					}
					else if(i==2)
					{
						GetLineSeries(grid)[i][0].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData[j].focus));
					}
					else if(i==3)
					{
						GetLineSeries(grid)[i][0].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData[j].calmness));
					}
					else if(i==4)
					{
						GetLineSeries(grid)[i][0].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData[j].control));
					}
					else if(i==5)
					{
						GetLineSeries(grid)[i][0].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData[j].handling));
					}
					else if(i==6)
					{
						GetLineSeries(grid)[i][0].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData[j].meditation));
					}
				}
				// The averages go into series 1 the same way. Its length follows brainData_avg,
				// which may differ from the user series.
				GetLineSeries(grid)[i][1].GetComponent<WMG_Series>().pointValues = new List<Vector2>();
				for(int j=0;j<brainData_avg.Count;j++)
				{
					if(i==0)
					{
						GetLineSeries(grid)[i][1].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData_avg[j].strength));
					}
					else if(i==1)
					{
						GetLineSeries(grid)[i][1].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData_avg[j].consistency));
					}
					else if(i==2)
					{
						GetLineSeries(grid)[i][1].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData_avg[j].focus));
					}
					else if(i==3)
					{
						GetLineSeries(grid)[i][1].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData_avg[j].calmness));
					}
					else if(i==4)
					{
						GetLineSeries(grid)[i][1].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData_avg[j].control));
					}
					else if(i==5)
					{
						GetLineSeries(grid)[i][1].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData_avg[j].handling));
					}
					else if(i==6)
					{
						GetLineSeries(grid)[i][1].GetComponent<WMG_Series>().pointValues.Add(new Vector2(0,brainData_avg[j].meditation));
					}
				}
			}




			// Per-ability copies are sorted ascending, so the last element of each is its maximum.
			// The original lists stay in time order for the chart.
			List<float> strength = new List<float>(brainData.Count);
			List<float> consistency = new List<float>(brainData.Count);
			List<float> focus = new List<float>(brainData.Count);
			List<float> calmness = new List<float>(brainData.Count);
			List<float> control = new List<float>(brainData.Count);
			List<float> handling = new List<float>(brainData.Count);
			List<float> meditation = new List<float>(brainData.Count);
			
			List<float> strength_avg = new List<float>(brainData_avg.Count);
			List<float> consistency_avg = new List<float>(brainData_avg.Count);
			List<float> focus_avg = new List<float>(brainData_avg.Count);
			List<float> calmness_avg = new List<float>(brainData_avg.Count);
			List<float> control_avg = new List<float>(brainData_avg.Count);
			List<float> handling_avg = new List<float>(brainData_avg.Count);
			List<float> meditation_avg = new List<float>(brainData_avg.Count);
			
			
			
			for(int i=0;i<brainData.Count;i++)
			{
				strength.Add (brainData[i].strength);
				consistency.Add (brainData[i].consistency);
				focus.Add (brainData[i].focus);
				calmness.Add (brainData[i].calmness);
				control.Add (brainData[i].control);
				handling.Add (brainData[i].handling);
				meditation.Add (brainData[i].meditation);
			}
			for(int i=0;i<brainData_avg.Count;i++)
			{
				strength_avg.Add (brainData_avg[i].strength);
				consistency_avg.Add (brainData_avg[i].consistency);
				focus_avg.Add (brainData_avg[i].focus);
				calmness_avg.Add (brainData_avg[i].calmness);
				control_avg.Add (brainData_avg[i].control);
				handling_avg.Add (brainData_avg[i].handling);
				meditation_avg.Add (brainData_avg[i].meditation);
			}
			
			
			
			if(brainData.Count>0)
			{
				strength.Sort();
				consistency.Sort();
				focus.Sort();
				calmness.Sort();
				control.Sort();
				handling.Sort();
				meditation.Sort();
			}
			if(brainData_avg.Count>0)
			{
				strength_avg.Sort();
				consistency_avg.Sort();
				focus_avg.Sort();
				calmness_avg.Sort();
				control_avg.Sort();
				handling_avg.Sort();
				meditation_avg.Sort();
			}
			
			// Example: user strengths 3, 8, 5 and averages 6, 4 give an axis top of 8. If only one
			// series has values, that series decides. If both are empty, the axis keeps its
			// previous maximum.
			if(strength.Count>0 && strength_avg.Count == 0)
			{
				lineGraph[0].yAxisMaxValue = strength[brainData.Count-1];
			}
			if(strength.Count==0 && strength_avg.Count>0)
			{
				lineGraph[0].yAxisMaxValue = strength_avg[brainData_avg.Count-1];
			}
			if(strength.Count>0 && strength_avg.Count>0)
			{
				if(strength[brainData.Count-1]>strength_avg[brainData_avg.Count-1])
				{
					lineGraph[0].yAxisMaxValue = strength[brainData.Count-1];
				}
				else
				{
					lineGraph[0].yAxisMaxValue = strength_avg[brainData_avg.Count-1];
				}
				
			}


			if(consistency.Count>0 && consistency_avg.Count == 0)
			{
				lineGraph[1].yAxisMaxValue = consistency[brainData.Count-1];
			}
			if(consistency.Count==0 && consistency_avg.Count>0)
			{
				lineGraph[1].yAxisMaxValue = consistency_avg[brainData_avg.Count-1];
			}
			if(consistency.Count>0 && consistency_avg.Count>0)
			{
				if(consistency[brainData.Count-1]>consistency_avg[brainData_avg.Count-1])
				{
					lineGraph[1].yAxisMaxValue = consistency[brainData.Count-1];
				}
				else
				{
					lineGraph[1].yAxisMaxValue = consistency_avg[brainData_avg.Count-1];
				}
				
			}



			if(focus.Count>0 && focus_avg.Count == 0)
			{
				lineGraph[2].yAxisMaxValue = focus[brainData.Count-1];
			}
			if(focus.Count==0 && focus_avg.Count>0)
			{
				lineGraph[2].yAxisMaxValue = focus_avg[brainData_avg.Count-1];
			}
			if(focus.Count>0 && focus_avg.Count>0)
			{
				if(focus[brainData.Count-1]>focus_avg[brainData_avg.Count-1])
				{
					lineGraph[2].yAxisMaxValue = focus[brainData.Count-1];
					Debug.Log ("y轴设置 lineGraph[0].name = "+lineGraph[0].name+"            lineGraph[0].yAxisMaxValue =  "+lineGraph[0].yAxisMaxValue);
				}
				else
				{
					lineGraph[2].yAxisMaxValue = focus_avg[brainData_avg.Count-1];
				}
				
			}







			if(calmness.Count>0 && calmness_avg.Count == 0)
			{
				lineGraph[3].yAxisMaxValue = calmness[brainData.Count-1];
			}
			if(calmness.Count==0 && calmness_avg.Count>0)
			{
				lineGraph[3].yAxisMaxValue = calmness_avg[brainData_avg.Count-1];
			}
			if(calmness.Count>0 && calmness_avg.Count>0)
			{
				if(calmness[brainData.Count-1]>calmness_avg[brainData_avg.Count-1])
				{
					lineGraph[3].yAxisMaxValue = calmness[brainData.Count-1];
				}
				else
				{
					lineGraph[3].yAxisMaxValue = calmness_avg[brainData_avg.Count-1];
				}
				
			}





			if(control.Count>0 && control_avg.Count == 0)
			{
				lineGraph[4].yAxisMaxValue = control[brainData.Count-1];
			}
			if(control.Count==0 && control_avg.Count>0)
			{
				lineGraph[4].yAxisMaxValue = control_avg[brainData_avg.Count-1];
			}
			if(control.Count>0 && control_avg.Count>0)
			{
				if(control[brainData.Count-1]>control_avg[brainData_avg.Count-1])
				{
					lineGraph[4].yAxisMaxValue = control[brainData.Count-1];
				}
				else
				{
					lineGraph[4].yAxisMaxValue = control_avg[brainData_avg.Count-1];
				}
				
			}






			if(handling.Count>0 && handling_avg.Count == 0)
			{
				lineGraph[5].yAxisMaxValue = handling[brainData.Count-1];
			}
			if(handling.Count==0 && handling_avg.Count>0)
			{
				lineGraph[5].yAxisMaxValue = handling_avg[brainData_avg.Count-1];
			}
			if(handling.Count>0 && handling_avg.Count>0)
			{
				if(handling[brainData.Count-1]>handling_avg[brainData_avg.Count-1])
				{
					lineGraph[5].yAxisMaxValue = handling[brainData.Count-1];
				}
				else
				{
					lineGraph[5].yAxisMaxValue = handling_avg[brainData_avg.Count-1];
				}
				
			}







			if(meditation.Count>0 && meditation_avg.Count == 0)
			{
				lineGraph[6].yAxisMaxValue = meditation[brainData.Count-1];
			}
			if(meditation.Count==0 && meditation_avg.Count>0)
			{
				lineGraph[6].yAxisMaxValue = meditation_avg[brainData_avg.Count-1];
			}
			if(meditation.Count>0 && meditation_avg.Count>0)
			{
				if(meditation[brainData.Count-1]>meditation_avg[brainData_avg.Count-1])
				{
					lineGraph[6].yAxisMaxValue = meditation[brainData.Count-1];
				}
				else
				{
					lineGraph[6].yAxisMaxValue = meditation_avg[brainData_avg.Count-1];
				}
				
			}

		}
		#region 原先的初始化图标方法
		void InitLine(GameObject itemObj,GameObject myGrid,GameObject prefab_item)
		{
			if(itemObj == null)
			{
				items = new GameObject[brainAbilityCount];
				for(int i=0;i<brainAbilityCount;i++)
				{
					itemObj = Instantiate(prefab_item) as GameObject;
					itemObj.transform.parent = myGrid.transform;
					itemObj.transform.localPosition = Vector3.zero;
					itemObj.transform.localScale = Vector3.one;
					itemObj.name = "item"+i;
					
					switch(i)
					{
					case 0:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("danaoqiangzhuang1");
						break;
					case 1:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("zhuanzhuwending1");
						break;
					case 2:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("shunjianjizhong1");
						break;
					case 3:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("kangganraodu1");
						break;
					case 4:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("chongdongkongzhi1");
						break;
					case 5:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("paichujinzhang1");
						break;
					case 6:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("jingsiruding1");
						break;
					}
					
					items[i] = itemObj;
				}
				
				
				myGrid.GetComponent<UIGrid>().Reposition();
			}
		}
		#endregion
		/// <summary>
		/// When itemObj is null, this builds the seven rows of one period grid. Each row item i
		/// gets a hidden detail panel, item_DataPanel i, as its sibling in the same grid. The row
		/// also gets its ability name and colour, and references to its chart and to the four app
		/// slots. The grid is repositioned once all rows exist.
		/// </summary>
		void InitLine(GameObject itemObj,GameObject itemObj_DataPanel,GameObject myGrid,GameObject prefab_item,GameObject prefab_item_DataPanel)
		{
			if(itemObj == null)
			{
				items = new GameObject[brainAbilityCount];
				for(int i=0;i<brainAbilityCount;i++)
				{
					itemObj = Instantiate(prefab_item) as GameObject;
					itemObj.transform.parent = myGrid.transform;
					itemObj.transform.localPosition = Vector3.zero;
					itemObj.transform.localScale = Vector3.one;
					itemObj.name = "item"+i;
					
					// Deactivating the template before cloning makes each clone start hidden.
					// ClickBrainDataItem shows a panel only on demand.
					prefab_item_DataPanel.SetActive(false);
					itemObj_DataPanel = Instantiate(prefab_item_DataPanel) as GameObject;
					itemObj_DataPanel.transform.parent = myGrid.transform;
					itemObj_DataPanel.transform.localPosition = Vector3.zero;
					itemObj_DataPanel.transform.localScale = Vector3.one;
					itemObj_DataPanel.name = "item_DataPanel"+i;
					
					itemObj.GetComponent<DataInfo>().item_DataPanel = itemObj_DataPanel;
					// LineGraph is looked up in every grid except the day grid, and LineGraph1
					// only in the month grid. Those two children must exist in the matching panel
					// prefabs.
					if(myGrid.name!="Grid_day")
					{
						itemObj.GetComponent<DataInfo>().lineGraph = itemObj_DataPanel.transform.FindChild("DataObj/LineGraph").GetComponent<WMG_Axis_Graph>();
					}
					if(myGrid.name == "Grid_month")
					{
						itemObj.GetComponent<DataInfo>().lineGraph1 = itemObj_DataPanel.transform.FindChild("DataObj/LineGraph1").GetComponent<WMG_Axis_Graph>();
					}

					// The four app slots map to the panel's Data1 to Data4 children. SetAppData
					// uses slot 2 for the other-apps gain and slot 3 for the no-gain line.
					itemObj.GetComponent<DataInfo>().appDataObj[0] = itemObj_DataPanel.transform.FindChild("DataObj/AppData/Data1").gameObject;
					itemObj.GetComponent<DataInfo>().appDataObj[1] = itemObj_DataPanel.transform.FindChild("DataObj/AppData/Data2").gameObject;
					itemObj.GetComponent<DataInfo>().appDataObj[2] = itemObj_DataPanel.transform.FindChild("DataObj/AppData/Data3").gameObject;
					itemObj.GetComponent<DataInfo>().appDataObj[3] = itemObj_DataPanel.transform.FindChild("DataObj/AppData/Data4").gameObject;
					switch(i)
					{
					case 0:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("danaoqiangzhuang1");
						// Each ability's colour is applied to the row's total bar, experience
						// label and level label; the name comes from a localized key.
						itemObj.GetComponent<DataInfo>().sprite_totalExp.GetComponent<UISprite>().color = new Color(1f,92f/255f,108f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_exp.GetComponent<UILabel>().color = new Color(1f,92f/255f,108f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_level.GetComponent<UILabel>().color = new Color(1f,92f/255f,108f/255f,1f);
						break;
					case 1:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("zhuanzhuwending1");
						itemObj.GetComponent<DataInfo>().sprite_totalExp.GetComponent<UISprite>().color = new Color(247f/255f,136f/255f,92f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_exp.GetComponent<UILabel>().color = new Color(247f/255f,136f/255f,92f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_level.GetComponent<UILabel>().color = new Color(247f/255f,136f/255f,92f/255f,1f);
						break;
					case 2:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("shunjianjizhong1");
						itemObj.GetComponent<DataInfo>().sprite_totalExp.GetComponent<UISprite>().color = new Color(246f/255f,218f/255f,103f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_exp.GetComponent<UILabel>().color = new Color(246f/255f,218f/255f,103f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_level.GetComponent<UILabel>().color = new Color(246f/255f,218f/255f,103f/255f,1f);
						break;
					case 3:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("kangganraodu1");
						itemObj.GetComponent<DataInfo>().sprite_totalExp.GetComponent<UISprite>().color = new Color(132f/255f,198f/255f,122f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_exp.GetComponent<UILabel>().color = new Color(132f/255f,198f/255f,122f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_level.GetComponent<UILabel>().color = new Color(132f/255f,198f/255f,122f/255f,1f);
						break;
					case 4:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("chongdongkongzhi1");
						itemObj.GetComponent<DataInfo>().sprite_totalExp.GetComponent<UISprite>().color = new Color(67f/255f,171f/255f,233f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_exp.GetComponent<UILabel>().color = new Color(67f/255f,171f/255f,233f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_level.GetComponent<UILabel>().color = new Color(67f/255f,171f/255f,233f/255f,1f);
						break;
					case 5:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("paichujinzhang1");
						itemObj.GetComponent<DataInfo>().sprite_totalExp.GetComponent<UISprite>().color = new Color(87f/255f,110f/255f,206f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_exp.GetComponent<UILabel>().color = new Color(87f/255f,110f/255f,206f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_level.GetComponent<UILabel>().color = new Color(87f/255f,110f/255f,206f/255f,1f);
						break;
					case 6:
						itemObj.GetComponent<DataInfo>().label_abilityName.text = Localization.Get("jingsiruding1");
						itemObj.GetComponent<DataInfo>().sprite_totalExp.GetComponent<UISprite>().color = new Color(172f/255f,116f/255f,172f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_exp.GetComponent<UILabel>().color = new Color(172f/255f,116f/255f,172f/255f,1f);
						itemObj.GetComponent<DataInfo>().label_level.GetComponent<UILabel>().color = new Color(172f/255f,116f/255f,172f/255f,1f);
						break;
					}
					
					items[i] = itemObj;
				}
				
				
				myGrid.GetComponent<UIGrid>().Reposition();
			}
		}


		/// <summary>
		/// This expands or collapses the detail panel under a clicked row, in any grid including
		/// the ranking. The panel sits at -101 times the row number (-88 in the ranking). Rows
		/// below it move by the panel height: 150 in the day grid, 353 in the ranking, 364
		/// otherwise. It then scrolls if needed and records the row and panel for the next click.
		/// </summary>
		public void ClickBrainDataItem()
		{
			// Row names are item followed by the row number. Substring(4) drops item, so item5
			// gives 5.
			int curClickID = int.Parse(UICamera.currentTouch.current.name.Substring(4));
			GameObject curClickItem = UICamera.currentTouch.current;
			GameObject curItemGrid = curClickItem.transform.parent.gameObject;
			GameObject curClickItem_DataPanel = curItemGrid.transform.FindChild("item_DataPanel"+curClickID).gameObject;
			if(curItemGrid.name == "Grid_ranked")
			{
				curClickItem_DataPanel.transform.localPosition = new Vector3(0,-88*curClickID,0);
			}
			else
			{
				curClickItem_DataPanel.transform.localPosition = new Vector3(0,-101*curClickID,0);
			}
			// Only the three chart grids record their open panel, because only their replay
			// coroutines read it.
			if(curItemGrid.name == "Grid_year")
			{
				curShowDataPanel_year = curClickItem_DataPanel;
			}
			if(curItemGrid.name == "Grid_month")
			{
				curShowDataPanel_month = curClickItem_DataPanel;
			}
			if(curItemGrid.name == "Grid_week")
			{
				curShowDataPanel_week = curClickItem_DataPanel;
			}
			
			int itemCount;
			float itemSpace;
			if(curItemGrid.name == "Grid_day")
			{
				itemSpace = 150;
				itemCount = brainAbilityCount;
			}
			else if(curItemGrid.name == "Grid_ranked")
			{
				itemSpace = 353;
				itemCount = ranked.Count;
			}
			else
			{
				itemSpace = 364;
				itemCount = brainAbilityCount;
			}

			// A second click on the same row toggles its panel. The rows below move back up or
			// down by itemSpace, and opening also restarts the chart labels and animation.
			if(beforItemPanel == curClickItem)
			{
				if(curClickItem_DataPanel.activeSelf)
				{
					curClickItem_DataPanel.SetActive(false);
					for(int i=curClickID+1;i<itemCount;i++)
					{
						curItemGrid.transform.FindChild("item"+i).localPosition = new Vector3(0,curItemGrid.transform.FindChild("item"+i).localPosition.y+itemSpace,0);
					}
				}
				else
				{
					curClickItem_DataPanel.SetActive(true);
					for(int i=curClickID+1;i<itemCount;i++)
					{
						curItemGrid.transform.FindChild("item"+i).localPosition = new Vector3(0,curItemGrid.transform.FindChild("item"+i).localPosition.y-itemSpace,0);
					}
					SetDataLabelPos(curItemGrid,itemCount);
				}
			}
			else
			{
				// A click on a different row first closes the previous panel, if it is open, and
				// moves the rows below it back up using that grid's own spacing. Example in the
				// year grid: with item1's panel open, a click on item4 raises item2 to item6 by
				// 364, then lowers item5 and item6 by 364.
				if(beforItemPanel != null && beforeDatatPanel.activeSelf)
				{
					beforeDatatPanel.gameObject.SetActive(false);
					int beforeCount;
					float beforeSpace;
					if(beforItemPanel.transform.parent.name == "Grid_ranked")
					{
						beforeCount = ranked.Count;
						beforeSpace = 353;
					}
					else if(beforItemPanel.transform.parent.name == "Grid_day")
					{
						beforeCount = brainAbilityCount;
						beforeSpace = 150;
					}
					else
					{
						beforeCount = brainAbilityCount;
						beforeSpace = 364;
					}
					// The previous row's number is read the same way, from the characters after
					// item.
					int beforeID = int.Parse(beforItemPanel.name.Substring(4));
					for(int i=beforeID+1;i<beforeCount;i++)
					{
						beforItemPanel.transform.parent.FindChild("item"+i).localPosition = new Vector3(0,beforItemPanel.transform.parent.FindChild("item"+i).localPosition.y+beforeSpace,0);
					}

				}
				curClickItem_DataPanel.SetActive(true);
				for(int i=curClickID+1;i<itemCount;i++)
				{
					curItemGrid.transform.FindChild("item"+i).localPosition = new Vector3(0,curItemGrid.transform.FindChild("item"+i).localPosition.y-itemSpace,0);
				}
				SetDataLabelPos(curItemGrid,itemCount);
			}


			// These are the spring scroll targets. Opening the last row scrolls to disY1. Closing
			// a row after the second, or after row 12 in the ranking, scrolls to disY.
			float disY;
			float disY1;
			if(curItemGrid.name == "Grid_day")
			{
				disY = 109;
				disY1 = 258;
			}
			else if(curItemGrid.name == "Grid_ranked")
			{
				disY = 1160;
				disY1 = 1512;
			}
			else
			{
				disY = 109;
				disY1 = 472;
			}

			//如果该信息最后一条并且信息是打开状态 循环量
			if(curClickID == itemCount-1 && curClickItem_DataPanel.activeSelf && curClickItem_DataPanel.name == "item_DataPanel"+(itemCount-1))
			{
				SpringPanel.Begin(curItemGrid.transform.parent.GetComponent<UIPanel>().gameObject,new Vector3(0,disY1,0),13f).strength = 8f;
			}


			if(curItemGrid.name != "Grid_ranked")
			{
				if(!curClickItem_DataPanel.activeSelf && curClickID >1)
				{
					SpringPanel.Begin(curItemGrid.transform.parent.GetComponent<UIPanel>().gameObject,new Vector3(0,disY,0),13f).strength = 8f;
				}
			}
			else
			{
				if(!curClickItem_DataPanel.activeSelf && curClickID >12)
				{
					SpringPanel.Begin(curItemGrid.transform.parent.GetComponent<UIPanel>().gameObject,new Vector3(0,disY,0),13f).strength = 8f;
				}
			}

			// These are recorded last, because the closing step above needed the previous row and
			// panel.
			beforItemPanel = curClickItem;
			beforeDatatPanel = curClickItem_DataPanel;
		}

		/// <summary>
		/// For the chart grids only, this starts LineLabel on every row's chart and restarts this
		/// grid's replay coroutine. The Stop and Start calls pass coroutine names as strings, which
		/// lets StopCoroutine find a run started earlier.
		/// </summary>
		void SetDataLabelPos(GameObject curItemGrid,int curItemCount)
		{

			if(curItemGrid.name != "Grid_day" && curItemGrid.name != "Grid_ranked")
			{
				Debug.Log ("对比个人与平均数据，判断哪个数据显示在折线上方或者下方");
				for(int i=0;i<curItemCount;i++)
				{
					if(curItemGrid.name == "Grid_month")
					{
						if(weekInMonth == 4)
						{
							StartCoroutine(LineLabel(curItemGrid.transform.FindChild("item"+i).GetComponent<DataInfo>().lineGraph));
						}
						else
						{
							StartCoroutine(LineLabel(curItemGrid.transform.FindChild("item"+i).GetComponent<DataInfo>().lineGraph1));
						}
					}
					else
					{
						StartCoroutine(LineLabel(curItemGrid.transform.FindChild("item"+i).GetComponent<DataInfo>().lineGraph));
					}
				}
				StopCoroutine("UpdateAnim_year");
				StopCoroutine("UpdateAnim_month");
				StopCoroutine("UpdateAnim_week");
				if(curItemGrid.name == "Grid_year")
				{
					StartCoroutine("UpdateAnim_year",curItemGrid);
				}
				else if(curItemGrid.name == "Grid_month")
				{
					StartCoroutine("UpdateAnim_month",curItemGrid);
				}
				else if(curItemGrid.name == "Grid_week")
				{
					StartCoroutine("UpdateAnim_week",curItemGrid);
				}
			}
		}

		/// <summary>
		/// After half a second, this hides the labels, lines and points of every series in the
		/// grid. It then replays the animation on the chart of the open panel, or on item0's chart
		/// if none was recorded. Substring(14) removes item_DataPanel from the panel name and
		/// leaves the row number.
		/// </summary>
		IEnumerator UpdateAnim_year(GameObject myGrid)
		{


			yield return new WaitForSeconds(0.5f);
			string name_item = "item";
			// LineAnimAfter was started by name, so it can be stopped here before it reveals the
			// labels of the previous run.
			StopCoroutine("LineAnimAfter");
			for(int i=0;i<brainAbilityCount;i++)
			{
				for(int j=0;j<GetLineSeries(myGrid)[i].Count;j++)
				{
					GetLineSeries(myGrid)[i][j].GetComponent<WMG_Series>().dataLabelsParent.SetActive(false);
					GetLineSeries(myGrid)[i][j].GetComponent<WMG_Series>().linkParent.SetActive(false);
					GetLineSeries(myGrid)[i][j].GetComponent<WMG_Series>().nodeParent.SetActive(false);
				}
			}

			if(curShowDataPanel_year == null)
			{
				OnAnimationPlayClick(myGrid.transform.FindChild(name_item+0).GetComponent<DataInfo>().lineGraph);
			}
			else
			{
				OnAnimationPlayClick(myGrid.transform.FindChild(name_item+int.Parse(curShowDataPanel_year.name.Substring(14))).GetComponent<DataInfo>().lineGraph);
			}


		}

		/// <summary>
		/// This does the same as the year replay but chooses lineGraph or lineGraph1 by
		/// weekInMonth. It reads curShowDataPanel_month, which ClickBrainDataItem sets before it
		/// calls SetDataLabelPos.
		/// </summary>
		IEnumerator UpdateAnim_month(GameObject myGrid)
		{
			
			
			yield return new WaitForSeconds(0.5f);
			string name_item = "item";
			StopCoroutine("LineAnimAfter");
			for(int i=0;i<brainAbilityCount;i++)
			{
				for(int j=0;j<GetLineSeries(myGrid)[i].Count;j++)
				{
					GetLineSeries(myGrid)[i][j].GetComponent<WMG_Series>().dataLabelsParent.SetActive(false);
					GetLineSeries(myGrid)[i][j].GetComponent<WMG_Series>().linkParent.SetActive(false);
					GetLineSeries(myGrid)[i][j].GetComponent<WMG_Series>().nodeParent.SetActive(false);
				}
			}

			if(weekInMonth == 4)
			{
				OnAnimationPlayClick(myGrid.transform.FindChild(name_item+int.Parse(curShowDataPanel_month.name.Substring(14))).GetComponent<DataInfo>().lineGraph);
			}
			else
			{
				OnAnimationPlayClick(myGrid.transform.FindChild(name_item+int.Parse(curShowDataPanel_month.name.Substring(14))).GetComponent<DataInfo>().lineGraph1);
			}
			yield return new WaitForEndOfFrame();
		}

		/// <summary>
		/// This is the week replay. It has no initial delay and always uses lineGraph.
		/// </summary>
		IEnumerator UpdateAnim_week(GameObject myGrid)
		{
			
			StopCoroutine("LineAnimAfter");
			for(int i=0;i<brainAbilityCount;i++)
			{
				for(int j=0;j<GetLineSeries(myGrid)[i].Count;j++)
				{
					GetLineSeries(myGrid)[i][j].GetComponent<WMG_Series>().dataLabelsParent.SetActive(false);
					GetLineSeries(myGrid)[i][j].GetComponent<WMG_Series>().linkParent.SetActive(false);
					GetLineSeries(myGrid)[i][j].GetComponent<WMG_Series>().nodeParent.SetActive(false);
				}
			}

			OnAnimationPlayClick(myGrid.transform.FindChild("item"+int.Parse(curShowDataPanel_week.name.Substring(14))).GetComponent<DataInfo>().lineGraph);
			yield return null;
		}


		/// <summary>
		/// For each row in order, this returns the series list of the chart that row currently
		/// uses. The month grid follows weekInMonth exactly as SetBrainData does, so both see the
		/// same chart.
		/// </summary>
		List<List<GameObject>> GetLineSeries(GameObject grid)
		{
			List<List<GameObject>> list = new List<List<GameObject>>();
			for(int i=0;i<brainAbilityCount;i++)
			{
				if(grid.name == "Grid_month")
				{
					if(weekInMonth == 4)
					{
						list.Add(grid.transform.FindChild("item"+i.ToString()).GetComponent<DataInfo>().lineGraph.lineSeries);
					}
					else
					{
						list.Add(grid.transform.FindChild("item"+i.ToString()).GetComponent<DataInfo>().lineGraph1.lineSeries);
					}
				}
				else
				{
					list.Add(grid.transform.FindChild("item"+i.ToString()).GetComponent<DataInfo>().lineGraph.lineSeries);
				}
			}
			return list;
		}
		/// <summary>
		/// This places the value labels of the two series so they do not overlap. After the graph
		/// has had one second plus a frame to build its labels, each pair is read back as numbers.
		/// The higher label of the pair goes 12 units above its point and the other 12 below.
		/// Points that exist only in the longer series get their label above.
		/// </summary>
		IEnumerator LineLabel(WMG_Axis_Graph lineGraph)
		{
			lineGraph.lineSeries[0].GetComponent<WMG_Series>().dataLabelsParent.SetActive(false);
			lineGraph.lineSeries[0].GetComponent<WMG_Series>().linkParent.SetActive(false);
			lineGraph.lineSeries[0].GetComponent<WMG_Series>().nodeParent.SetActive(false);
			lineGraph.lineSeries[1].GetComponent<WMG_Series>().dataLabelsParent.SetActive(false);
			lineGraph.lineSeries[1].GetComponent<WMG_Series>().linkParent.SetActive(false);
			lineGraph.lineSeries[1].GetComponent<WMG_Series>().nodeParent.SetActive(false);
			yield return new WaitForSeconds(1f);
			yield return null;
			List<GameObject> dataLabel1 = new List<GameObject>();
			List<GameObject> dataLabel2 = new List<GameObject>();
			dataLabel1 = lineGraph.lineSeries[0].GetComponent<WMG_Series>().dataLabels;
			dataLabel2 = lineGraph.lineSeries[1].GetComponent<WMG_Series>().dataLabels;
			
			
			
			List<GameObject> point1 = new List<GameObject>();
			List<GameObject> point2 = new List<GameObject>();
			point1 = lineGraph.lineSeries[0].GetComponent<WMG_Series>().points;
			point2 = lineGraph.lineSeries[1].GetComponent<WMG_Series>().points;
			
			
			float[] data1 = new float[dataLabel1.Count];
			float[] data2 = new float[dataLabel2.Count];
			for(int i=0;i<dataLabel1.Count;i++)
			{
				data1[i] = float.Parse(dataLabel1[i].GetComponent<UILabel>().text);
			}
			for(int i=0;i<dataLabel2.Count;i++)
			{
				data2[i] = float.Parse(dataLabel2[i].GetComponent<UILabel>().text);
			}
			
			// dataCount is the shorter of the two label counts, so the paired loop never indexes
			// past either series.
			int dataCount = 0;
			if(dataLabel1.Count > dataLabel2.Count)
			{
				dataCount = dataLabel2.Count;
			}
			else
			{
				dataCount = dataLabel1.Count;
			}
			for(int i=0;i<dataCount;i++)
			{
					// Example: user 40 and average 30 at the same point put the user label at y+12
					// and the average label at y-12. Equal values put the user label below and the
					// average label above.
					if(data1[i] > data2[i])
					{
						lineGraph.lineSeries[0].GetComponent<WMG_Series>().dataLabels[i].transform.localPosition = new Vector3(point1[i].transform.localPosition.x,point1[i].transform.localPosition.y+12f,0);
						lineGraph.lineSeries[1].GetComponent<WMG_Series>().dataLabels[i].transform.localPosition = new Vector3(point2[i].transform.localPosition.x,point2[i].transform.localPosition.y-12f,0);
					}
					else
					{
						lineGraph.lineSeries[0].GetComponent<WMG_Series>().dataLabels[i].transform.localPosition = new Vector3(point1[i].transform.localPosition.x,point1[i].transform.localPosition.y-12f,0);
						lineGraph.lineSeries[1].GetComponent<WMG_Series>().dataLabels[i].transform.localPosition = new Vector3(point2[i].transform.localPosition.x,point2[i].transform.localPosition.y+12f,0);
					}
			}
			if(data1.Length > dataCount)
			{
				for(int i=dataCount;i<data1.Length;i++)
				{
					lineGraph.lineSeries[0].GetComponent<WMG_Series>().dataLabels[i].transform.localPosition = new Vector3(point1[i].transform.localPosition.x,point1[i].transform.localPosition.y+12f,0);
				}
			}
			if(data2.Length > dataCount)
			{
				for(int i=dataCount;i<data2.Length;i++)
				{
					lineGraph.lineSeries[1].GetComponent<WMG_Series>().dataLabels[i].transform.localPosition = new Vector3(point2[i].transform.localPosition.x,point2[i].transform.localPosition.y+12f,0);
				}
			}
		}

		/// <summary>
		/// This shows the lines and points of every series, then starts a scale animation with the
		/// style's pivot. It then starts LineAnimAfter by name, which shows the value labels once
		/// animationDuration has passed.
		/// </summary>
		private void OnAnimationPlayClick(WMG_Axis_Graph theGraph)
		{
			for(int i=0;i<theGraph.lineSeries.Count;i++)
			{
				theGraph.lineSeries[i].GetComponent<WMG_Series>().linkParent.SetActive(true);
				theGraph.lineSeries[i].GetComponent<WMG_Series>().nodeParent.SetActive(true);
			}
			// isAnimating is set back to false before the method returns, so each call starts a
			// new animation.
			if(!isAnimating)
			{
				isAnimating = true;
				SetEaseTypeFromDropdown();
				// Leave the negative one number below in case you want only the last series affected
				List<Vector3> fromMain = theGraph.getSeriesScaleVectors(true, -1, 0);
				List<Vector3> toMain = theGraph.getSeriesScaleVectors(true, -1, 1);
				
				List<Vector3> from = theGraph.getSeriesScaleVectors(false, 0, 0);
				List<Vector3> to = theGraph.getSeriesScaleVectors(false, 1, 1);
				
				List<Vector3> fromNonMain;
				if(theGraph.orientationType == WMG_Axis_Graph.orientationTypes.vertical)
				{
					fromNonMain = theGraph.getSeriesScaleVectors(false, 1, 0);
				}
				else
				{
					fromNonMain = theGraph.getSeriesScaleVectors(false, 0, 1);
				}
				
				string tempType = "Line: Point - Left";
				
				// Each test also compares tempType, which is fixed to the Point - Left text. With
				// type also Line_Point_Left, the eight tests before it fail and the Point - Left
				// branch runs: pivots go to Top and elements scale one by one.
				if(tempType == "Line: All - Center" || type == animType.Line_All_Center)
				{
					theGraph.changeAllLinePivots(WMG_GUI_Functions.WMGpivotTypes.Center);
					theGraph.animScaleAllAtOnce(false, animationDuration, 0, easeType, fromMain, toMain);
					theGraph.animScaleAllAtOnce(true, 0, animationDuration, easeType, from, to);
				}
				else if(tempType == "Line: All - Left" || type == animType.Line_All_Left)
				{
					theGraph.changeAllLinePivots(WMG_GUI_Functions.WMGpivotTypes.Top);
					theGraph.animScaleAllAtOnce(false, animationDuration, 0, easeType, fromMain, toMain);
					theGraph.animScaleAllAtOnce(true, 0, animationDuration, easeType, from, to);
				}
				else if(tempType == "Line: All - Right" || type == animType.Line_All_Right)
				{
					theGraph.changeAllLinePivots(WMG_GUI_Functions.WMGpivotTypes.Bottom);
					theGraph.animScaleAllAtOnce(false, animationDuration, 0, easeType, fromMain, toMain);
					theGraph.animScaleAllAtOnce(true, 0, animationDuration, easeType, from, to);
				}
				else if(tempType == "Line: Series - Center" || type == animType.Line_Series_Center)
				{
					theGraph.changeAllLinePivots(WMG_GUI_Functions.WMGpivotTypes.Center);
					theGraph.animScaleBySeries(false, animationDuration, 0, easeType, fromMain, toMain);
					theGraph.animScaleBySeries(true, 0, animationDuration, easeType, from, to);
				}
				else if(tempType == "Line: Series - Left" || type == animType.Line_Series_Left)
				{
					theGraph.changeAllLinePivots(WMG_GUI_Functions.WMGpivotTypes.Top);
					theGraph.animScaleBySeries(false, animationDuration, 0, easeType, fromMain, toMain);
					theGraph.animScaleBySeries(true, 0, animationDuration, easeType, from, to);
				}
				else if(tempType == "Line: Series - Right" || type == animType.Line_Series_Right)
				{
					theGraph.changeAllLinePivots(WMG_GUI_Functions.WMGpivotTypes.Bottom);
					theGraph.animScaleBySeries(false, animationDuration, 0, easeType, fromMain, toMain);
					theGraph.animScaleBySeries(true, 0, animationDuration, easeType, from, to);
				}
				else if(tempType == "Line: Point - Center" || type == animType.Line_Point_Center)
				{
					theGraph.changeAllLinePivots(WMG_GUI_Functions.WMGpivotTypes.Center);
					theGraph.animScaleOneByOne(false, animationDuration, 0, easeType, fromMain, toMain, 2);
					theGraph.animScaleOneByOne(true, 0, animationDuration, easeType, from, to, 2);
				}
				else if(tempType == "Line: Point - Left" || type == animType.Line_Point_Left)
				{
					theGraph.changeAllLinePivots(WMG_GUI_Functions.WMGpivotTypes.Top);
					theGraph.animScaleOneByOne(false, animationDuration, 0, easeType, fromMain, toMain, 0);
					theGraph.animScaleOneByOne(true, 0, animationDuration, easeType, from, to, 0);
				}
				else if(tempType == "Line: Point - Right" || type == animType.Line_Point_Right)
				{
					theGraph.changeAllLinePivots(WMG_GUI_Functions.WMGpivotTypes.Bottom);
					theGraph.animScaleOneByOne(false, animationDuration, 0, easeType, fromMain, toMain, 1);
					theGraph.animScaleOneByOne(true, 0, animationDuration, easeType, from, to, 1);
				}
				else if(tempType == "Bar: All" || type == animType.Bar_All)
					theGraph.animScaleAllAtOnce(true, animationDuration, 0, easeType, fromNonMain, to);
				else if(tempType == "Bar: Series" || type == animType.Bar_Series)
					theGraph.animScaleBySeries(true, animationDuration, 0, easeType, fromNonMain, to);
				else if(tempType == "Bar: Point" || type == animType.Bar_Point)
					theGraph.animScaleOneByOne(true, animationDuration, 0, easeType, fromNonMain, to, 0);
				
			}
			

			// Pivots return to Center right after the tweens are set up. The labels wait for
			// LineAnimAfter.
			StartCoroutine("LineAnimAfter",theGraph);

			isAnimating = false;

			revertPivots(theGraph);
		}
		IEnumerator LineAnimAfter(WMG_Axis_Graph theGraph)
		{
			// This waits the same duration the tweens were given, then shows the value labels of
			// every series.
			yield return new WaitForSeconds(animationDuration);
			for(int i=0;i<theGraph.lineSeries.Count;i++)
			{
				theGraph.lineSeries[i].GetComponent<WMG_Series>().dataLabelsParent.SetActive(true);
			}
		}
		void revertPivots(WMG_Axis_Graph theGraph)
		{

			theGraph.changeAllLinePivots(WMG_GUI_Functions.WMGpivotTypes.Center);
		}
		void setIsAnimating()
		{
			isAnimating = false;
		}
		/// <summary>
		/// This maps an ease name to its HOTween value. The name is fixed to Out Quad, so easeType
		/// becomes EaseOutQuad.
		/// </summary>
		void SetEaseTypeFromDropdown()
		{
			//使用EaseType动画名字获取相对应的easeType枚举索引
			string easeTypeName = "Out Quad";
			if(easeTypeName == "Linear") { easeType = global::Holoville.HOTween.EaseType.Linear; }
			else if(easeTypeName == "In Quad") { easeType = global::Holoville.HOTween.EaseType.EaseInQuad; }
			else if(easeTypeName == "Out Quad") { easeType = global::Holoville.HOTween.EaseType.EaseOutQuad; }
			else if(easeTypeName == "In Elastic") { easeType = global::Holoville.HOTween.EaseType.EaseInElastic; }
			else if(easeTypeName == "Out Elastic") { easeType = global::Holoville.HOTween.EaseType.EaseOutElastic; }
			else if(easeTypeName == "In Bounce") { easeType = global::Holoville.HOTween.EaseType.EaseInBounce; }
			else if(easeTypeName == "Out Bounce") { easeType = global::Holoville.HOTween.EaseType.EaseOutBounce; }
		}

		/// <summary>
		/// This places the level label after the experience text and writes LV followed by the
		/// level found for that experience. exp must be an integer string, as SetExpInfo passes it.
		/// </summary>
		void LevelLabelPos(string exp,UILabel label_level)
		{
			// Each digit moves the label 14 units right from -154, so 560 puts it at -112.
			label_level.transform.localPosition = new Vector3(-154+exp.Length*14,label_level.transform.localPosition.y);
			int levelStartExp = 0;
			int[] exp_levelTotal = new int[maxLevel+1];
			string curLevel = "0";
			for(int i=0;i<=maxLevel;i++)
			{
				int onelevel_exp = 0;
				if(	i == 0)
				{
					onelevel_exp = 0;
				}
				else
				{
					onelevel_exp = 30*(i*i*i+5*i)-80;
				}
				
				
				exp_levelTotal[i] = onelevel_exp;
				
				
				// levelStartExp is the running total of experience needed to reach level i. The
				// totals are 0, 100, 560 and 1740 for levels 0 to 3.
				levelStartExp += exp_levelTotal[i];
				
				// exp falls in level i when levelStartExp <= exp < levelStartExp + cost of level
				// i+1. For example, 300 is at least 100 and below 560, so it shows LV1. If no level
				// up to maxLevel matches, curLevel keeps its initial "0".
				if(int.Parse(exp) >= levelStartExp && int.Parse(exp) < (levelStartExp+30*((i+1)*(i+1)*(i+1)+5*(i+1)))-80)
				{
					curLevel = i.ToString();
					break;
				}
			}
			
			label_level.text = "LV"+curLevel;
		}
		#endregion

			#region 获取新的排行榜数据方法
			/// <summary>
			/// This points the comparison panels at the clicked row's data panel and fills them to
			/// compare that player with the user. The row number is read from the clicked object's
			/// name after four characters. The comparison uses ranked_user and texture_userAvatar
			/// as Ranked left them.
			/// </summary>
			public void ClickRankedPlayerInfo()
			{
				int curClickRankedID = int.Parse(UICamera.currentTouch.current.name.Substring(4));

				rankedPK_user = grid_ranked.transform.FindChild("item_DataPanel"+curClickRankedID+"/userInfo").gameObject;
				rankedPK_other = grid_ranked.transform.FindChild("item_DataPanel"+curClickRankedID+"/otherInfo").gameObject;

				StartCoroutine(SetUserPKInfo(rankedPK_other,rankedPK_user,ranked[curClickRankedID],ranked_user));
			}
		#endregion

	#region 新的（2014-09-30）排行榜数据获取及赋值方法
		/// <summary>
		/// This shows the ranking tab. The first open fetches the list. Later opens collapse an
		/// open ranking panel and scroll back to the top, as the period tabs do.
		/// </summary>
		public void ClickBrainRanked()
		{
			Panel_TotalData.SetActive(false);
			Panel_brainAbility.SetActive(false);
			Panel_ranked.SetActive(true);
			gameobject_ranked.SetActive(true);
			Button_TotalData.transform.FindChild("Texture_BG").GetComponent<UITexture>().color = new Color(1f,1f,1f,77f/255f);
			Button_brainAbility.transform.FindChild("Texture_BG").GetComponent<UITexture>().color = new Color(1f,1f,1f,77f/255f);
			Button_ranked.transform.FindChild("Texture_BG").GetComponent<UITexture>().color = new Color(1f,1f,1f,1f);

			if(!openedRanked)
			{
				GetRanked();
			}
			else
			{
				if(beforeDatatPanel != null)
				{
					if(beforeDatatPanel.transform.parent.name == "Grid_ranked")
					{
						beforeDatatPanel.SetActive(false);
						beforeDatatPanel.transform.parent.GetComponent<UIGrid>().Reposition();
					}
					grid_ranked.transform.localPosition = Vector3.zero;
					SpringPanel.Begin(grid_ranked.transform.parent.GetComponent<UIPanel>().gameObject,Vector3.zero,13f).strength = 8f;
				}
			}
		}

		void GetRanked()
		{
			StartCoroutine(Ranked());
		}


	/// <summary>
	/// This fetches the ranking list and the user's own totals. It builds one row per player, loads
	/// the user's avatar and fills the first comparison. openedRanked becomes true only after all
	/// of that finishes.
	/// </summary>
	IEnumerator Ranked()
	{
		
		if(loading == null)
		{
			loading = Instantiate(GameController.instance.prefab_webLoading) as GameObject;
		}
		
		string tokenStr = PlayerPrefs.GetString("Token");
		
		string randomStr = BackgroundFunction.CreateRandomString ();
		
		string timestamp = BackgroundFunction.CreateTimestamp ().ToString ();
		
		string signatureStr = BackgroundFunction.CreateSignature (tokenStr, randomStr, timestamp);
		
		
		string url = GameKey.url_rankedBrainData + "?token="+tokenStr+"&nonce="+randomStr+"&timestamp="+timestamp+"&signature="+signatureStr;
		
		
		Debug.Log ("排行榜统计  url = "+GameKey.url_rankedBrainData);
		Debug.Log ("排行榜统计  nonce = "+randomStr);
		Debug.Log ("排行榜统计  timestamp = "+timestamp);
		Debug.Log ("排行榜统计  signature = "+signatureStr);
		
		WWW web = new WWW (url);
		yield return web;
		
		Debug.Log ("排行榜统计 web.text = "+web.text);
		
		if (web.error==null) 
		{
			// A body that is no JSON object or a value that does not parse shows the error tip, as
			// the other statistics do. The downloads below wait outside the try.
			int code = -1;
			string msg = null;
			try
			{
			JSONObject jo = JSONObject.Parse(web.text);
			code = int.Parse(jo["code"].ToString());
			msg = jo["msg"].Str;
			if(code == 0)
			{
				// data holds the player entries in rank order; each needs avatar and nick_name, or
				// reading it throws into the catch.
				Boomlagoon.JSON.JSONArray ja = Boomlagoon.JSON.JSONArray.Parse (jo["data"].ToString());
				
				ranked.Clear();
				
				Debug.Log ("排行榜获取的用户数据个数为："+ja.Length+" 条");
				
				for(int i=0;i<ja.Length;i++)
				{
					Boomlagoon.JSON.JSONValue jv = ja[i];
					// An avatar that is null or empty is stored as an empty string. A missing or
					// null nickname uses the elrorix text, and each ability or experience value
					// that is empty or null becomes 0.
					if(jv.Obj["avatar"].Str != "null" && !string.IsNullOrEmpty(jv.Obj["avatar"].ToString()))
					{
						dataRanked.avatar = jv.Obj["avatar"].Str;
					}
					else
					{
						dataRanked.avatar = string.Empty;
					}
					if(!string.IsNullOrEmpty(jv.Obj["nick_name"].Str) && jv.Obj["nick_name"].Str!="null")
					{
						dataRanked.nick_name = jv.Obj["nick_name"].Str;
					}
					else
					{
						dataRanked.nick_name = Localization.Get("elrorix");
					}
					
					if(!string.IsNullOrEmpty(jv.Obj["sum_strength"].ToString()) && jv.Obj["sum_strength"].ToString()!="null")
					{
						dataRanked.strength = float.Parse(jv.Obj["sum_strength"].ToString());
					}
					else
					{
						dataRanked.strength = 0;
					}
					if(!string.IsNullOrEmpty(jv.Obj["sum_consistency"].ToString()) && jv.Obj["sum_consistency"].ToString()!="null")
					{
						dataRanked.consistency = float.Parse(jv.Obj["sum_consistency"].ToString());
					}
					else
					{
						dataRanked.consistency = 0;
					}
					if(!string.IsNullOrEmpty(jv.Obj["sum_focus"].ToString()) && jv.Obj["sum_focus"].ToString()!="null")
					{
						dataRanked.focus = float.Parse(jv.Obj["sum_focus"].ToString());
					}
					else
					{
						dataRanked.focus = 0;
					}
					if(!string.IsNullOrEmpty(jv.Obj["sum_calmness"].ToString()) && jv.Obj["sum_calmness"].ToString()!="null")
					{
						dataRanked.calmness = float.Parse(jv.Obj["sum_calmness"].ToString());
					}
					else
					{
						dataRanked.calmness = 0;
					}
					if(!string.IsNullOrEmpty(jv.Obj["sum_control"].ToString()) && jv.Obj["sum_control"].ToString()!="null")
					{
						dataRanked.control = float.Parse(jv.Obj["sum_control"].ToString());
					}
					else
					{
						dataRanked.control = 0;
					}
					if(!string.IsNullOrEmpty(jv.Obj["sum_handling"].ToString()) && jv.Obj["sum_handling"].ToString()!="null")
					{
						dataRanked.handling = float.Parse(jv.Obj["sum_handling"].ToString());
					}
					else
					{
						dataRanked.handling = 0;
					}
					if(!string.IsNullOrEmpty(jv.Obj["sum_meditation"].ToString()) && jv.Obj["sum_meditation"].ToString()!="null")
					{
						dataRanked.meditation = float.Parse(jv.Obj["sum_meditation"].ToString());
					}
					else
					{
						dataRanked.meditation = 0;
					}
					
					
					if(!string.IsNullOrEmpty(jv.Obj["total_experience"].ToString()) && jv.Obj["total_experience"].ToString()!="null")
					{
						dataRanked.total_exp = float.Parse(jv.Obj["total_experience"].ToString());
					}
					else
					{
						dataRanked.total_exp = 0;
					}
					
					ranked.Add(dataRanked);
				}
				
				Debug.Log ("排行榜获取的用户数据时 20条数据获取结束 =  _______________ ");
				
				// The user's own fields sit at the top level of the reply. Each one falls back to
				// an empty avatar, the elrorix text or 0 when it is absent, empty or null.
				if(jo["avatar"] != null)
				{
					if(!string.IsNullOrEmpty(jo["avatar"].Str) && jo["avatar"].Str!="null")
					{
						ranked_user.avatar = jo["avatar"].Str;
					}
					else
					{
						ranked_user.avatar = string.Empty;
					}
				}
				else
				{
					ranked_user.avatar = string.Empty;
				}
				if(jo["nick_name"] != null)
				{
					if(!string.IsNullOrEmpty(jo["nick_name"].ToString()) && jo["nick_name"].ToString()!="null")
					{
						ranked_user.nick_name = jo["nick_name"].Str;
					}
					else
					{
						ranked_user.nick_name = Localization.Get("elrorix");
					}
					
					
					
				}
				else
				{
					ranked_user.nick_name = Localization.Get("elrorix");
				}
				
				
				Debug.Log ("当前用户昵称 ＝ "+ranked_user.nick_name);
				
				if(jo["sum_strength"] != null)
				{
					if(!string.IsNullOrEmpty(jo["sum_strength"].ToString()) && jo["sum_strength"].ToString()!="null")
					{
						ranked_user.strength = float.Parse(jo["sum_strength"].ToString());
					}
					else
					{
						ranked_user.strength = 0;
					}
				}
				else
				{
					ranked_user.strength = 0;
				}
				if(jo["sum_consistency"] != null)
				{
					if(!string.IsNullOrEmpty(jo["sum_consistency"].ToString()) && jo["sum_consistency"].ToString()!="null")
					{
						ranked_user.consistency = float.Parse(jo["sum_consistency"].ToString());
					}
					else
					{
						ranked_user.consistency = 0;
					}
				}
				else
				{
					ranked_user.consistency = 0;
				}
				if(jo["sum_focus"] != null)
				{
					if(!string.IsNullOrEmpty(jo["sum_focus"].ToString()) && jo["sum_focus"].ToString()!="null")
					{
						ranked_user.focus = float.Parse(jo["sum_focus"].ToString());
					}
					else
					{
						ranked_user.focus = 0;
					}
				}
				else
				{
					ranked_user.focus = 0;
				}
				if(jo["sum_calmness"] != null)
				{
					if(!string.IsNullOrEmpty(jo["sum_calmness"].ToString()) && jo["sum_calmness"].ToString()!="null")
					{
						ranked_user.calmness = float.Parse(jo["sum_calmness"].ToString());
					}
					else
					{
						ranked_user.calmness = 0;
					}
				}
				else
				{
					ranked_user.calmness = 0;
				}
				if(jo["sum_control"] != null)
				{
					if(!string.IsNullOrEmpty(jo["sum_control"].ToString()) && jo["sum_control"].ToString()!="null")
					{
						ranked_user.control = float.Parse(jo["sum_control"].ToString());
					}
					else
					{
						ranked_user.control = 0;
					}
				}
				else
				{
					ranked_user.control = 0;
				}
				if(jo["sum_handling"] != null)
				{
					if(!string.IsNullOrEmpty(jo["sum_handling"].ToString()) && jo["sum_handling"].ToString()!="null")
					{
						ranked_user.handling = float.Parse(jo["sum_handling"].ToString());
					}
					else
					{
						ranked_user.handling = 0;
					}
				}
				else
				{
					ranked_user.handling = 0;
				}
				if(jo["sum_meditation"] != null)
				{
					if(!string.IsNullOrEmpty(jo["sum_meditation"].ToString()) && jo["sum_meditation"].ToString()!="null")
					{
						ranked_user.meditation = float.Parse(jo["sum_meditation"].ToString());
					}
					else
					{
						ranked_user.meditation = 0;
					}
				}
				else
				{
					ranked_user.meditation = 0;
				}
			}
			}
			catch (System.Exception ex)
			{
				Debug.Log ("排行榜统计 抛出异常 : "+ex.Message );
				ShowTip(Localization.Get("webErrorTip"),true);
				if(loading != null)
				{
					Destroy(loading);
				}
				yield break;
			}
			if(code == 0)
			{
				// The list, then the user's avatar, then the first PK panel must complete in this
				// order. The PK panel uses texture_userAvatar, and is left out when the list is
				// empty, as there is no ranked[0] to face.
				yield return StartCoroutine(SetRanked(ranked,grid_ranked));
				
				
				yield return StartCoroutine(GetRankedUserAvatar(ranked_user.avatar));
				
				
				if(ranked.Count > 0)
				{
					yield return StartCoroutine(SetUserPKInfo(rankedPK_other,rankedPK_user,ranked[0],ranked_user));
				}
				if(loading != null)
				{
					Destroy(loading);
				}
				openedRanked = true;
			}
			else
			{
				ShowTip(msg,true);
				if(loading != null)
				{
					Destroy(loading);
				}
			}
		}
		else
		{
			ShowTip(web.error,true);
			if(loading != null)
			{
				Destroy(loading);
			}
		}
	}

		/// <summary>
		/// This downloads the user's avatar and keeps it only when the response's content type is
		/// image/png or image/jpeg. An error or any other type gives defaultAvatar. The result goes
		/// into texture_userAvatar, which SetUserPKInfo reads.
		/// </summary>
		IEnumerator GetRankedUserAvatar(string avatarPath)
		{
			WWW www = new WWW(avatarPath);
			yield return www;
			
			if(www!=null && string.IsNullOrEmpty(www.error))
			{
				string contentType = www.responseHeaders["CONTENT-TYPE"];
				// The header is split at the slash, so image/jpeg gives image and jpeg. The
				// subtype test ignores case.
				string[] contents = contentType.Split(new char[]{'/'});
				if(contents[0]=="image")
				{
					if(contents[1].ToLower()=="png" || contents[1].ToLower()== "jpeg")
					{
						playerAvatar = www.texture;
					}
					else
					{
						playerAvatar = defaultAvatar;
					}
				}
				else
				{
					playerAvatar = defaultAvatar;
				}
			}
			else
			{
				playerAvatar = defaultAvatar;
			}
			texture_userAvatar = playerAvatar;
		}

		/// <summary>
		/// This builds a row and a hidden data panel for each ranked player, named item i and
		/// item_DataPanel i to match ClickBrainDataItem. Each avatar download finishes before its
		/// row is made, so rows are created in rank order. The grid stays hidden until all rows are
		/// built.
		/// </summary>
		IEnumerator SetRanked(List<BrainData_ranked> ranked,GameObject grid)
		{
			
			grid.SetActive(false);
			Debug.Log ("执行方法 设置排行榜人物信息");
			for(int i = 0;i<ranked.Count; i++)
			{
				WWW www = new WWW(ranked[i].avatar);
				yield return www;
				if(www!=null && string.IsNullOrEmpty(www.error))
				{
					string contentType = www.responseHeaders["CONTENT-TYPE"];
					string[] contents = contentType.Split(new char[]{'/'});
					if(contents[0]=="image")
					{
						if(contents[1].ToLower()=="png" || contents[1].ToLower()== "jpeg")
						{
							playerAvatar = www.texture;
						}
						else
						{
							playerAvatar = defaultAvatar;
						}
					}
					else
					{
						playerAvatar = defaultAvatar;
					}
				}
				else
				{
					playerAvatar = defaultAvatar;
				}

				
				rankedObj = Instantiate(prefab_rankedItem) as GameObject;
				rankedObj.transform.parent = grid.transform;
				rankedObj.transform.localPosition = Vector3.zero;
				rankedObj.transform.localScale = Vector3.one;
				rankedObj.name = "item"+i;

				// Ranks are 1-based, so entry 0 is shown as rank 1.
				rankedObj.GetComponent<RankedPlayerInfo>().SetInfo(i+1,playerAvatar,ranked[i].nick_name,ranked[i].total_exp);


				// The template is deactivated before cloning, so every data panel starts hidden.
				prefab_ranked_dataPanel.SetActive(false);

				ranked_dataPanel = Instantiate(prefab_ranked_dataPanel) as GameObject;
				ranked_dataPanel.transform.parent = grid.transform;
				ranked_dataPanel.transform.localPosition = Vector3.zero;
				ranked_dataPanel.transform.localScale = Vector3.one;
				ranked_dataPanel.name = "item_DataPanel"+i;

				// The first three ranks get the highlight colour on their id and experience
				// labels.
				if(i<3)
				{
					rankedObj.GetComponent<RankedPlayerInfo>().label_id.color =new Color(254f/255f,169f/255f,3f/255f);
					rankedObj.GetComponent<RankedPlayerInfo>().label_exp.color = new Color(254f/255f,169f/255f,3f/255f);
				}
			}
			grid.SetActive(true);
			grid.GetComponent<UIGrid>().Reposition();
			Debug.Log ("执行方法 设置排行榜人物信息 结束！！！！");
		}

		/// <summary>
		/// This downloads the other player's avatar with the same content-type check, then fills
		/// both comparison panels. The user side uses texture_userAvatar and the other side the new
		/// avatar. Every ability is shown as a fraction of GameHelp.totalExp.
		/// </summary>
		IEnumerator SetUserPKInfo(GameObject obj_other,GameObject obj_user,BrainData_ranked rankedData_other,BrainData_ranked rankedData_user)
		{
			WWW www = new WWW(rankedData_other.avatar);
			yield return www;
			if(www!=null && string.IsNullOrEmpty(www.error))
			{
				string contentType = www.responseHeaders["CONTENT-TYPE"];
				string[] contents = contentType.Split(new char[]{'/'});
				if(contents[0]=="image")
				{
					if(contents[1].ToLower()=="png" || contents[1].ToLower()== "jpeg")
					{
						playerAvatar = www.texture;
					}
					else
					{
						playerAvatar = defaultAvatar;
					}
				}
				else
				{
					playerAvatar = defaultAvatar;
				}
			}
			else
			{
				playerAvatar = defaultAvatar;
			}
			
			float strength = 0;
			float consistency = 0;
			float focus = 0;
			float calmness = 0;
			float control = 0;
			float handling = 0;
			float meditation = 0;
			
			strength = rankedData_user.strength >= rankedData_other.strength ? rankedData_user.strength : rankedData_other.strength;
			consistency = rankedData_user.consistency >= rankedData_other.consistency ? rankedData_user.consistency : rankedData_other.consistency;
			focus = rankedData_user.focus >= rankedData_other.focus ? rankedData_user.focus : rankedData_other.focus;
			calmness = rankedData_user.calmness >= rankedData_other.calmness ? rankedData_user.calmness : rankedData_other.calmness;
			control = rankedData_user.control >= rankedData_other.control ? rankedData_user.control : rankedData_other.control;
			handling = rankedData_user.handling >= rankedData_other.handling ? rankedData_user.handling : rankedData_other.handling;
			meditation = rankedData_user.meditation >= rankedData_other.meditation ? rankedData_user.meditation : rankedData_other.meditation;
			
			
			
			Debug.Log ("rankedData_user.strength === "+rankedData_user.strength+"     strength = "+strength+"     rankedData_user.strength / strength === "+rankedData_user.strength / strength+"       rankedData_other.strength = "+rankedData_other.strength);
			obj_user.GetComponent<RankedPKInfo>().SetInfo(texture_userAvatar,rankedData_user.nick_name,
			                                              rankedData_user.strength/GameHelp.totalExp,
			                                              rankedData_user.consistency/GameHelp.totalExp,
			                                              rankedData_user.focus/GameHelp.totalExp,
			                                              rankedData_user.calmness/GameHelp.totalExp,
			                                              rankedData_user.control/GameHelp.totalExp,
			                                              rankedData_user.handling/GameHelp.totalExp,
			                                              rankedData_user.meditation/GameHelp.totalExp);
			
			
			obj_other.GetComponent<RankedPKInfo>().SetInfo(playerAvatar,rankedData_other.nick_name,
			                                               rankedData_other.strength/GameHelp.totalExp,
			                                               rankedData_other.consistency/GameHelp.totalExp,
			                                               rankedData_other.focus/GameHelp.totalExp,
			                                               rankedData_other.calmness/GameHelp.totalExp,
			                                               rankedData_other.control/GameHelp.totalExp,
			                                               rankedData_other.handling/GameHelp.totalExp,
			                                               rankedData_other.meditation/GameHelp.totalExp);
		}

#endregion

		#region 调用 loading弹出框  引导页面弹出框
		/// <summary>
		/// This overload and the next create one local tip from prefab_tip and do nothing while it
		/// still exists. The two overloads with isMask pass the message to GameController.instance
		/// as a type2 tip.
		/// </summary>
		void ShowTip(string msg)
		{
			if(tip == null)
			{
				tip = Instantiate(prefab_tip) as GameObject;
				tip.GetComponent<WebTipManager>().SetTip(msg);
			}
		}


		void ShowTip(string msg,EventDelegate onClickFunc)
		{
			if(tip == null)
			{
				tip = Instantiate(prefab_tip) as GameObject;
				tip.GetComponent<WebTipManager>().SetTip(msg,onClickFunc);
			}
		}
		void ShowTip(string msg,bool isMask)
		{
			
			
			GameController.instance.ShowTip(msg,WebTipMessage.tipType.type2);
		}
		void ShowTip(string msg,bool isMask,EventDelegate onClickFunc)
		{
			
			
			GameController.instance.ShowTip(msg,WebTipMessage.tipType.type2,onClickFunc);
		}
		#endregion
		
		#region 分享
		/// <summary>
		/// This starts GameController's screenshot coroutine with no callback.
		/// </summary>
		public void WXShare()
		{
			StartCoroutine(GameController.instance.Sceenshot(GameController.ChooseCallback.nocallback));
		}
		#endregion

#region 返回按钮

		/// <summary>
		/// This creates the main menu and destroys this screen's object. Destroying the object also
		/// stops its running coroutines.
		/// </summary>
		public void BackToMenu()
		{
			if(mainMenu == null)
			{
				mainMenu = Instantiate(prefab_mainMenu) as GameObject;
			}
			Destroy(this.gameObject);
		}

		/// <summary>
		/// This does the same as BackToMenu but opens the user centre instead.
		/// </summary>
		public void BackToUserCenter()
		{
			if(userCenter == null)
			{
				userCenter = Instantiate(prefab_userCenter) as GameObject;
			}
			Destroy (this.gameObject);
		}
#endregion
		/// <summary>
		/// This logs the result of a share, which arrives as a text code. Codes 0 to -5 each log a
		/// message; any other code logs nothing.
		/// </summary>
		void ShareResp(string code)
		{
			if(code == "0")
			{
				Debug.Log ("分享成功！！");
			}
			else if(code == "-1")
			{
				Debug.Log ("WXErrCodeCommon！！");
			}
			else if(code == "-2")
			{
				Debug.Log ("用户取消！！");
			}
			else if(code == "-3")
			{
				Debug.Log ("WXErrCodeSentFail！！");
			}
			else if(code == "-4")
			{
				Debug.Log ("WXErrCodeAuthDeny！！");
			}
			else if(code == "-5")
			{
				Debug.Log ("WXErrCodeUnsupport！！");
			}
		}
	}
