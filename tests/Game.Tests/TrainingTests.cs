using System;
using System.Collections.Generic;
using Draretec;
using Draretec.GameData;
using UnityEngine;
using Xunit;

// The training jobs: settings, the headset session and its scoring, the dashboard, the results screen.
public class TrainingTests
{
	// A new world at the garden menu with one plant (100 seeds).
	static void Home()
	{
		World.Start();
		World.Do("wait 4");
		World.Do("click ChoosePlants(Clone)/cultivationButton");
		World.Do("wait 1");
		World.Do("type ChoosePlants(Clone)/takeTheName/Input Rose");
		World.Do("click ChoosePlants(Clone)/takeTheName/OK");
		World.Do("wait 2");
		World.Do("click Tip(Clone)/tipGameObject/singleButton");
	}

	// From the menu: the settings screen, the slider (when given), then the session is started
	// (with a length in seconds in place of the slider's, when given).
	static GameManager Begin(string slider = null, int seconds = 0)
	{
		World.Do("click GameMenu(Clone)/Buttons/StartTrainingSet");
		World.Do("wait 2");
		if (slider != null) World.Do("type TrainingSet(Clone)/uis " + slider);
		World.Do("click TrainingSet(Clone)/Buttons/StartTraining");
		if (seconds > 0) GameManager.timeCount = seconds;
		World.Do("wait 3");
		return Get<GameManager>("GameTraining(Clone)");
	}

	// One reading, then the frames until the session has taken it.
	static void Feed(GameManager g, int att, int med)
	{
		int n = g.medList.Count;
		World.Do("headset " + att + " " + med);
		for (int i = 0; i < 900 && g.medList.Count == n; i++) World.Do("wait 0.03");
	}

	// From the session's result, by the results screen, back to the menu.
	static void ToMenu()
	{
		World.Do("click GameTraining(Clone)/result/Buttons/Again");
		World.Do("click GameGrades(Clone)/Buttons/GradesBack");
		World.Do("wait 2");
	}

	static T Get<T>(string path) where T : Component { return World.Find(path).GetComponent<T>(); }
	static string Text(string path) { return Get<UILabel>(path).text; }
	static string Sprite(string path) { return Get<UISprite>(path).spriteName; }
	static XMLManager Xml() { return Get<XMLManager>("ThinkGear"); }
	static garden_practice Today() { List<garden_practice> l = Xml().GetDate1(); return l[l.Count - 1]; }

	[Fact]
	public void SettingsStartASessionOfTheChosenLength()
	{
		Home();
		World.Do("headset 40 70");
		World.Do("click GameMenu(Clone)/Buttons/StartTrainingSet");
		World.Do("wait 2");
		World.Do("type TrainingSet(Clone)/uis 0.1");
		Assert.Equal("6", Text("TrainingSet(Clone)/silderLabel"));
		World.Do("click TrainingSet(Clone)/voice");
		Assert.Equal(1, PlayerPrefs.GetInt("IsPlayVoice"));
		Assert.Equal("OFF", Sprite("TrainingSet(Clone)/voice"));
		World.Do("click TrainingSet(Clone)/isBL");
		Assert.Equal(1, PlayerPrefs.GetInt("IsBL"));
		World.Do("click TrainingSet(Clone)/Buttons/NextSong");
		Assert.Equal(1, PlayerPrefs.GetInt("SongCount"));
		Assert.Equal("musicName1", Text("TrainingSet(Clone)/musicLabel1"));
		World.Do("click TrainingSet(Clone)/Buttons/StartTraining");
		Assert.Equal(360, GameManager.timeCount);
		Assert.NotNull(World.Find("Loading(Clone)"));
		World.Do("wait 3");
		Assert.Null(World.Find("TrainingSet(Clone)"));
		Assert.Equal("06:00", Text("GameTraining(Clone)/training/timeLabel"));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void BrainwaveMusicNeedsTheHeadsetAndSlotTenIsTheMusicLibrary()
	{
		Home();
		PlayerPrefs.SetInt("IsBL", 1);
		World.Do("click GameMenu(Clone)/Buttons/StartTrainingSet");
		World.Do("wait 2");
		// No headset: brainwave music is switched off and its button takes no tap.
		Assert.Equal(0, PlayerPrefs.GetInt("IsBL"));
		Assert.Equal("not clickable TrainingSet(Clone)/isBL", World.Do("click TrainingSet(Clone)/isBL"));
		World.Do("click TrainingSet(Clone)/Buttons/BackTrainSeting");
		World.Do("wait 2");
		Assert.Null(World.Find("TrainingSet(Clone)"));
		World.Do("headset 40 70");
		World.Do("click GameMenu(Clone)/Buttons/StartTrainingSet");
		World.Do("wait 2");
		World.Do("click TrainingSet(Clone)/isBL");
		Assert.Equal(1, PlayerPrefs.GetInt("IsBL"));
		// Back from the first track is slot 10: brainwave music goes off, the picker opens; tracks wrap both ways.
		World.Do("click TrainingSet(Clone)/Buttons/PrevSong");
		Assert.Equal(10, PlayerPrefs.GetInt("SongCount"));
		Assert.Equal(0, PlayerPrefs.GetInt("IsBL"));
		Assert.Equal("song10", Get<UITexture>("TrainingSet(Clone)/songMaterial").mainTexture.name);
		World.Do("click TrainingSet(Clone)/Buttons/NextSong");
		Assert.Equal(0, PlayerPrefs.GetInt("SongCount"));
		Assert.Equal("not clickable TrainingSet(Clone)/songMaterial", World.Do("click TrainingSet(Clone)/songMaterial"));
		World.Do("click TrainingSet(Clone)/Buttons/PrevSong");
		string music = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(music);
		System.IO.File.WriteAllText(System.IO.Path.Combine(music, "calm.mp3"), "x");
		Environment.SetEnvironmentVariable("GAME_MUSIC", music);
		World.Do("click TrainingSet(Clone)/songMaterial");
		Environment.SetEnvironmentVariable("GAME_MUSIC", null);
		Assert.Single(MediaPlayerBinding.songs);
		// The session then plays the library instead of the game's music.
		World.Do("click TrainingSet(Clone)/Buttons/StartTraining");
		World.Do("wait 22");
		Assert.True(MediaPlayerBinding.isPlaying);
		Assert.False(Get<AudioSource>("MusicManager").isPlaying);
		MediaPlayerBinding.songs.Clear();
		MediaPlayerBinding.stop();
	}

	[Fact]
	public void SessionScoresAndSavesTheResult()
	{
		Home();
		var voices = new List<int>();
		Messenger.AddListener<int>("SetVoice", v => voices.Add(v));
		World.Do("headset 40 70");
		GameManager g = Begin();
		World.Do("wait 20");
		Assert.Equal("wave1", Text("GameTraining(Clone)/training/wave"));
		Assert.Equal(0.4f, g.EEG.amp, 3);
		Assert.Equal("BackGroundMusic0", Get<AudioSource>("MusicManager").clip.name);
		World.Do("wait 80");
		Assert.True(World.Find("GameTraining(Clone)/result/win").activeSelf);
		Assert.Equal("cainiao", Sprite("GameTraining(Clone)/result/evaluate"));
		// 1 minute at 70: 30 + (int)(70 * 0.1 * 0.62875) seeds.
		Assert.Equal("+34", Text("GameTraining(Clone)/result/scoreCount"));
		Assert.Equal(134, Xml().GetFM()[1]);
		Assert.Equal(DateTime.Now.Date, Today().practice_date.Date);
		Assert.Equal(new[] { 60, 60, 0 }, new[] { Today().practice_total, Today().practice_med, Today().practice_med_deep });
		Assert.Equal(new[] { 60, 60, 0, 0, 2 }, new[] { PlayerPrefs.GetInt("train_totalTime"), PlayerPrefs.GetInt("train_medtotalTime"),
			PlayerPrefs.GetInt("train_deepMedTime"), PlayerPrefs.GetInt("train_other"), PlayerPrefs.GetInt("train_zenTime") });
		// 61 readings: StressHandeling(40, 70) = 6 each; DeepMeditation(70) as BLManager counts it.
		Assert.Equal("366", PlayerPrefs.GetString("handling"));
		Assert.Equal("127", PlayerPrefs.GetString("meditation"));
		Assert.Equal("0", PlayerPrefs.GetString("focus"));
		Assert.NotNull(World.Find("GameTraining(Clone)/result/eegPu"));
		Assert.Equal(4, voices.Count);
		Assert.Equal(13, voices[0]);
		Assert.InRange(voices[1], 0, 1);
		Assert.Equal(new[] { 13, 12 }, voices.GetRange(2, 2));
		Assert.Equal("Voice12", Get<AudioSource>("VoiceManager").clip.name);
		Assert.Null(World.Find("Ometer(Clone)"));
		World.Do("click GameTraining(Clone)/result/Buttons/TrainingBackIrrigation");
		Assert.Null(World.Find("GameTraining(Clone)"));
		Assert.NotNull(World.Find("Irrigation(Clone)"));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void CalmDeepAndZenTimeFollowTheReadings()
	{
		Home();
		World.Do("headset 40 59");
		GameManager g = Begin();
		// Ticks for 60..0 seconds left: >59 is calm, >79 deep, three calm in a row fix the zen time once.
		int[] med = { 59, 60, 80, 50, 79, 80, 100, 30, 30, 30, 70, 70, 70 };
		for (int i = 0; i < med.Length; i++)
		{
			if (i == 0) { for (int f = 0; f < 900 && g.medList.Count == 0; f++) World.Do("wait 0.03"); }
			else Feed(g, 40, med[i]);
			if (i == 3) Assert.Equal("wave2", Text("GameTraining(Clone)/training/wave"));
			if (i == 6) { Assert.Equal(0.1f, g.EEG.amp, 3); Assert.Equal(6, g.zenTime); }
		}
		while (GameManager.timeCount > 1) Feed(g, 40, 30);
		Feed(g, 40, 90); // at 0 left: taken, not counted
		World.Do("wait 24");
		Assert.Equal(61, g.medList.Count);
		Assert.Equal(90, g.medList[60]);
		Assert.Equal(new[] { 60, 8, 3, 52, 6 }, new[] { PlayerPrefs.GetInt("train_totalTime"), PlayerPrefs.GetInt("train_medtotalTime"),
			PlayerPrefs.GetInt("train_deepMedTime"), PlayerPrefs.GetInt("train_other"), PlayerPrefs.GetInt("train_zenTime") });
		Assert.Equal(8, Today().practice_med);
		// Four readings of 70-79 with attention 40 earn 6 each; no five calm in a row, so no deep points.
		Assert.Equal("24", PlayerPrefs.GetString("handling"));
		Assert.Equal("0", PlayerPrefs.GetString("meditation"));
	}

	// Runs a session of the given slider length at a steady reading, cut short after its first tick.
	static void ShortSession(string slider, int med, int seconds = 0)
	{
		World.Do("headset 40 " + med);
		GameManager g = Begin(slider, seconds);
		for (int f = 0; f < 900 && g.medList.Count == 0; f++) World.Do("wait 0.03");
		GameManager.timeCount = 1;
		World.Do("wait 24");
	}

	[Fact]
	public void RatingAndRewardDependOnLengthAndAverage()
	{
		Home();
		// 10 minutes (slider 0.155): 70+ is the top rating, 300 + (int)(score * 0.9 * 1.0).
		ShortSession("0.155", 75);
		Assert.Equal("dashi", Sprite("GameTraining(Clone)/result/evaluate"));
		Assert.Equal("evaluate3", Text("GameTraining(Clone)/result/evaluateLable"));
		Assert.Equal("+367", Text("GameTraining(Clone)/result/scoreCount"));
		Assert.Equal(100 + 367, Xml().GetFM()[1]);
		ToMenu();
		// 10 minutes, 50-69: middle rating.
		ShortSession("0.155", 60);
		Assert.Equal("rumen", Sprite("GameTraining(Clone)/result/evaluate"));
		Assert.Equal("+330", Text("GameTraining(Clone)/result/scoreCount"));
		ToMenu();
		// 5 minutes (slider 0.07): even 100 only reaches the middle rating; 150 + (int)(100 * 0.5 * 0.71875).
		ShortSession("0.07", 100);
		Assert.Equal("rumen", Sprite("GameTraining(Clone)/result/evaluate"));
		Assert.Equal("+185", Text("GameTraining(Clone)/result/scoreCount"));
		ToMenu();
		// 5 minutes below 50: the lowest rating.
		ShortSession("0.07", 45);
		Assert.Equal("cainiao", Sprite("GameTraining(Clone)/result/evaluate"));
		Assert.Equal("+153", Text("GameTraining(Clone)/result/scoreCount"));
		ToMenu();
		// Under a minute: 0 + (int)(60 * 0.1 * 0.625) = 3 seeds, counted up to the end; then the brain spectrum.
		ShortSession(null, 60, 30);
		Assert.Equal("+3", Text("GameTraining(Clone)/result/scoreCount"));
		Assert.NotNull(World.Find("GameTraining(Clone)/result/eegPu"));
	}

	[Fact]
	public void SecondSessionOfTheDayAddsToTheRecordAndMeetsTheGoal()
	{
		Home();
		PlayerPrefs.SetInt("user_TaskMedTime", 100);
		World.Do("headset 40 70");
		Begin();
		World.Do("wait 100");
		Assert.Equal(0, Today().practice_finished);
		Assert.Equal(0, Xml().GetDaBiao());
		ToMenu();
		Begin();
		World.Do("wait 100");
		Assert.Single(Xml().GetDate1());
		Assert.Equal(new[] { 120, 120, 1, 100 }, new[] { Today().practice_total, Today().practice_med, Today().practice_finished, Today().practice_goal });
		Assert.Equal(1, Xml().GetDaBiao());
		Assert.Equal(168, Xml().GetFM()[1]);
		Assert.Equal("732", PlayerPrefs.GetString("handling"));
		Assert.Equal("254", PlayerPrefs.GetString("meditation"));
		// The results compare it with the session before: equal totals show the down arrow.
		World.Do("click GameTraining(Clone)/result/Buttons/Again");
		World.Do("click GameGrades(Clone)");
		World.Do("click GameGrades(Clone)");
		World.Do("wait 2");
		Assert.Equal(new[] { "60", "60", "60", "2", "2" }, new[] { Text("GameGrades(Clone)/totalLable"), Text("GameGrades(Clone)/oldtotalLable"),
			Text("GameGrades(Clone)/oldmedLable"), Text("GameGrades(Clone)/zentimeLabel"), Text("GameGrades(Clone)/oldzentimeLabel") });
		Assert.Equal("jiantxia", Sprite("GameGrades(Clone)/status1"));
	}

	[Fact]
	public void WithTheHeadsetOffAndVoiceOffTheSessionStillEnds()
	{
		Home();
		PlayerPrefs.SetInt("IsPlayVoice", 1);
		var voices = new List<int>();
		Messenger.AddListener<int>("SetVoice", v => voices.Add(v));
		World.Do("headset 40 70");
		World.Do("headset off");
		GameManager g = Begin();
		World.Do("wait 20");
		Assert.Equal("wave", Text("GameTraining(Clone)/training/wave"));
		Assert.Equal(0f, g.EEG.amp);
		World.Do("wait 80");
		Assert.Equal("cainiao", Sprite("GameTraining(Clone)/result/evaluate"));
		Assert.Equal("+30", Text("GameTraining(Clone)/result/scoreCount"));
		Assert.Equal(new[] { 60, 0, 0 }, new[] { Today().practice_total, Today().practice_med, Today().practice_med_deep });
		Assert.Equal(60, PlayerPrefs.GetInt("train_other"));
		// A zero average adds nothing to the brain spectrum.
		Assert.False(PlayerPrefs.HasKey("meditation"));
		Assert.Null(World.Find("GameTraining(Clone)/result/eegPu"));
		Assert.Equal(new[] { 13, 13, 12 }, voices);
	}

	[Fact]
	public void VoicesFollowTheSessionClock()
	{
		Home();
		var voices = new List<int>();
		var left = new List<int>();
		Messenger.AddListener<int>("SetVoice", v => { voices.Add(v); left.Add(GameManager.timeCount); });
		World.Do("headset 40 70");
		Begin("0.06");
		World.Do("wait 290");
		// Opening, a welcome, encouragement after two calm minutes (average above 60), the 40-second voice, closing.
		Assert.Equal(6, voices.Count);
		Assert.Equal(new[] { 13, 240, 121, 40, -1, -1 }, new[] { voices[0], left[1], left[2], left[3], left[4], left[5] });
		Assert.InRange(voices[1], 0, 1);
		Assert.InRange(voices[2], 7, 9);
		Assert.InRange(voices[3], 10, 11);
		Assert.Equal(new[] { 13, 12 }, voices.GetRange(4, 2));
		// Voices asked for while one plays follow one after another; a stop drops those still waiting.
		AudioSource voice = Get<AudioSource>("VoiceManager");
		foreach (int v in new[] { 1, 2, 3 }) Messenger.Broadcast("SetVoice", v);
		World.Do("wait 1.5");
		Assert.Equal("Voice2", voice.clip.name);
		World.Do("wait 1");
		Assert.Equal("Voice3", voice.clip.name);
		Messenger.Broadcast("SetVoice", 4);
		Messenger.Broadcast("StopMusic");
		World.Do("wait 1");
		Assert.False(voice.isPlaying);
		Assert.Equal("Voice3", voice.clip.name);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void QuittingAndTheHelpDuringASession()
	{
		Home();
		World.Do("headset 40 70");
		GameManager g = Begin();
		World.Do("wait 20");
		// The EEG help stops the clock until it is closed.
		World.Do("click GameTraining(Clone)/training/Buttons/ShowEEGHelp");
		Assert.Equal(0f, Time.timeScale);
		string shown = g.timeLabel.text;
		int taken = g.medList.Count;
		World.Do("wait 5");
		Assert.Equal(taken, g.medList.Count);
		Assert.Equal(shown, g.timeLabel.text);
		// Its pages turn with a sideways swipe and the current page dot follows.
		foreach (var step in new[] { ("left", 2), ("left", 3), ("right", 2) })
		{
			World.Do("swipe " + step.Item1);
			World.Do("wait 0.1");
			for (int i = 1; i <= 3; i++)
				Assert.Equal(i == step.Item2 ? "dangqiandian" : "qiyudian", Sprite("GameTraining(Clone)/EEGHelp/PageButtons/" + i + "/Background"));
		}
		World.Do("click GameTraining(Clone)/EEGHelp/Close");
		Assert.Equal(1f, Time.timeScale);
		World.Do("wait 3");
		Assert.True(g.medList.Count > taken);
		// Quit, then No: the session goes on.
		World.Do("click GameTraining(Clone)/training/over");
		World.Do("wait 1");
		Assert.Equal("trainingOver", Text("Tip(Clone)/tipGameObject/tipLabel"));
		World.Do("click Tip(Clone)/tipGameObject/DoubleButton2");
		World.Do("wait 1");
		Assert.Null(World.Find("Tip(Clone)/tipGameObject/DoubleButton2"));
		taken = g.medList.Count;
		World.Do("wait 2");
		Assert.True(g.medList.Count > taken);
		// Quit, then OK: back to the settings, nothing saved.
		World.Do("click GameTraining(Clone)/training/over");
		World.Do("wait 1");
		World.Do("click Tip(Clone)/tipGameObject/DoubleButton1");
		World.Do("wait 2");
		Assert.Null(World.Find("GameTraining(Clone)"));
		Assert.Null(World.Find("Ometer(Clone)"));
		Assert.NotNull(World.Find("TrainingSet(Clone)"));
		Assert.False(GameManager.isStart);
		Assert.Null(Xml().GetDate1());
		Assert.Equal(100, Xml().GetFM()[1]);
	}

	[Fact]
	public void DashboardShowsTheChartAndTheHeadsetCheck()
	{
		Home();
		World.Do("headset 40 70");
		Begin();
		World.Do("wait 4");
		World.Do("click GameTraining(Clone)/training/cutover");
		World.Do("wait 6");
		Assert.True(World.Find("Ometer(Clone)/Camera").activeSelf);
		Assert.Equal("专注力:40", Text("Ometer(Clone)/Chart/attLabel"));
		Assert.Equal("放松度:70", Text("Ometer(Clone)/Chart/MedLabel"));
		Lines l = Get<Lines>("Ometer(Clone)/Chart");
		Assert.InRange(l.lines.Count, 6, 9);
		// The dots stand at the readings' heights on the scale.
		float zero = l.medLineScale[0].transform.position.y;
		Assert.Equal(70f / 40f, (l.medDian.position.y - zero) / (l.attDian.position.y - zero), 2);
		World.Do("click Ometer(Clone)/Chart/pause");
		World.Do("wait 2");
		Assert.NotNull(World.Find("Ometer(Clone)/Chart/play"));
		int drawn = l.lines.Count;
		World.Do("wait 2");
		Assert.Equal(drawn, l.lines.Count);
		World.Do("click Ometer(Clone)/Chart/play");
		World.Do("wait 2");
		Assert.True(l.lines.Count > drawn);
		World.Do("press Ometer(Clone)/Chart Histogram");
		Assert.Null(World.Find("Ometer(Clone)/Chart/Lines/medLines"));
		// The headset check: good contact shows the band bars, which move toward the band shares.
		World.Do("click Ometer(Clone)/Camera/EEGButton");
		World.Do("wait 3");
		Assert.NotNull(World.Find("Ometer(Clone)/Camera/EEGCurve/detection/AllSprite"));
		Assert.NotNull(World.Find("Ometer(Clone)/Camera/EEGCurve/detection/jm4"));
		float share = Get<EEGCurveManager>("Ometer(Clone)/Camera/EEGCurve").SetHeadData()[0];
		Assert.InRange(Get<UISprite>("Ometer(Clone)/Camera/EEGCurve/detection/AllSprite/sprite4").fillAmount, 0.01f, share + 0.01f);
		MeshRenderer raw = World.Find("Vector line").GetComponent<MeshRenderer>();
		Assert.True(raw.enabled);
		World.Do("headset 40 70 100");
		World.Do("wait 3");
		Assert.Null(World.Find("Ometer(Clone)/Camera/EEGCurve/detection/jm3"));
		Assert.NotNull(World.Find("Ometer(Clone)/Camera/EEGCurve/detection/jm2"));
		World.Do("headset off");
		World.Do("wait 1");
		Assert.NotNull(World.Find("Ometer(Clone)/Camera/EEGCurve/detection/failSprite"));
		Assert.Null(World.Find("Ometer(Clone)/Camera/EEGCurve/detection/jm2"));
		World.Do("headset 40 70");
		World.Do("wait 1");
		Assert.True(raw.enabled);
		// After the reconnection the curve still takes one new point a frame.
		EEGCurveManager curve = Get<EEGCurveManager>("Ometer(Clone)/Camera/EEGCurve");
		World.Do("headset 70 40");
		int frame = Time.frameCount, moved = 0;
		World.Do("wait 0.3");
		foreach (Vector2 p in curve.linepoints) if (p.y == curve.linepoints[curve.segments].y) moved++;
		Assert.InRange(moved, 1, Time.frameCount - frame + 1);
		World.Do("click Ometer(Clone)/Camera/EEGCurve/detection/Close");
		World.Do("wait 1");
		Assert.Null(World.Find("Ometer(Clone)/Camera/EEGCurve/detection"));
		Assert.False(raw.enabled);
		World.Do("click Ometer(Clone)/Camera/AnchorTopLeft/Back");
		Assert.False(World.Find("Ometer(Clone)").transform.Find("Camera").gameObject.activeSelf);
		Assert.Empty(EngineHost.errors);
	}

	// Seven past days in the save (day -7 .. -1), the one three days ago meeting its goal.
	static void PastWeek()
	{
		garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));
		var l = new List<garden_practice>();
		for (int i = 7; i >= 1; i--)
			l.Add(new garden_practice { practice_date = DateTime.Now.Date.AddDays(-i), practice_num = 7 - i, practice_total = 60 * i,
				practice_med = 30 * i, practice_med_deep = 10 * i, practice_goal = 120, practice_finished = i == 3 ? 1 : 0 });
		ga.practice_list = l.ToArray();
		ga.dabiao = 1;
		TYXml.ObjectToXml(PlayerPrefs.GetString("user_cur"), ga);
	}

	[Fact]
	public void ResultsScreenShowsTheWeekTodayAndTheLastTwoSessions()
	{
		Home();
		PastWeek();
		PlayerPrefs.SetInt("user_TaskMedTime", 120);
		World.Do("headset 40 85");
		Begin();
		World.Do("wait 100");
		World.Do("click GameTraining(Clone)/result/Buttons/Again");
		World.Do("wait 8");
		const string p5 = "GameGrades(Clone)/Camera/Anchor/Panel1/p5/";
		// The oldest day dropped: six past days and today, the longest day 420 s high 200.
		Assert.Equal(DateTime.Now.Date.AddDays(-6).ToString("MM-dd"), Text(p5 + "day1/label"));
		Assert.Equal("今天", Text(p5 + "day7/label"));
		Assert.NotNull(World.Find(p5 + "day4/crown"));
		Assert.Null(World.Find(p5 + "day5/crown"));
		Assert.Equal(200f, World.Find(p5 + "day1/time").transform.localScale.y, 2);
		Assert.Equal(60 / 360f * 200, World.Find(p5 + "day7/time").transform.localScale.y, 2);
		// Today: 60 of 120 calm seconds, goal 2 minutes, one day met.
		Assert.Equal("50%", Text("GameGrades(Clone)/eegLable"));
		Assert.Null(World.Find("GameGrades(Clone)/crown"));
		Assert.Equal("1", Text("GameGrades(Clone)/medTotalTimeLableM"));
		Assert.Equal("2", Text("GameGrades(Clone)/taskLable"));
		Assert.Equal("1", Text("GameGrades(Clone)/dabiaoLabel"));
		Assert.Equal(new List<float> { 60, 0, 0 }, Get<WMG_Pie_Graph>("GameGrades(Clone)/PG").sliceValues);
		// Taps on the page: deep-time page, then this session against the previous one.
		World.Do("click GameGrades(Clone)");
		Assert.NotNull(World.Find("GameGrades(Clone)/Camera/Anchor/Panel1/p2"));
		Assert.Equal((100 - Math.Pow(60 - 1800, 2) / 32400f).ToString("0.0") + "%", Text("GameGrades(Clone)/exceedYim"));
		World.Do("click GameGrades(Clone)");
		World.Do("wait 2");
		Assert.NotNull(World.Find("GameGrades(Clone)/Camera/Anchor/Panel1/p6"));
		Assert.Equal("60", Text("GameGrades(Clone)/totalLable"));
		Assert.Equal("60", Text("GameGrades(Clone)/deepLable"));
		Assert.Equal("jiantshang", Sprite("GameGrades(Clone)/status1"));
		World.Do("click GameGrades(Clone)");
		Assert.NotNull(World.Find("GameGrades(Clone)/Camera/Anchor/Panel1/p1"));
		// The swipe opens the chart on today; a tap on a bar shows that day.
		World.Do("swipe up");
		World.Do("wait 1");
		Assert.True(Get<UISprite>(p5 + "day7/xian").enabled);
		GameGradesManager gg = Get<GameGradesManager>("GameGrades(Clone)");
		Assert.Equal("1", gg.histogramTipTime1.text);
		World.Do("click " + p5 + "day2");
		Assert.False(Get<UISprite>(p5 + "day7/xian").enabled);
		Assert.Equal(new[] { "5", "2.5", "50%", "0.8" }, new[] { Text("GameGrades(Clone)/histogramTip/histogramTipTime1"),
			Text("GameGrades(Clone)/histogramTip/histogramTipTime2"), Text("GameGrades(Clone)/histogramTip/histogramTipTime3"),
			Text("GameGrades(Clone)/histogramTip/histogramTipTime4") });
		World.Do("swipe down");
		World.Do("wait 1");
		Assert.False(Get<UISprite>(p5 + "day2/xian").enabled);
		// Back to the menu; its ToDay opens the screen again, on the newest seven days when the save
		// holds an eighth, older one.
		World.Do("click GameGrades(Clone)/Buttons/GradesBack");
		World.Do("wait 2");
		Assert.Null(World.Find("GameGrades(Clone)"));
		garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));
		var days = new List<garden_practice>(ga.practice_list);
		days.Insert(0, new garden_practice { practice_date = DateTime.Now.Date.AddDays(-9), practice_total = 60 });
		ga.practice_list = days.ToArray();
		TYXml.ObjectToXml(PlayerPrefs.GetString("user_cur"), ga);
		World.Do("click GameMenu(Clone)/Buttons/ToDay");
		World.Do("wait 3");
		Assert.Equal(DateTime.Now.Date.AddDays(-6).ToString("MM-dd"), Text(p5 + "day1/label"));
		Assert.Equal("今天", Text(p5 + "day7/label"));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void ResultsScreenRankingNeedsALoginAndTheNetwork()
	{
		World.Start(true);
		World.Do("wait 4");
		World.Do("click ChoosePlants(Clone)/cultivationButton");
		World.Do("wait 1");
		World.Do("click ChoosePlants(Clone)/takeTheName/OK");
		World.Do("wait 2");
		PastWeek();
		World.Do("click GameMenu(Clone)/Buttons/ToDay");
		World.Do("wait 3");
		// Never logged in: the login screen.
		World.Do("click GameGrades(Clone)/instals/Rank");
		World.Do("wait 1");
		Assert.NotNull(World.Find("Login(Clone)"));
		Assert.Null(World.Find("Ranking(Clone)"));
		// Back returns to the results screen, not to a new garden menu.
		World.Do("click Login(Clone)/loginPanel/Buttons/OnBack");
		World.Do("wait 1");
		Assert.Null(World.Find("Login(Clone)"));
		Assert.Null(World.Find("GameMenu(Clone)"));
		Assert.NotNull(World.Find("GameGrades(Clone)"));
		// Logged in but offline: the network tip.
		PlayerPrefs.SetString("isAutoLogin", "true");
		Application.internetReachability = NetworkReachability.NotReachable;
		World.Do("click GameGrades(Clone)/instals/Rank");
		Assert.Equal("getNet", Text("WebTip(Clone)/tipPanel/tipLabel"));
		Assert.Null(World.Find("Ranking(Clone)"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		World.Do("click GameGrades(Clone)/instals/Rank");
		World.Do("wait 1");
		Assert.NotNull(World.Find("Ranking(Clone)"));
		int asked = UnityEngine.Object.FindObjectsOfType<QuestionnaireManager>().Length;
		World.Do("click GameGrades(Clone)/instals/SetTask");
		Assert.Equal(asked + 1, UnityEngine.Object.FindObjectsOfType<QuestionnaireManager>().Length);
	}
}
