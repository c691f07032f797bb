// Layout of the brain data screen (total, ability year/month/week/day, ranking), its rows and help, and the scene's controller and share panel.
using UnityEngine;

public static partial class GameLayout
{
	/// <summary>
	/// Same seven names, in the same order, as the score fields of DataType.BrainData. Each one
	/// becomes a child such as "DataObject/Button_focus" whose label text is the raw name.
	/// </summary>
	static readonly string[] abilities = { "strength", "consistency", "focus", "calmness", "control", "handling", "meditation" };

	static void BrainData()
	{
		// The brain data screen; its grids are named Grid_year, Grid_month, Grid_week, Grid_day, Grid_ranked.
		Def("BrainData", r => {
			BrainDataManager b = r.AddComponent<BrainDataManager>();
			None(b, "x_axi_month", "x_axi_month1");
			// The four span rows share ClickBrainDataItem. Only the ranked row below also gets
			// ClickRankedPlayerInfo.
			b.prefab_yearItem = Template(r, b.prefab_yearItem, "YearItem", "ClickBrainDataItem");
			b.prefab_monthItem = Template(r, b.prefab_monthItem, "MonthItem", "ClickBrainDataItem");
			b.prefab_weekItem = Template(r, b.prefab_weekItem, "WeekItem", "ClickBrainDataItem");
			b.prefab_dayItem = Template(r, b.prefab_dayItem, "DayItem", "ClickBrainDataItem");
			b.prefab_yearItem_dataPanel = P(b.prefab_yearItem_dataPanel, "YearDataPanel");
			b.prefab_monthItem_dataPanel = P(b.prefab_monthItem_dataPanel, "MonthDataPanel");
			b.prefab_weekItem_dataPanel = P(b.prefab_weekItem_dataPanel, "WeekDataPanel");
			b.prefab_dayItem_dataPanel = P(b.prefab_dayItem_dataPanel, "DayDataPanel");
			b.prefab_rankedItem = Template(r, b.prefab_rankedItem, "RankedItem", "ClickBrainDataItem", "ClickRankedPlayerInfo");
			b.prefab_ranked_dataPanel = P(b.prefab_ranked_dataPanel, "RankedDataPanel");
			b.prefabBrainTip = P(b.prefabBrainTip, "BrainDataTip");
			b.prefab_tip = P(b.prefab_tip, "WebTipSimple");
			b.prefab_mainMenu = P(b.prefab_mainMenu, "Login");
			b.prefab_userCenter = P(b.prefab_userCenter, "PersonalCenter");
			b.defaultAvatar = Tex("defaultAvatar");
			GameObject main = b.brainDataPanel;
			Under(main, "", b.Panel_TotalData, b.Panel_brainAbility, b.Panel_ranked, b.Button_TotalData, b.Button_brainAbility, b.Button_ranked, b.shareButton);
			Tab(b.Button_TotalData, r, "ClickTotalBrainData");
			Tab(b.Button_brainAbility, r, "ClickBrainAbility");
			Tab(b.Button_ranked, r, "ClickBrainRanked");
			Btn(b.shareButton, r, "WXShare");
			Btns(main, "Buttons", r, "ClickBrainDataTip", "BackToMenu", "BackToUserCenter");

			TotalDataInfo t = b.Panel_TotalData.AddComponent<TotalDataInfo>();
			// Three sets of seven sliders (user, average, maximum), one slider per ability.
			t.Seven_user = Many<UISlider>(b.Panel_TotalData, "Sliders/user{0}", 7);
			t.Seven_avg = Many<UISlider>(b.Panel_TotalData, "Sliders/avg{0}", 7);
			t.Seven_max = Many<UISlider>(b.Panel_TotalData, "Sliders/max{0}", 7);
			foreach (string a in abilities)
			{
				GameObject bt = Go(b.Panel_TotalData, "DataObject/Button_" + a);
				// The button's Sprite starts hidden, and every ability button calls
				// ClickBrainData.
				Go(bt, "Sprite").SetActive(false);
				C<UILabel>(bt, "Label").text = a;
				Btn(bt, r, "ClickBrainData");
			}
			Under(b.Panel_TotalData, "", b.adviceLabel);
			b.adviceApp = Many<UITexture>(b.Panel_TotalData, "AdviceApp/{0}", 3);
			// Each Texs call yields three textures, e.g. "focusApp0".."focusApp2". The meditation
			// ones, "meditationApp0".."2", go into the field named meditation.
			b.strengthApp = Texs("strengthApp", 3); b.consistencyApp = Texs("consistencyApp", 3); b.focusApp = Texs("focusApp", 3);
			b.calmnessApp = Texs("calmnessApp", 3); b.controlApp = Texs("controlApp", 3); b.handlingApp = Texs("handlingApp", 3);
			b.meditation = Texs("meditationApp", 3);

			GameObject ab = b.Panel_brainAbility;
			// Grid returns the grid it was given, after nesting and renaming it, so each
			// assignment stores that same object back.
			b.grid_year = Grid(ab, b.yearObj, b.scrollView_year, b.grid_year, "Grid_year");
			b.grid_month = Grid(ab, b.monthObj, b.scrollView_month, b.grid_month, "Grid_month");
			b.grid_week = Grid(ab, b.weekObj, b.scrollView_week, b.grid_week, "Grid_week");
			b.grid_day = Grid(ab, b.dayObj, b.scrollView_day, b.grid_day, "Grid_day");
			Under(ab, "Tabs", b.yearButton, b.monthButton, b.weekButton, b.dayButton);
			Tab(b.yearButton, r, "ClickYear");
			Tab(b.monthButton, r, "ClickMonth");
			Tab(b.weekButton, r, "ClickWeek");
			Tab(b.dayButton, r, "ClickDay");

			Under(b.Panel_ranked, "", b.gameobject_ranked);
			// The ranked scroll view is the child "scrollView_ranked", not a field of its own.
			// Grid places gameobject_ranked under Panel_ranked, as the line above does too.
			b.grid_ranked = Grid(b.Panel_ranked, b.gameobject_ranked, Go(b.gameobject_ranked, "scrollView_ranked"), b.grid_ranked, "Grid_ranked");
			Under(b.gameobject_ranked, "PK", b.rankedPK_user, b.rankedPK_other);
			b.rankedPK_user.AddComponent<RankedPKInfo>();
			b.rankedPK_other.AddComponent<RankedPKInfo>();
		});

		// Ability rows (DataInfo, four app slots) and their data panels (line graphs, app data).
		foreach (string p in new[] { "Year", "Month", "Week", "Day" })
		{
			// Each of the four spans yields two definitions, e.g. "MonthItem" and
			// "MonthDataPanel". The lambdas use the span of their own pass.
			string span = p;
			// appDataObj gets four slots, one for each app entry Data1..Data4 in the span's data
			// panel.
			Def(span + "Item", r => { DataInfo d = r.AddComponent<DataInfo>(); None(d, "lineGraph", "lineGraph1", "item_DataPanel"); d.appDataObj = new GameObject[4]; });
			Def(span + "DataPanel", r => {
				// Day gets no line graph. Month gets two (LineGraph and LineGraph1) plus its two
				// X-axis objects. Year and Week get one each.
				if (span != "Day") Graph(r, "DataObj/LineGraph");
				if (span == "Month") { Graph(r, "DataObj/LineGraph1"); Go(r, "DataObj/X_Axi_month"); Go(r, "DataObj/X_Axi_month (1)"); }
				// Every span's panel has four app entries, each with a Label and a Sprite_exp.
				for (int i = 1; i <= 4; i++) { C<UILabel>(r, "DataObj/AppData/Data" + i + "/Label"); C<UISprite>(r, "DataObj/AppData/Data" + i + "/Sprite_exp"); }
			});
		}
		// A ranking row and its head-to-head panel.
		Def("RankedItem", r => { r.AddComponent<RankedPlayerInfo>(); });
		// The head-to-head panel holds one RankedPKInfo for the user and one for the other player.
		Def("RankedDataPanel", r => { C<RankedPKInfo>(r, "userInfo"); C<RankedPKInfo>(r, "otherInfo"); });

		// The brain data help: eight cards (brainTip1..8) in a centred grid.
		Def("BrainDataTip", r => {
			BrainDataTip t = r.AddComponent<BrainDataTip>();
			t.prefab_brainTip = P(t.prefab_brainTip, "BrainTipItem");
			t.prefab_tip = P(t.prefab_tip, "WebTipSimple");
			GameObject view = Go(r, "ScrollView");
			view.AddComponent<UIPanel>();
			Under(view, "", t.grid_tip);
			t.grid_tip.AddComponent<UIGrid>();
			// The grid both lays out the eight cards and centers the one in view.
			t.grid_tip.AddComponent<UICenterOnChild>();
			t.button_back.onClick.Add(new EventDelegate(t, "Back"));
			Btns(r, "Buttons", r, "WXShare");
		});
		Def("BrainTipItem", r => { r.AddComponent<BrainTipInfo>(); });
	}

	// The controller of the Opening scene.
	static void SetupGameController(GameController g)
	{
		// GameController's no-answer watcher finds overlays by this prefab's name plus "(Clone)".
		// The name of what P returns therefore decides which objects it destroys, and if the field
		// stays null no overlay is removed.
		g.prefab_webLoading = P(g.prefab_webLoading, "WebLoading");
	}

	// The share panel (ButtonsManager.shareManager).
	static void SetupShare(WeChatShare s)
	{
		None(s, "myParent");
		s.textureToShare = Tex("textureToShare"); s.textureThumb = Tex("textureThumb"); s.textureNews = Tex("textureNews");
		// The preview texture, sprite_erweima and the cancel button sit under panelShare, which
		// starts inactive.
		Under(s.panelShare, "", s.uitexture, s.sprite_erweima, s.btCancel);
		s.panelShare.SetActive(false);
		// Both handlers are on the WeChatShare's own object. GameController.Sceenshot sends
		// ShareCallBack to that same object when a callback is requested.
		Btn(s.btShare, s.gameObject, "OnScreenShot");
		Btn(s.btCancel, s.gameObject, "OnBtCancel");
	}

	// A tab button with its "Texture_BG" (or own) UITexture.
	static void Tab(GameObject bt, GameObject target, string fn)
	{
		C<UITexture>(bt);
		// The UITexture is ensured on the button itself and on its "Texture_BG" child.
		C<UITexture>(bt, "Texture_BG");
		Btn(bt, target, fn);
	}

	// A page (obj) with its scroll view (UIPanel) holding the named grid.
	static GameObject Grid(GameObject panel, GameObject obj, GameObject view, GameObject grid, string name)
	{
		Under(panel, "", obj);
		Under(obj, "", view);
		Under(view, "", grid);
		// The scroll view gets a UIPanel and the grid a UIGrid. Renaming the grid is what lets it
		// be found under its fixed name.
		C<UIPanel>(view);
		C<UIGrid>(grid);
		grid.name = name;
		return grid;
	}

	// A line graph with the user (0) and average (1) series.
	static void Graph(GameObject r, string path)
	{
		WMG_Axis_Graph g = C<WMG_Axis_Graph>(r, path);
		// The order of Add sets the series index: Series0 goes in first, then Series1.
		for (int i = 0; i < 2; i++) g.lineSeries.Add(C<WMG_Series>(g.gameObject, "Series" + i).gameObject);
	}

	static Texture2D[] Texs(string name, int n)
	{
		// Names are name followed by the index. For example, ("strengthApp", 3) gives
		// strengthApp0, strengthApp1 and strengthApp2, and n = 0 gives an empty array.
		Texture2D[] a = new Texture2D[n];
		for (int i = 0; i < n; i++) a[i] = Tex(name + i);
		return a;
	}
}
