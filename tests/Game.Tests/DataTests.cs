using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Personal center, rankings, badges, brain show, brain statistics and share, against the server
// stand-in, with accounts and data made through the game's own screens.
public class DataTests
{
	static string Label(string path) { return World.Find(path).GetComponent<UILabel>().text; }
	static string Tex(string path) { Texture t = World.Find(path).GetComponent<UITexture>().mainTexture; return t == null ? null : t.name; }
	static float Slider(string path) { return World.Find(path).GetComponent<UISlider>().value; }
	static void Do(params string[] commands) { foreach (string c in commands) Assert.Equal("", World.Do(c)); }

	// Another phone (a fresh data folder) on the same server stand-in.
	static void NewDevice()
	{
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		World.Boot();
	}

	// First launch: the daily reward, the questionnaire answered, plants named and planted.
	static void Garden(params string[] plants)
	{
		Do("wait 4", "click Reward(Clone)/Get", "click Questionnaire(Clone)/Question1/1", "click Questionnaire(Clone)/Question2/1", "click Questionnaire(Clone)/Question3/1",
			"click Questionnaire(Clone)/Question4/1", "click Questionnaire(Clone)/Question5/1", "click Questionnaire(Clone)/button", "wait 1", "click Questionnaire(Clone)/tip/OK");
		for (int i = 0; i < plants.Length; i++)
		{
			if (i > 0) Do("click GameMenu(Clone)/Buttons/IrrigationShow", "wait 2", "click Irrigation(Clone)/Buttons/IrrigationToChoose", "wait 2", "click ChoosePlants(Clone)/Buttons/ClickPlantsRight");
			Do("click ChoosePlants(Clone)/cultivationButton", "wait 1", "type ChoosePlants(Clone)/takeTheName/Input " + plants[i], "click ChoosePlants(Clone)/takeTheName/OK", "wait 3");
		}
	}

	// A one-minute training with steady readings, back to the menu.
	static float Train(int attention, int meditation)
	{
		Do("click GameMenu(Clone)/Buttons/StartTrainingSet", "wait 2", "click TrainingSet(Clone)/Buttons/StartTraining", "headset " + attention + " " + meditation, "wait 110",
			"click GameTraining(Clone)/result/Buttons/TrainingBackIrrigation", "wait 2", "click Irrigation(Clone)/backButton", "wait 2");
		return float.Parse(PlayerPrefs.GetString("handling"));
	}

	// From the menu: register by phone (the code the server "sends"), log in and push the save
	// (or keep it local); then optionally the nickname and avatar through the settings.
	static void SignUp(string phone, string nick = null, bool push = true, bool avatar = false)
	{
		Do("click GameMenu(Clone)/instals/Center", "wait 2", "click Login(Clone)/loginPanel/Buttons/ClickRegister", "wait 1", "type phoneRegisterPanel/phone_Input " + phone);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { Do("click Register(Clone)/phoneRegisterPanel/button_getPhoneCode", "wait 1"); }
		finally { Console.SetOut(console); }
		string code = Regex.Match(log.ToString(), Regex.Escape(phone) + @" \(register\): (\d+)").Groups[1].Value;
		Do("click WebTip(Clone)/tipPanel/tipButton_sure1", "wait 2", "type phoneRegisterPanel/phoneCode_Input " + code, "type phoneRegisterPanel/passWard_Input pass" + phone,
			"click Register(Clone)/phoneRegisterPanel/sureBt_phone", "wait 1", "click WebTip(Clone)/tipPanel/tipButton_sure1", "wait 2", "type loginPanel/inputName " + phone, "type loginPanel/inputPass pass" + phone, "click loginPanel/btLogin", "wait 3",
			"click Tip(Clone)/tipGameObject/" + (push ? "DoubleButton2" : "DoubleButton1"), "wait 3");
		Assert.Equal("true", PlayerPrefs.GetString("isAutoLogin"));
		Assert.Null(World.Find("WebTip(Clone)"));
		if (nick == null) return;
		Do("click Login(Clone)/userInfoPanel/Buttons/Setting", "wait 1", "type Setting(Clone)/input_nickname " + nick);
		if (avatar)
		{
			string png = Path.Combine(Application.persistentDataPath, "me.png");
			File.WriteAllBytes(png, new Texture2D(8, 8).EncodeToPNG());
			Do("photo " + png, "click Setting(Clone)/texture_userAvatar", "wait 1", "click WebTip(Clone)/tipPanel/tipButton_sure1", "wait 2");
		}
		Do("click Setting(Clone)/Buttons/SettingInfo", "wait 1", "click WebTip(Clone)/tipPanel/tipButton_sure1", "wait 2");
		Assert.Null(World.Find("WebTip(Clone)"));
	}

	// A Wi-Fi sign-in page on the address of the stopped server: every request gets its HTML.
	static HttpListener Portal()
	{
		HttpListener l = new HttpListener();
		l.Prefixes.Add(Environment.GetEnvironmentVariable("GAME_SERVER") + "/");
		l.Start();
		byte[] page = Encoding.UTF8.GetBytes("<html><body>Sign in to use this Wi-Fi</body></html>");
		Task.Run(async () => { while (l.IsListening) { try { HttpListenerResponse r = (await l.GetContextAsync()).Response; r.ContentType = "text/html"; r.OutputStream.Write(page, 0, page.Length); r.Close(); } catch (Exception) { break; } } });
		return l;
	}

	// The game center of the signed-in user (the menu's Center), then its personal center.
	static void PersonalCenter()
	{
		if (World.Find("Login(Clone)") == null) Do("click GameMenu(Clone)/instals/Center", "wait 2");
		Do("click Login(Clone)/userInfoPanel/Buttons/PersonalData", "wait 1");
	}

	// Bob: two plants (a badge), no training. Alice, on a second phone: one plant, a training
	// (her handling is returned), nickname and avatar.
	static float TwoAccounts()
	{
		World.Start(true);
		Garden("Lily", "Iris"); SignUp("13900000002", "Bob");
		NewDevice(); Garden("Rose");
		float handling = Train(70, 90);
		SignUp("13900000001", "Alice", avatar: true);
		return handling;
	}

	[Fact]
	public void PersonalCenterShowsTheUserAndOpensEachScreen()
	{
		World.Start(true);
		Garden("Rose");
		SignUp("13900000001", "Alice", avatar: true);
		PersonalCenter();
		Assert.Equal("Alice", Label("PersonalCenter(Clone)/nickNameLabel"));
		Assert.Equal("13900000001", Label("PersonalCenter(Clone)/accountLabel"));
		Assert.Equal(PlayerPrefs.GetString("figureurl"), Tex("PersonalCenter(Clone)/userAvater"));
		Assert.StartsWith(Environment.GetEnvironmentVariable("GAME_SERVER") + "/img/avatar/", PlayerPrefs.GetString("figureurl"));
		foreach (string[] s in new[] { new[] { "ClickRanking", "Ranking(Clone)", "click Ranking(Clone)/backBt" }, new[] { "ClickBadge", "Badge(Clone)", "click Badge(Clone)/Buttons/Back" },
			new[] { "ClickBrainShow", "BrainShow(Clone)", "click BrainShow(Clone)/Buttons/Back" }, new[] { "ClickBrainData", "BrainData(Clone)", "click brainDataPanel/Buttons/BackToUserCenter" } })
		{
			Do("click PersonalCenter(Clone)/Buttons/" + s[0], "wait 2");
			Assert.NotNull(World.Find(s[1]));
			Assert.Null(World.Find("PersonalCenter(Clone)"));
			Do(s[2], "wait 1");
			Assert.Null(World.Find(s[1]));
			Assert.NotNull(World.Find("PersonalCenter(Clone)"));
		}
		Do("click PersonalCenter(Clone)/Buttons/Back", "wait 1");
		Assert.NotNull(World.Find("Login(Clone)/userInfoPanel"));
		Assert.Null(World.Find("PersonalCenter(Clone)"));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void RankingsListBothAccountsAndTheUsersPlace()
	{
		TwoAccounts();
		PersonalCenter();
		Do("click PersonalCenter(Clone)/Buttons/ClickRanking", "wait 2");
		// Plant credits: Bob has two plants, Alice one; the user's own place and name above the list.
		Assert.Equal("2", Label("Ranking(Clone)/currentRank"));
		Assert.Equal("Alice", Label("Ranking(Clone)/UserName"));
		Transform plant = World.Find("myGrid_plantCredits").transform;
		Assert.Equal(2, plant.childCount);
		Assert.Equal("Bob", plant.GetChild(0).Find("nickNameLabel").GetComponent<UILabel>().text);
		Assert.Equal("2", plant.GetChild(0).Find("plantCountLabel").GetComponent<UILabel>().text);
		Assert.Equal("defaultAvatar", plant.GetChild(0).Find("avtar").GetComponent<UITexture>().mainTexture.name);
		Assert.Equal("Alice", plant.GetChild(1).Find("nickNameLabel").GetComponent<UILabel>().text);
		Assert.Equal(PlayerPrefs.GetString("figureurl"), plant.GetChild(1).Find("avtar").GetComponent<UITexture>().mainTexture.name);
		Assert.Null(World.Find("WebLoading(Clone)"));
		// Deep relaxation: only Alice trained, so she leads; rows carry the flag of the country set.
		Do("click RelaxBt", "wait 2");
		Assert.Equal("1", Label("Ranking(Clone)/currentRank"));
		Transform relax = World.Find("myGrid_deepRelax").transform;
		Assert.Equal("Alice", relax.GetChild(0).Find("nickNameLabel").GetComponent<UILabel>().text);
		Assert.Equal("00:01:00", relax.GetChild(0).Find("deepRelaxTimeLabel").GetComponent<UILabel>().text);
		Assert.EndsWith(".png", relax.GetChild(0).Find("nationalityTexture").GetComponent<UITexture>().mainTexture.name);
		Assert.Equal("00:00:00", relax.GetChild(1).Find("deepRelaxTimeLabel").GetComponent<UILabel>().text);
		Do("click plantBt", "wait 1");
		Assert.Equal("2", Label("Ranking(Clone)/currentRank"));
		Assert.True(World.Find("myScrollView_plantCredits").activeInHierarchy);
		Do("click Ranking(Clone)/backBt", "wait 1");
		Assert.NotNull(World.Find("PersonalCenter(Clone)"));
		// A nickname with quotes, which the server escapes, shows as typed.
		Do("click PersonalCenter(Clone)/Buttons/Back", "wait 1", "click Login(Clone)/userInfoPanel/Buttons/Setting", "wait 1", "type Setting(Clone)/input_nickname A \"B\"",
			"click Setting(Clone)/Buttons/SettingInfo", "wait 1", "click WebTip(Clone)/tipPanel/tipButton_sure1", "wait 2");
		PersonalCenter();
		Do("click PersonalCenter(Clone)/Buttons/ClickRanking", "wait 2");
		Assert.Equal("A \"B\"", Label("Ranking(Clone)/UserName"));
		Assert.Equal("A \"B\"", World.Find("myGrid_plantCredits").transform.GetChild(1).Find("nickNameLabel").GetComponent<UILabel>().text);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void UnrankedUserSeesFiveHundredPlusAndUnreachableServerLeadsBack()
	{
		World.Start(true);
		Garden("Rose");
		SignUp("13900000003", push: false);
		PersonalCenter();
		Do("click PersonalCenter(Clone)/Buttons/ClickRanking", "wait 2");
		Assert.Equal("500+", Label("Ranking(Clone)/currentRank"));
		Assert.Equal("elrorix", Label("Ranking(Clone)/UserName"));
		Assert.Equal(0, World.Find("myGrid_plantCredits").transform.childCount);
		Do("click Ranking(Clone)/backBt", "wait 1", "click PersonalCenter(Clone)/Buttons/ClickBrainData", "wait 2");
		World.server.Stop();
		// A Wi-Fi sign-in page answering in its place: the brain statistics' ranking and the badges
		// show the error tip and leave no loading overlay.
		using (Portal())
		{
			Do("click Button_ranked", "wait 2");
			Assert.Equal("webErrorTip", Label("WebTip(Clone)/tipPanel/tipLabel"));
			Assert.Null(World.Find("WebLoading(Clone)"));
			Do("click WebTip(Clone)/tipPanel/tipButton_sure1", "click brainDataPanel/Buttons/BackToUserCenter", "wait 1", "click PersonalCenter(Clone)/Buttons/ClickBadge", "wait 2");
			Assert.Equal("webErrorTip", Label("WebTip(Clone)/tipPanel/tipLabel"));
			Assert.Null(World.Find("WebLoading(Clone)"));
			Do("click WebTip(Clone)/tipPanel/tipButton_sure1", "wait 2");
			Assert.NotNull(World.Find("PersonalCenter(Clone)"));
		}
		// With the server gone each screen shows the error, leaves no loading overlay and its OK
		// goes back to the personal center.
		foreach (string screen in new[] { "ClickRanking", "ClickBadge" })
		{
			Do("click PersonalCenter(Clone)/Buttons/" + screen, "wait 2");
			Assert.Null(World.Find("WebLoading(Clone)"));
			Assert.NotEqual("", Label("WebTip(Clone)/tipPanel/tipLabel"));
			Do("click WebTip(Clone)/tipPanel/tipButton_sure1", "wait 2");
			Assert.NotNull(World.Find("PersonalCenter(Clone)"));
			Assert.Null(World.Find("WebTip(Clone)"));
		}
	}

	[Fact]
	public void BadgesShowOneCardPerAppAndTheirTips()
	{
		// Alice (one plant) has none: an empty list.
		World.Start(true);
		Garden("Rose");
		SignUp("13900000001", "Alice");
		PersonalCenter();
		Do("click PersonalCenter(Clone)/Buttons/ClickBadge", "wait 2");
		Assert.Equal(0, World.Find("Badge(Clone)/myGrid").transform.childCount);
		Assert.Null(World.Find("WebLoading(Clone)"));
		// Bob's second plant earns a badge when his save is pushed at login.
		NewDevice();
		Garden("Lily", "Iris");
		SignUp("13900000002", "Bob");
		PersonalCenter();
		Do("click PersonalCenter(Clone)/Buttons/ClickBadge", "wait 2");
		GetBadge card = World.Find("Badge(Clone)/myGrid/BadgeItem(Clone)").GetComponent<GetBadge>();
		Assert.Equal(1, World.Find("Badge(Clone)/myGrid").transform.childCount);
		Assert.Equal("禅定花园", card.titleLabel.text);
		Assert.True(card.badgeTexture[0].gameObject.activeSelf);
		Assert.False(card.badgeTexture[1].gameObject.activeSelf);
		Assert.NotNull(card.badgeTexture[0].mainTexture);
		Assert.Null(World.Find("WebLoading(Clone)"));
		Do("click Badge(Clone)/myGrid/BadgeItem(Clone)/badge1");
		Assert.True(World.Find("badge1/TipPanel").activeSelf);
		Assert.Equal("意念园丁", Label("badge1/TipPanel/name"));
		Assert.Equal("拥有第二种盆景", Label("badge1/TipPanel/description"));
		Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Label("badge1/TipPanel/time"));
		Do("click Badge(Clone)/Buttons/Back", "wait 1");
		Assert.NotNull(World.Find("PersonalCenter(Clone)"));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void BrainShowFillsTheRingsFromTheTrainings()
	{
		World.Start(true);
		Garden("Rose");
		Train(70, 90);
		// The server gives each ability's total as a percent of the 98200 scale.
		double handling = Math.Round(float.Parse(PlayerPrefs.GetString("handling")) / 982.0, 2), meditation = Math.Round(float.Parse(PlayerPrefs.GetString("meditation")) / 982.0, 2);
		Assert.True(handling > 0 && meditation > 0);
		SignUp("13900000001", "Alice");
		PersonalCenter();
		Do("click PersonalCenter(Clone)/Buttons/ClickBrainShow", "wait 4");
		Assert.Equal(handling / 100, World.Find("dataCenterPanel/paichujinzhang").GetComponent<UISprite>().fillAmount, 4);
		Assert.Equal(meditation / 100, World.Find("dataCenterPanel/jingsiruding").GetComponent<UISprite>().fillAmount, 4);
		Assert.Equal(0f, World.Find("dataCenterPanel/danaoqiangzhuang").GetComponent<UISprite>().fillAmount);
		Do("click BrainShow(Clone)/brainShowTexture", "wait 1");
		Assert.Null(World.Find("BrainShow(Clone)/dataCenterPanel"));
		Assert.Equal(meditation + "%", Label("myGrid/item0/brainShowItem/Label"));
		Do("swipe left", "wait 1");
		Assert.Equal(handling + "%", Label("myGrid/item1/brainShowItem/Label"));
		Do("click BrainShow(Clone)/AppDataTexture", "wait 1");
		Assert.Equal("syncTip3", Label("WebTip(Clone)/tipPanel/tipLabel"));
		Do("click WebTip(Clone)/tipPanel/tipButton_sure1", "click BrainShow(Clone)/Buttons/Back", "wait 1");
		Assert.NotNull(World.Find("PersonalCenter(Clone)"));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void BrainStatisticsShowTotalsAbilitiesAndTheRanking()
	{
		float handling = TwoAccounts();
		PersonalCenter();
		Do("click PersonalCenter(Clone)/Buttons/ClickBrainData", "wait 2");
		// Total: Alice's handling is the maximum, the average is halved by Bob's zero.
		float user = Slider("Sliders/user5");
		Assert.Equal(handling / 98200f, user, 4);
		Assert.Equal(user, Slider("Sliders/max5"), 4);
		Assert.Equal(user / 2, Slider("Sliders/avg5"), 4);
		Assert.NotEqual("", Label("brainDataPanel/Panel_TotalData/adviceLabel"));
		Do("click DataObject/Button_handling");
		Assert.NotNull(World.Find("DataObject/Button_handling/Sprite"));
		Assert.Null(World.Find("DataObject/Button_strength/Sprite"));
		// Ability: year, month, week and day all show the session as this period's gain.
		Do("click Button_brainAbility", "wait 2");
		foreach (string span in new[] { "year", "month", "week", "day" })
		{
			Do("click " + span + "Button", "wait 2");
			Assert.Equal("+" + Math.Round(handling), Label("Grid_" + span + "/item5/label_addExp"));
			Assert.Equal("LV0", Label("Grid_" + span + "/item5/label_level"));
		}
		Do("click yearButton", "wait 1", "click Grid_year/item5", "wait 2");
		Assert.True(World.Find("Grid_year/item_DataPanel5").activeSelf);
		WMG_Series mine = World.Find("Grid_year/item_DataPanel5/DataObj/LineGraph/Series0").GetComponent<WMG_Series>();
		Assert.Equal((float)Math.Round(handling), mine.pointValues[DateTime.Today.Month - 1].y, 0);
		Assert.StartsWith("禅定花园", Label("Grid_year/item_DataPanel5/DataObj/AppData/Data1/Label"));
		// The week: a point a day from Monday to today (a Sunday is the seventh), the session on today's.
		Do("click weekButton", "wait 1", "click Grid_week/item5", "wait 2");
		WMG_Series week = World.Find("Grid_week/item_DataPanel5/DataObj/LineGraph/Series0").GetComponent<WMG_Series>();
		Assert.Equal(((int)DateTime.Today.DayOfWeek + 6) % 7 + 1, week.pointValues.Count);
		Assert.Equal((float)Math.Round(handling), week.pointValues[week.pointValues.Count - 1].y, 0);
		// Ranking: both accounts, Alice first; the head-to-head against a tapped row.
		Do("click Button_ranked", "wait 3");
		Assert.Equal("Alice", Label("Grid_ranked/item0/label_nickName"));
		Assert.Equal("Bob", Label("Grid_ranked/item1/label_nickName"));
		Assert.Equal("Alice", Label("PK/rankedPK_user/label_nickName"));
		Do("click Grid_ranked/item1", "wait 2");
		Assert.True(World.Find("Grid_ranked/item_DataPanel1").activeSelf);
		Assert.Equal("Bob", Label("Grid_ranked/item_DataPanel1/otherInfo/label_nickName"));
		Assert.Equal(user, Slider("Grid_ranked/item_DataPanel1/userInfo/slider_handling"), 4);
		// The help carousel and its back; then back to the game center.
		Do("click brainDataPanel/Buttons/ClickBrainDataTip", "wait 1");
		Assert.Null(World.Find("BrainData(Clone)/brainDataPanel"));
		Assert.Equal("brainShowCanDoTitle", Label("grid_tip/brainTip1/label_title"));
		Do("swipe left", "swipe left", "wait 1");
		Assert.Equal("3/8", Label("BrainDataTip(Clone)/label_index"));
		Do("swipe right", "wait 1");
		Assert.Equal("2/8", Label("BrainDataTip(Clone)/label_index"));
		// Its share sends the screenshot with no reward.
		Do("click BrainDataTip(Clone)/Buttons/WXShare", "wait 1");
		Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "share")));
		Assert.Equal(0, PlayerPrefs.GetInt("fisrtShare"));
		Do("click BrainDataTip(Clone)/button_back", "wait 1");
		Assert.Null(World.Find("BrainDataTip(Clone)"));
		Assert.NotNull(World.Find("BrainData(Clone)/brainDataPanel"));
		Do("click brainDataPanel/Buttons/BackToMenu", "wait 1");
		Assert.Null(World.Find("BrainData(Clone)"));
		Assert.NotNull(World.Find("Login(Clone)"));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void RankedUserWithoutAvatarKeepsTheDefaultOne()
	{
		// Bob (no avatar) gains more than Alice (avatar), so Alice is the last row downloaded.
		World.Start(true);
		Garden("Rose"); Train(55, 95); SignUp("13900000001", "Alice", avatar: true);
		NewDevice(); Garden("Lily"); Train(70, 90); SignUp("13900000002", "Bob");
		PersonalCenter();
		Do("click PersonalCenter(Clone)/Buttons/ClickBrainData", "wait 2", "click Button_ranked", "wait 3");
		Assert.Equal("Alice", Label("Grid_ranked/item1/label_nickName"));
		Assert.Equal("Bob", Label("PK/rankedPK_user/label_nickName"));
		Assert.Equal("defaultAvatar", Tex("PK/rankedPK_user/texture_avatar"));
		// The brain data tabs with the server gone: the tip, and no loading overlay left.
		World.server.Stop();
		Do("click Button_brainAbility", "wait 2");
		Assert.NotEqual("", Label("WebTip(Clone)/tipPanel/tipLabel"));
		Assert.Null(World.Find("WebLoading(Clone)"));
	}

	[Fact]
	public void FirstShareOfTheDayGivesSeedsAndCrystals()
	{
		World.Start(true);
		Garden("Rose");
		Train(70, 90);
		XMLManager xml = World.Find("ThinkGear").GetComponent<XMLManager>();
		int seeds = xml.GetFM()[1], crystals = xml.GetFM()[3];
		Do("click GameMenu(Clone)/Buttons/ToDay", "wait 2", "click GameGrades(Clone)/instals/OnShare", "wait 1");
		Assert.Equal(seeds + 50, xml.GetFM()[1]);
		Assert.Equal(crystals + 5, xml.GetFM()[3]);
		Assert.Equal("firstShare", Label("Tip(Clone)/tipGameObject/tipLabel"));
		string shares = Path.Combine(Application.persistentDataPath, "share");
		Assert.Single(Directory.GetFiles(shares));
		// Later shares that day give 20 seeds only, also through the share panel's own button.
		Do("click Tip(Clone)/tipGameObject/singleButton", "wait 1", "click ShareManager/btShare", "wait 1");
		Assert.Equal(seeds + 70, xml.GetFM()[1]);
		Assert.Equal(crystals + 5, xml.GetFM()[3]);
		Assert.Equal("shareSuccess", Label("Tip(Clone)/tipGameObject/tipLabel"));
		Assert.True(World.Find("ShareManager/btShare").activeSelf);
		Assert.Null(World.Find("ShareManager/panelShare"));
		Assert.Equal(10f, World.Find("ThinkGear/ThinkGearCamera").GetComponent<Camera>().depth);
		Assert.Equal(2, Directory.GetFiles(shares).Length);
		Assert.Empty(EngineHost.errors);
	}
}
