/*
 * Drives the game through text commands sent to World.Do (click, type, wait, photo) and checks
 * what follows through on-screen tips, PlayerPrefs, saved files and direct WWW calls. Each test
 * instance captures the console, so Code can read the verification codes that the server prints
 * instead of sending them. The helpers build a flow in order: Center starts a game and opens the
 * login panel, RegisterEmail or RegisterPhone add an account, and LogIn or LogInAndSync sign in.
 * Tips reads the WebTipMessage popups and CloseTips dismisses them, so stale tips do not leak into
 * a later assertion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

// The account jobs against the server stand-in: register, log in, WeChat, find password, save sync, news, settings.
public class AccountTests : IDisposable
{
	/// <summary>
	/// Kept so Dispose can put the real console back after each test.
	/// </summary>
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// Everything written to the console during one test collects here, and Code scans it.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// Synchronized guards the StringWriter when writes come from more than one thread.
	/// </summary>
	public AccountTests() { Console.SetOut(TextWriter.Synchronized(output)); }

	public void Dispose() { Console.SetOut(console); }

	/// <summary>
	/// Returns World.Do's result string; LogInAndSync requires it to be empty for the sync-question
	/// click.
	/// </summary>
	static string Do(string command) { return World.Do(command); }

	// A fresh game with a server, a first plant, then the menu's Center: the game center's login panel.
	static string Center(string plant = "Rose")
	{
		// World.Start returns the data folder; tests combine it with "UserFile" and file names to
		// check saves.
		string data = World.Start(true);
		// Set before the menu opens so the game begins logged off.
		GameKey.isLogin = false;
		Do("wait 4");
		Do("click ChoosePlants(Clone)/cultivationButton");
		Do("wait 1");
		Do("type ChoosePlants(Clone)/takeTheName/Input " + plant);
		Do("click ChoosePlants(Clone)/takeTheName/OK");
		Do("wait 3");
		Do("click GameMenu(Clone)/instals/Center");
		Do("wait 1");
		return data;
	}

	// The next start on the same data folder and server, up to the game center.
	static void Restart()
	{
		World.Boot();
		Do("wait 4");
		Do("click GameMenu(Clone)/instals/Center");
		Do("wait 2");
	}

	// The last code the server printed for "e-mail x" or "phone x".
	string Code(string to)
	{
		MatchCollection m = Regex.Matches(output.ToString(), Regex.Escape("[server] code for " + to + " (") + "\\w+\\): (\\d+)");
		Assert.NotEmpty(m);
		// The last match is taken, so a newer code for the same address wins over one sent earlier
		// in the test.
		return m[m.Count - 1].Groups[1].Value;
	}

	static List<string> Tips()
	{
		// Gives each tip's label text, which in these tests is a key such as code40012.
		// FindObjectsOfType returns no fixed order, so tests that expect several tips sort them
		// first.
		return UnityEngine.Object.FindObjectsOfType<WebTipMessage>().Select(t => t.tipLabel.text).ToList();
	}

	// Taps the sure (or cancel) button of every tip on screen.
	static void CloseTips(bool cancel = false)
	{
		foreach (WebTipMessage t in UnityEngine.Object.FindObjectsOfType<WebTipMessage>())
		{
			// A tip shows one of two sure buttons; the active tipButton_sure is used, else
			// tipButton_sure1.
			UIButton b = cancel ? t.tipButton_cancel : t.tipButton_sure.gameObject.activeSelf ? t.tipButton_sure : t.tipButton_sure1;
			NGUIState.Click(b.gameObject);
		}
		// Gives the dismissed tips time to go before the next Tips call.
		Do("wait 1.5");
	}

	/// <summary>
	/// Asserting the object exists first makes a missing panel fail the test here, instead of with
	/// a null reference later.
	/// </summary>
	static T Get<T>(string name) where T : Component
	{
		GameObject g = World.Find(name);
		Assert.NotNull(g);
		return g.GetComponent<T>();
	}

	/// <summary>
	/// Needs the login panel on screen. Code must run after the 1 s wait, so the server has printed
	/// the code by then.
	/// </summary>
	void RegisterEmail(string mail, string pwd)
	{
		Do("click Login(Clone)/loginPanel/Buttons/ClickRegister");
		Do("wait 0.5");
		Do("click Register(Clone)/Tabs/emailResterBt");
		Do("type Register(Clone)/emailResterPanel/email_Input " + mail);
		Do("click Register(Clone)/emailResterPanel/button_getEmailCode");
		Do("wait 1");
		Do("type Register(Clone)/emailResterPanel/emailCode_Input " + Code("e-mail " + mail));
		Do("type Register(Clone)/emailResterPanel/passWard2_Input " + pwd);
		Do("click Register(Clone)/emailResterPanel/sureBt_email");
		Do("wait 1");
		Assert.Contains("registerSucceed", Tips());
		CloseTips();
	}

	void RegisterPhone(string phone, string pwd)
	{
		// There is no tab click: this flow relies on the phone panel being the one shown when
		// Register opens.
		Do("click Login(Clone)/loginPanel/Buttons/ClickRegister");
		Do("wait 0.5");
		Do("type Register(Clone)/phoneRegisterPanel/phone_Input " + phone);
		Do("click Register(Clone)/phoneRegisterPanel/button_getPhoneCode");
		Do("wait 1");
		Do("type Register(Clone)/phoneRegisterPanel/phoneCode_Input " + Code("phone " + phone));
		Do("type Register(Clone)/phoneRegisterPanel/passWard_Input " + pwd);
		Do("click Register(Clone)/phoneRegisterPanel/sureBt_phone");
		Do("wait 1");
		Assert.Contains("registerSucceed", Tips());
		CloseTips();
	}

	/// <summary>
	/// Checks nothing itself; callers assert on the tips or panels that follow.
	/// </summary>
	static void LogIn(string name, string pwd)
	{
		Do("type Login(Clone)/loginPanel/inputName " + name);
		Do("type Login(Clone)/loginPanel/inputPass " + pwd);
		Do("click Login(Clone)/loginPanel/btLogin");
		Do("wait 2");
	}

	// Logs in and answers the first sync question with push (true) or pull.
	static void LogInAndSync(string name, string pwd, bool push = true)
	{
		LogIn(name, pwd);
		// The sync question must be on screen; DoubleButton2 pushes the local save and
		// DoubleButton1 pulls the server's.
		Assert.Equal("", Do("click Tip(Clone)/tipGameObject/DoubleButton" + (push ? "2" : "1")));
		Do("wait 1");
	}

	[Fact]
	public void RegisterByEmailAndByPhoneShowsEachTipAndSucceeds()
	{
		Center();
		Do("click Login(Clone)/loginPanel/Buttons/ClickRegister");
		Do("wait 0.5");
		Do("click Register(Clone)/Tabs/emailResterBt");
		// No tips are closed until the end, so four accumulate: empty email gives emailEmpty,
		// "alice@" gives emailFormat, no code gives phoneCodeNull, and the made-up code 000000
		// gives code40012 from the server.
		Do("click Register(Clone)/emailResterPanel/sureBt_email");
		Do("type Register(Clone)/emailResterPanel/email_Input alice@");
		Do("click Register(Clone)/emailResterPanel/sureBt_email");
		Do("type Register(Clone)/emailResterPanel/email_Input alice@example.com");
		Do("type Register(Clone)/emailResterPanel/passWard2_Input abc123");
		Do("click Register(Clone)/emailResterPanel/sureBt_email");
		Do("type Register(Clone)/emailResterPanel/emailCode_Input 000000");
		Do("click Register(Clone)/emailResterPanel/sureBt_email");
		Do("wait 1");
		Assert.Equal(new[] { "code40012", "emailEmpty", "emailFormat", "phoneCodeNull" }, Tips().OrderBy(s => s));
		CloseTips();
		Do("click Register(Clone)/Buttons/Back");
		RegisterEmail("alice@example.com", "abc123");

		Do("click Login(Clone)/loginPanel/Buttons/ClickRegister");
		Do("wait 0.5");
		Do("type Register(Clone)/phoneRegisterPanel/phone_Input 13800138000");
		// Submitting with no code gives phoneCodeNull at once, with no wait, so that check runs
		// without the server.
		Do("click Register(Clone)/phoneRegisterPanel/sureBt_phone");
		Assert.Equal(new[] { "phoneCodeNull" }, Tips());
		Do("click Register(Clone)/phoneRegisterPanel/button_getPhoneCode");
		Do("wait 1");
		// A code was really requested, but 000000 is not it, so the server answers code40012.
		Do("type Register(Clone)/phoneRegisterPanel/phoneCode_Input 000000");
		Do("type Register(Clone)/phoneRegisterPanel/passWard_Input pass4567");
		Do("click Register(Clone)/phoneRegisterPanel/sureBt_phone");
		Do("wait 1");
		Assert.Contains("code40012", Tips());
		CloseTips();
		Do("click Register(Clone)/Buttons/Back");
		RegisterPhone("13800138000", "pass4567");
		// After a successful registration, the login screen is shown again.
		Assert.NotNull(World.Find("Login(Clone)"));
	}

	[Fact]
	public void LogInStaysLoggedInOnTheNextStartAndLogsOut()
	{
		string data = Center();
		RegisterEmail("alice@example.com", "abc123");
		// A wrong password gives code40011.
		LogIn("alice@example.com", "wrong1");
		Assert.Equal(new[] { "code40011" }, Tips());
		CloseTips();
		LogInAndSync("alice@example.com", "abc123");
		string uid = PlayerPrefs.GetString("uid");
		// The first registered account gets uid 1. The password is not kept in PlayerPrefs, and
		// the save file is named by uid, not "player1".
		Assert.Equal("1", uid);
		Assert.Equal("alice@example.com", PlayerPrefs.GetString("uname"));
		Assert.Equal("", PlayerPrefs.GetString("upass"));
		Assert.NotEqual("", PlayerPrefs.GetString("Token"));
		Assert.True(File.Exists(Path.Combine(data, "UserFile", uid)));
		Assert.False(File.Exists(Path.Combine(data, "UserFile", "player1")));
		Login login = Get<Login>("Login(Clone)");
		Assert.True(login.userInfoPanel.activeSelf);

		// After a restart with the token kept, the user panel shows straight away and no tips
		// appear.
		Restart();
		login = Get<Login>("Login(Clone)");
		Assert.True(login.userInfoPanel.activeSelf);
		Assert.False(login.loginPanel.activeSelf);
		Assert.Empty(Tips());
		Do("click Login(Clone)/userInfoPanel/Buttons/OnBack");
		Do("wait 1");
		Assert.Null(World.Find("Login(Clone)"));
		Assert.NotNull(World.Find("GameMenu(Clone)"));
		Do("click GameMenu(Clone)/instals/Center");
		Do("wait 2");
		login = Get<Login>("Login(Clone)");

		// Logging out clears the token and turns auto-login off, so the next start shows the login
		// panel.
		Do("click Login(Clone)/userInfoPanel/Buttons/Cancellation");
		Assert.Equal(new[] { "webTipLogout" }, Tips());
		CloseTips();
		Assert.True(login.loginPanel.activeSelf);
		Assert.Equal("", PlayerPrefs.GetString("Token"));
		Assert.Equal("false", PlayerPrefs.GetString("isAutoLogin"));
		Restart();
		Assert.True(Get<Login>("Login(Clone)").loginPanel.activeSelf);

		// Another account on the same device keeps to its own file.
		RegisterEmail("bob@example.com", "abc123");
		LogInAndSync("bob@example.com", "abc123");
		Assert.Equal("2", PlayerPrefs.GetString("user_cur"));
		Assert.True(File.Exists(Path.Combine(data, "UserFile", uid)));
		Assert.Equal(1, Draretec.TYXml.XmlToObject(uid).user_id);
	}

	[Fact]
	public void WechatLoginSignsInByUnionId()
	{
		Center();
		RegisterEmail("alice@example.com", "abc123");
		LogInAndSync("alice@example.com", "abc123");
		Do("click Login(Clone)/userInfoPanel/Buttons/Cancellation");
		CloseTips();
		// The variable is saved and restored in finally, so later tests see its earlier value.
		string before = Environment.GetEnvironmentVariable("WECHAT_USER");
		try
		{
			Environment.SetEnvironmentVariable("WECHAT_USER", "wx-union-7,,0,Mei");
			Do("click Login(Clone)/loginPanel/wechatLoginBt");
			Do("wait 2");
			Login login = Get<Login>("Login(Clone)");
			Assert.Equal("Mei", login.label_nickname.text);
			Assert.Equal("Mei", PlayerPrefs.GetString("unick"));
			// A WeChat account has no e-mail or phone name, so uname stays empty.
			Assert.Equal("", PlayerPrefs.GetString("uname"));
			string uid = PlayerPrefs.GetString("uid");
			Assert.NotEqual("", PlayerPrefs.GetString("Token"));
			Do("click Tip(Clone)/tipGameObject/DoubleButton2");
			Do("click Login(Clone)/userInfoPanel/Buttons/Cancellation");
			CloseTips();
			// The same WECHAT_USER value signs in to the same uid as before.
			Do("click Login(Clone)/loginPanel/wechatLoginBt");
			Do("wait 2");
			Assert.Equal(uid, PlayerPrefs.GetString("uid"));
			Assert.True(login.userInfoPanel.activeSelf);
		}
		finally { Environment.SetEnvironmentVariable("WECHAT_USER", before); }
	}

	[Fact]
	public void FindPasswordByPhoneAndByEmailThenLogInWithTheNewOne()
	{
		Center();
		RegisterPhone("13800138000", "pass4567");
		RegisterEmail("bob@example.com", "abc123");

		Do("click Login(Clone)/loginPanel/Buttons/FindPassward");
		Do("wait 0.5");
		Do("type FindPassward(Clone)/phoneFindPanel/phoneInput 13800138000");
		// Three tips build up: phoneCodeNull for no code, sendPhoneCodeSucceed when the code is
		// sent, and code40012 for the made-up code.
		Do("click FindPassward(Clone)/phoneFindPanel/sureBt_phone");
		Do("click FindPassward(Clone)/phoneFindPanel/button_getPhoneCode");
		Do("wait 1");
		Do("type FindPassward(Clone)/phoneFindPanel/phoneCodeInput 000000");
		Do("type FindPassward(Clone)/phoneFindPanel/passwardPhoneInput newpass1");
		Do("click FindPassward(Clone)/phoneFindPanel/sureBt_phone");
		Do("wait 1");
		Assert.Equal(new[] { "code40012", "phoneCodeNull", "sendPhoneCodeSucceed" }, Tips().OrderBy(s => s));
		CloseTips();
		Do("type FindPassward(Clone)/phoneFindPanel/phoneCodeInput " + Code("phone 13800138000"));
		Do("click FindPassward(Clone)/phoneFindPanel/sureBt_phone");
		Do("wait 1");
		Assert.Equal(new[] { "code0" }, Tips());
		CloseTips();

		Do("click Login(Clone)/loginPanel/Buttons/FindPassward");
		Do("wait 0.5");
		Do("click FindPassward(Clone)/Tabs/emailFindBt");
		Do("type FindPassward(Clone)/emailFindPanel/emailInput bob@example.com");
		Do("click FindPassward(Clone)/emailFindPanel/button_getEmailCode");
		Do("wait 1");
		Do("type FindPassward(Clone)/emailFindPanel/emailCodeInput " + Code("e-mail bob@example.com"));
		Do("type FindPassward(Clone)/emailFindPanel/passwardEmailInput newmail2");
		Do("click FindPassward(Clone)/emailFindPanel/sureBt_email");
		Do("wait 1");
		Assert.Contains("code0", Tips());
		CloseTips();

		// The old password is rejected with code40011 once it has been replaced.
		LogIn("13800138000", "pass4567");
		Assert.Equal(new[] { "code40011" }, Tips());
		CloseTips();
		LogInAndSync("13800138000", "newpass1");
		Do("click Login(Clone)/userInfoPanel/Buttons/Cancellation");
		CloseTips();
		LogIn("bob@example.com", "newmail2");
		Assert.Equal("bob@example.com", PlayerPrefs.GetString("uname"));
		Assert.True(Get<Login>("Login(Clone)").userInfoPanel.activeSelf);
	}

	// Brain show percents of the logged-in user, through a signed call of the game's own address.
	static JSONObject Signed(string url)
	{
		string token = PlayerPrefs.GetString("Token"), nonce = BackgroundFunction.CreateRandomString(), time = BackgroundFunction.CreateTimestamp().ToString();
		WWW w = new WWW(url + "token=" + token + "&nonce=" + nonce + "&timestamp=" + time + "&signature=" + BackgroundFunction.Sha1(token, nonce, time));
		Do("wait 0.1");
		return JSONObject.Parse(w.text);
	}

	[Fact]
	public void SaveSyncPushesBadgesOnceAndSpectrumThenPullsOnAnotherFolder()
	{
		Center();
		RegisterEmail("alice@example.com", "abc123");
		// Seven plants, one of each kind, all at level 4: both plant badges.
		XMLManager mine = World.Find("ThinkGear").GetComponent<XMLManager>();
		// Seeds seven plants at level 4 before the first push, so the push has badges to award.
		mine.WriteIntoXML(mine.GetFM()[1], mine.GetDate()[0].plant_num, 0, 0, 4, 0);
		for (int i = 1; i < 7; i++) mine.WriteIntoXML(100 + i, "P" + i, 0, 0, 4, i, 0, i + 1);
		// These totals are pushed with the first sync; afterwards the local values read "0", and
		// the server's brain show returns 10 and 100.
		PlayerPrefs.SetString("focus", "9820");
		PlayerPrefs.SetString("meditation", "120000");
		GameKey.isGetNewBadge = false;
		LogInAndSync("alice@example.com", "abc123");
		Assert.True(GameKey.isGetNewBadge);
		Assert.Equal("0", PlayerPrefs.GetString("focus"));
		Assert.Equal("0", PlayerPrefs.GetString("meditation"));
		// The plant badge must appear in the server's badge list for this user.
		Assert.Contains("盆景收藏家", Signed(GameKey.url_Badge)["data"].Array.Select(b => b.Obj["badge_name"].Str));
		JSONObject show = Signed(GameKey.url_BrainShow);
		Assert.Equal("10", show["focus"].ToString());
		Assert.Equal("100", show["meditation"].ToString());
		// A second push must not award the badges again, so isGetNewBadge stays false and no tip
		// appears.
		Do("click Login(Clone)/userInfoPanel/Buttons/UserPush");
		Do("wait 1");
		Assert.False(GameKey.isGetNewBadge);
		Assert.Empty(Tips());

		// A new GAME_DATA folder stands for another device; it starts with its own Tulip plant
		// before the pull.
		string other = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA", other);
		World.Boot();
		Do("wait 4");
		Do("click ChoosePlants(Clone)/cultivationButton");
		Do("wait 1");
		Do("type ChoosePlants(Clone)/takeTheName/Input Tulip");
		Do("click ChoosePlants(Clone)/takeTheName/OK");
		Do("wait 3");
		Do("click GameMenu(Clone)/instals/Center");
		Do("wait 1");
		// Pulling with DoubleButton1 replaces the local plants with the server's seven, so Tulip
		// is gone and the account is uid 1.
		LogInAndSync("alice@example.com", "abc123", false);
		XMLManager xml = World.Find("ThinkGear").GetComponent<XMLManager>();
		Assert.Equal("1", PlayerPrefs.GetString("user_cur"));
		Assert.Equal(new[] { "Rose", "P1", "P2", "P3", "P4", "P5", "P6" }, xml.GetDate().Select(p => p.plant_name));
		Assert.Equal(7, xml.GetFM()[0]);
	}

	[Fact]
	public void NewsTickerScrollsTheServerNotice()
	{
		Center();
		RegisterEmail("alice@example.com", "abc123");
		LogInAndSync("alice@example.com", "abc123");
		Restart();
		Login login = Get<Login>("Login(Clone)");
		// After a restart, the ticker shows the server's notice text.
		Assert.Equal("Welcome to the Zen Garden.", login.newsLabel.text);
		Transform ticker = login.newsLabel.transform.parent;
		TweenPosition tween = ticker.GetComponent<TweenPosition>();
		Assert.Equal(UITweener.Style.Loop, tween.style);
		// The loop ends at -(label width + 350), so the whole text scrolls out; after 0.2 s the
		// position has moved and stays between that end and 0.
		Assert.Equal(-(login.newsLabel.width + 350), tween.to.x);
		float x = ticker.localPosition.x;
		Do("wait 0.2");
		Assert.NotEqual(x, ticker.localPosition.x);
		Assert.InRange(ticker.localPosition.x, tween.to.x, 0f);
	}

	[Fact]
	public void SettingsSaveNicknameSexAndAvatarAndAskBeforeLeaving()
	{
		string data = Center();
		RegisterEmail("alice@example.com", "abc123");
		LogInAndSync("alice@example.com", "abc123");
		Do("click Login(Clone)/userInfoPanel/Buttons/Setting");
		Do("wait 0.5");
		Do("type Setting(Clone)/input_nickname Alice");
		// Leaving with an unsaved nickname asks first; cancelling that tip leaves unick unchanged.
		Do("click Setting(Clone)/Buttons/Back");
		Assert.Equal(new[] { "setInfoTip" }, Tips());
		CloseTips(true);
		Assert.Equal("", PlayerPrefs.GetString("unick"));

		Do("click Login(Clone)/userInfoPanel/Buttons/Setting");
		Do("wait 0.5");
		Do("type Setting(Clone)/input_nickname Alice");
		Do("click Setting(Clone)/Sex/toggle_sex_woman");
		// Saving stores the nickname, and the woman toggle saves userSex as "1".
		Do("click Setting(Clone)/Buttons/SettingInfo");
		Do("wait 1");
		Assert.Equal(new[] { "code0" }, Tips());
		Assert.Equal("Alice", PlayerPrefs.GetString("unick"));
		Assert.Equal("1", PlayerPrefs.GetString("userSex"));
		CloseTips();

		Do("click Login(Clone)/userInfoPanel/Buttons/Setting");
		Do("wait 0.5");
		Assert.True(Get<SettingManager>("Setting(Clone)").toggle_sex_woman.value);
		string photo = Path.Combine(data, "face.png");
		// A 40x30 PNG lets the width and height checks prove that the uploaded picture is the one
		// shown, in Setting and then in Login.
		File.WriteAllBytes(photo, new Texture2D(40, 30).EncodeToPNG());
		Do("photo " + photo);
		Do("click Setting(Clone)/texture_userAvatar");
		Do("wait 1");
		Assert.StartsWith(GameKey.ip_active + "/img/avatar/", PlayerPrefs.GetString("figureurl"));
		Assert.Equal(40, Get<SettingManager>("Setting(Clone)").texture_userAvatar.mainTexture.width);
		CloseTips();
		Do("click Setting(Clone)/Buttons/Back");
		Do("wait 1");
		Login login = Get<Login>("Login(Clone)");
		Assert.Equal("Alice", login.label_nickname.text);
		Assert.Equal(30, login.userAvatar.mainTexture.height);
	}

	[Fact]
	public void ChangePasswordLogsOutAndTheNewOneLogsIn()
	{
		Center();
		RegisterPhone("13800138000", "pass4567");
		LogInAndSync("13800138000", "pass4567");
		Do("click Login(Clone)/userInfoPanel/Buttons/Setting");
		Do("wait 0.5");
		Do("click Setting(Clone)/Buttons/SettingPwd");
		Do("wait 0.5");
		Do("type SettingPwd(Clone)/setPassward/oldPasswardInput pass9999");
		Do("type SettingPwd(Clone)/setPassward/newPasswardInput bobnew12");
		// Two checks build up: the first OK fails the match (pwdNotSame), and the second, with a
		// matching pair, fails on the wrong old password (code40013).
		Do("type SettingPwd(Clone)/setPassward/newPasswardAgainInput bobnew13");
		Do("click SettingPwd(Clone)/setPassward/OK");
		Do("type SettingPwd(Clone)/setPassward/newPasswardAgainInput bobnew12");
		Do("click SettingPwd(Clone)/setPassward/OK");
		Do("wait 1");
		Assert.Equal(new[] { "code40013", "pwdNotSame" }, Tips().OrderBy(s => s));
		CloseTips();
		Do("type SettingPwd(Clone)/setPassward/oldPasswardInput pass4567");
		Do("click SettingPwd(Clone)/setPassward/OK");
		Do("wait 1");
		// A changed password closes both setting panels and logs out, clearing the token; after
		// that only the new password works.
		Assert.Equal(new[] { "updatePwdSucceed" }, Tips());
		CloseTips();
		Assert.Null(World.Find("SettingPwd(Clone)"));
		Assert.Null(World.Find("Setting(Clone)"));
		Assert.True(Get<Login>("Login(Clone)").loginPanel.activeSelf);
		Assert.Equal("", PlayerPrefs.GetString("Token"));
		LogIn("13800138000", "pass4567");
		Assert.Equal(new[] { "code40011" }, Tips());
		CloseTips();
		LogIn("13800138000", "bobnew12");
		Assert.True(Get<Login>("Login(Clone)").userInfoPanel.activeSelf);
	}

	[Fact]
	public void BindPhoneAndEmailThenBothLogIn()
	{
		Center();
		RegisterEmail("alice@example.com", "abc123");
		LogInAndSync("alice@example.com", "abc123");
		Do("click Login(Clone)/userInfoPanel/Buttons/Setting");
		Do("wait 0.5");
		Do("click Setting(Clone)/Buttons/ClickBindAccount");
		Do("wait 0.5");
		Do("type BindAccount(Clone)/phoneBindPanel/phoneInput 13900139000");
		// Binding without a code gives phoneCodeNull; with the printed code it gives code0 and
		// closes BindAccount.
		Do("click BindAccount(Clone)/phoneBindPanel/button_phoneBindSure");
		Assert.Equal(new[] { "phoneCodeNull" }, Tips());
		CloseTips();
		Do("click BindAccount(Clone)/phoneBindPanel/button_getPhoneCode");
		Do("wait 1");
		Do("type BindAccount(Clone)/phoneBindPanel/phoneCodeInput " + Code("phone 13900139000"));
		Do("click BindAccount(Clone)/phoneBindPanel/button_phoneBindSure");
		Do("wait 1");
		Assert.Contains("code0", Tips());
		CloseTips();
		Assert.Null(World.Find("BindAccount(Clone)"));

		Do("click Setting(Clone)/Buttons/Back");
		Do("wait 1");
		CloseTips();
		// The bound phone logs in with alice's password to uid 1, so it joined her account rather
		// than making a new one.
		LogIn("13900139000", "abc123");
		Assert.Equal("1", PlayerPrefs.GetString("uid"));
		Do("click Login(Clone)/userInfoPanel/Buttons/Setting");
		Do("wait 0.5");
		Do("click Setting(Clone)/Buttons/ClickBindAccount");
		Do("wait 0.5");
		Do("click BindAccount(Clone)/Tabs/button_EmailBind");
		Do("type BindAccount(Clone)/emailBindPanel/emailInput alice2@example.com");
		Do("click BindAccount(Clone)/emailBindPanel/button_getEmailCode");
		Do("wait 1");
		Do("type BindAccount(Clone)/emailBindPanel/input_emailCode " + Code("e-mail alice2@example.com"));
		Do("click BindAccount(Clone)/emailBindPanel/button_emailBindSure");
		Do("wait 1");
		Assert.Contains("code0", Tips());
		CloseTips();
		Do("click Setting(Clone)/Buttons/Back");
		Do("wait 1");
		CloseTips();
		LogIn("alice2@example.com", "abc123");
		Assert.Equal("1", PlayerPrefs.GetString("uid"));
	}

	[Fact]
	public void SignatureAndCredentialCryptoRoundTripThroughTheServer()
	{
		World.Start(true);
		Do("wait 4");
		// The expected value is the standard SHA-1 of "abc", so the parts "c", "ab" and "" are
		// joined with no separator, in an order that puts ab before c.
		Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", BackgroundFunction.Sha1("c", "ab", ""));

		WWWForm code = new WWWForm();
		code.AddField("phone", "13700137000");
		WWW sent = new WWW(GameKey.url_phoneCode_register, code);
		Do("wait 0.1");
		// The response does not carry the code; the test reads it from the server's console line
		// instead.
		Assert.Null(JSONObject.Parse(sent.text)["phone_code"]);

		WWWForm reg = new WWWForm();
		// Each field is run through EncryptAES twice; code 0 at the end shows the server accepts
		// this.
		reg.AddField("PhoneCode", BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES(Code("phone 13700137000"))));
		reg.AddField("Phone", BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES("13700137000")));
		reg.AddField("Password", BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES("密码pass1")));
		WWW done = new WWW(GameKey.url_PhoneRegister, reg);
		WWWForm login = new WWWForm();
		login.AddField("username", BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES("13700137000")));
		login.AddField("userpwd", BackgroundFunction.EncryptAES(BackgroundFunction.EncryptAES("密码pass1")));
		// Waiting between the two requests lets registration finish before the login for that
		// phone is sent.
		Do("wait 0.1");
		WWW answer = new WWW(GameKey.url_login, login);
		Do("wait 0.1");
		Assert.Equal("0", JSONObject.Parse(done.text)["code"].ToString());
		string token = JSONObject.Parse(answer.text)["token"].Str;
		// Decrypting the token twice with DES gives the uid, then the phone, each followed by "|".
		Assert.StartsWith("1|13700137000|", BackgroundFunction.DecryptDES(BackgroundFunction.DecryptDES(token)));

		string nonce = BackgroundFunction.CreateRandomString(), time = BackgroundFunction.CreateTimestamp().ToString();
		WWW good = new WWW(GameKey.url_BrainShow + "token=" + token + "&nonce=" + nonce + "&timestamp=" + time + "&signature=" + BackgroundFunction.Sha1(token, nonce, time));
		// Signing with a changed timestamp makes the signature fail to match, and the server
		// answers 40002.
		WWW bad = new WWW(GameKey.url_BrainShow + "token=" + token + "&nonce=" + nonce + "&timestamp=" + time + "&signature=" + BackgroundFunction.Sha1(token, nonce, time + "1"));
		Do("wait 0.1");
		Assert.Equal("0", JSONObject.Parse(good.text)["code"].ToString());
		Assert.Equal("40002", JSONObject.Parse(bad.text)["code"].ToString());
	}

	[Fact]
	public void GetJsonUnwrapsJsonSentAsAnEscapedString()
	{
		World.Start();
		Do("wait 4");
		// The JSON is sent as a quoted string with escaped quotes; GetJson must strip the outer
		// quotes and the backslashes.
		string wrapped = "\"{\\\"code\\\":40011,\\\"msg\\\":\\\"wrong\\\"}\"";
		string js = GameController.instance.GetJson(wrapped);
		Assert.Equal("{\"code\":40011,\"msg\":\"wrong\"}", js);
		// Login and FindPassward must unwrap the text exactly as GameController does.
		Assert.Equal(js, new GameObject("g").AddComponent<Login>().GetJson(wrapped));
		Assert.Equal(js, new GameObject("f").AddComponent<FindPassward>().GetJson(wrapped));
		JSONObject jo = JSONObject.Parse(js);
		Assert.Equal(40011, int.Parse(jo["code"].ToString()));
		Assert.Equal("wrong", jo["msg"].Str);
		// Stray quotes around a nested object are removed: {"a":''{"b":1}"} becomes {"a":{"b":1}}.
		Assert.Equal("{\"a\":{\"b\":1}}", GameController.instance.GetJson("{\"a\":''{\"b\":1}\"}"));
	}

	// A server that takes every request and never answers.
	static HttpListener Silent()
	{
		// Binding to port 0 makes the OS pick a free port; the probe is stopped so HttpListener
		// can take that port.
		var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener l = new HttpListener();
		l.Prefixes.Add(address + "/");
		l.Start();
		// Each request is accepted and never answered; the loop ends when Stop makes
		// GetContextAsync throw.
		Task.Run(async () => { while (l.IsListening) { try { await l.GetContextAsync(); } catch (Exception) { break; } } });
		// Repoints the game's base address and rebuilds its URLs, so the next calls go to the
		// silent server.
		GameKey.ip_active = address;
		GameKey.InitUrl();
		return l;
	}

	[Fact]
	public void LoginWithNoAnswerShowsNoResponseAndAServerDownShowsItsError()
	{
		Center();
		HttpListener silent = Silent();
		try
		{
			LogIn("alice@example.com", "abc123");
			Login login = Get<Login>("Login(Clone)");
			Assert.Empty(Tips());
			// While the request waits, the login button is disabled and no tip shows yet.
			Assert.False(login.btLogin.enabled);
			Do("wait 20");
			// After the wait, the game gives up with NoResponse and restores the button and label,
			// with the loading screen gone.
			Assert.Equal(new[] { "NoResponse" }, Tips());
			Assert.True(login.btLogin.enabled);
			Assert.Equal("loginBt", login.btLogin.GetComponentInChildren<UILabel>().text);
			Assert.True(login.loginPanel.activeSelf);
			Assert.Null(World.Find("WebLoading(Clone)"));
			CloseTips();
		}
		finally { silent.Stop(); silent.Close(); }
		// The listener is closed but GameKey still points at its port, so this login fails at once
		// with a single tip other than NoResponse.
		LogIn("alice@example.com", "abc123");
		Assert.Single(Tips());
		Assert.NotEqual("NoResponse", Tips()[0]);
		Assert.True(Get<Login>("Login(Clone)").btLogin.enabled);
	}
}
