/*
 * Drives the game through World commands and checks the garden side: the daily crystal reward and
 * its seven-day cycle, the questionnaire's daily goal, buying flowers and backgrounds, the garden
 * menu, watering, the day-change update, scheduled reminders, first-run help and the music. Most
 * tests start from Garden, which writes plants, seeds, crystals and today's date into the save
 * through XMLManager and then relaunches, so the game reads that state as a same-day start.
 * Helpers read the save back (Plants, State), list open tips and press their buttons, and read
 * labels by scene path. Tips are matched by label text, so two open tips with one text are both
 * pressed.
 */
using System;
using System.Collections.Generic;
using Draretec.GameData;
using UnityEngine;
using UnityEngine.iOS;
using Xunit;

// The garden jobs (issue 6): reward, goal, planting, menu, watering, daily update, reminders, help, music.
public class GardenTests
{
	/// <summary>
	/// Looked up on every call rather than kept, because Relaunch boots the world again.
	/// </summary>
	static XMLManager Xml() { return World.Find("ThinkGear").GetComponent<XMLManager>(); }
	/// <summary>
	/// A null from GetDate becomes an empty list, so a save holding no plants can still be counted
	/// or checked with Assert.Empty.
	/// </summary>
	static List<garden_plant> Plants() { return Xml().GetDate() ?? new List<garden_plant>(); }
	/// <summary>
	/// Written as the last-play date, Day(0) keeps the next launch on the same day, while Day(-1)
	/// or Day(-2) makes it a later day.
	/// </summary>
	static string Day(int offset) { return DateTime.Now.Date.AddDays(offset).ToString("yyyy-MM-dd"); }
	static string Text(string path) { return World.Find(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// Boots again on the current save and waits four seconds for the start screens before anything
	/// is checked.
	/// </summary>
	static void Relaunch()
	{
		World.Boot();
		World.Do("wait 4");
	}

	// A save holding plants {breed, level, thirst, ep, epNeed, crystalsOnPlant} (named P1, P2, ...),
	// then the game started again on it the same day.
	static void Garden(int seeds, int crystals, params int[][] plants)
	{
		World.Start();
		World.Do("wait 4");
		XMLManager x = Xml();
		for (int i = 0; i < plants.Length; i++)
		{
			int[] p = plants[i];
			// The overload takes the values in another order than the array: ep, thirst, level,
			// breed, epNeed, with the 1-based plant number around them; e.g. {1, 0, 120, 0, 100,
			// 0} at index 1 writes P2 as breed 1, level 0, thirst 120.
			x.WriteIntoXML(i + 1, "P" + (i + 1), p[3], p[2], p[1], p[0], p[4], i + 1);
			// A second overload stores the crystals waiting on the plant (p[5]).
			x.WriteIntoXML(p[5], i + 1, "P" + (i + 1));
		}
		// Slot 0 holds seeds and slot 2 crystals; GetFM gives them back at [1] and [3].
		x.WriteIntoXML(seeds, 0);
		x.WriteIntoXML(crystals, 2);
		// Today as last play, so the relaunch does not run the day-change update of thirst, plant
		// crystals and reward.
		x.WriteIntoXML(Day(0));
		// Reward taken, a daily goal set and the menu and watering help marked as seen, so the
		// relaunch opens on the garden menu without those screens.
		PlayerPrefs.SetInt("IsGetReward", 1);
		PlayerPrefs.SetInt("user_TaskMedTime", 600);
		PlayerPrefs.SetInt("game_help_menu", 1);
		PlayerPrefs.SetInt("game_help_irrigation", 1);
		Relaunch();
	}

	static List<string> Tips()
	{
		var l = new List<string>();
		// Every open TipManager is returned in no set order, so callers use Contains unless only
		// one tip can be open.
		foreach (TipManager t in UnityEngine.Object.FindObjectsOfType<TipManager>()) l.Add(t.tipLabel.text);
		return l;
	}

	// The tip showing text: its first (or only) button, or its second.
	static void TipButton(string text, bool first = true)
	{
		foreach (TipManager t in UnityEngine.Object.FindObjectsOfType<TipManager>())
			if (t.tipLabel.text == text) NGUIState.Click(first ? (t.singleButton.activeSelf ? t.singleButton : t.DoubleButton1) : t.DoubleButton2);
		// Half a second lets the press take effect before the next check.
		World.Do("wait 0.5");
	}

	[Fact]
	public void DailyRewardAddsTheDaysCrystalsAndCloses()
	{
		World.Start();
		World.Do("wait 4");
		Relaunch();
		// The first claim of a cycle is worth 1 crystal.
		Assert.Equal("X1", Text("Reward(Clone)/crystallization"));
		World.Do("click Reward(Clone)/Get");
		Assert.Null(World.Find("Reward(Clone)"));
		// Crystals go from 0 to 1, and IsGetReward keeps the reward away for the rest of the day.
		Assert.Equal(1, Xml().GetFM()[3]);
		Assert.Equal(1, PlayerPrefs.GetInt("IsGetReward"));
	}

	[Fact]
	public void RewardCycleEndsOnDaySevenAndStartsAgain()
	{
		World.Start();
		World.Do("wait 4");
		// WhichOne 6 with yesterday as last play makes this launch the seventh day in a row, worth
		// 21 crystals.
		PlayerPrefs.SetInt("WhichOne", 6);
		Xml().WriteIntoXML(Day(-1));
		Relaunch();
		Assert.Equal("X21", Text("Reward(Clone)/crystallization"));
		World.Do("click Reward(Clone)/Get");
		Assert.Equal(21, Xml().GetFM()[3]);
		// One more consecutive day after the seventh starts the cycle over at 1.
		Xml().WriteIntoXML(Day(-1));
		Relaunch();
		Assert.Equal("X1", Text("Reward(Clone)/crystallization"));
	}

	static void Answer(int q1, int q2, int q3, int q4, int q5)
	{
		int[] a = { q1, q2, q3, q4, q5 };
		// Each answer is a child button named by its number, e.g. Question3/2.
		for (int q = 0; q < 5; q++) World.Do("click Questionnaire(Clone)/Question" + (q + 1) + "/" + a[q]);
	}

	[Fact]
	public void QuestionnaireSetsTheDailyGoal()
	{
		World.Start();
		World.Do("wait 4");
		// Before any answer neither cancel nor the confirm button exists.
		Assert.Null(World.Find("Questionnaire(Clone)/cancel"));
		Assert.Null(World.Find("Questionnaire(Clone)/button"));
		Answer(1, 3, 1, 2, 3);
		// Question 5 is clicked again, with 1, after Answer picked 3.
		World.Do("click Questionnaire(Clone)/Question5/1");
		World.Do("click Questionnaire(Clone)/button");
		World.Do("wait 1");
		int task = PlayerPrefs.GetInt("user_Task");
		// user_Task is in seconds and must fall between 15 and 29 whole minutes.
		Assert.InRange(task, 15 * 60, 29 * 60);
		// The calm goal is six tenths of user_Task, cut to whole minutes by integer division: 1200
		// s gives 120 * 6 = 720, then 720 / 60 = 12, so 720 s.
		Assert.Equal(task / 10 * 6 / 60 * 60, PlayerPrefs.GetInt("user_TaskMedTime"));
		Assert.Equal((task / 60).ToString(), Text("Questionnaire(Clone)/tip/time"));
		Assert.Equal((task / 10 * 6 / 60).ToString(), Text("Questionnaire(Clone)/tip/yalizhi"));
		World.Do("click Questionnaire(Clone)/tip/OK");
		World.Do("wait 1.5");
		Assert.Null(World.Find("Questionnaire(Clone)"));
		// Once answered, the questionnaire does not come back at the next launch.
		Relaunch();
		Assert.Null(World.Find("Questionnaire(Clone)"));
	}

	[Fact]
	public void GoalShareFollowsTheAnswerTotal()
	{
		World.Start();
		World.Do("wait 4");
		// The sixth value of each case is the share of user_Task, in tenths, expected in
		// user_TaskMedTime for those five answers.
		int[][] cases = { new[] { 1, 1, 1, 1, 1, 7 }, new[] { 1, 2, 1, 3, 2, 4 }, new[] { 2, 2, 3, 3, 3, 7 }, new[] { 1, 2, 2, 2, 1, 5 } };
		foreach (int[] c in cases)
		{
			// OK removes the questionnaire, so each later case builds it again from its prefab and
			// waits a tick for it.
			if (World.Find("Questionnaire(Clone)") == null) { UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Questionnaire")); World.Do("wait 0.1"); }
			Answer(c[0], c[1], c[2], c[3], c[4]);
			World.Do("click Questionnaire(Clone)/button");
			int task = PlayerPrefs.GetInt("user_Task");
			Assert.Equal(task / 10 * c[5] / 60 * 60, PlayerPrefs.GetInt("user_TaskMedTime"));
			World.Do("click Questionnaire(Clone)/tip/OK");
			World.Do("wait 1.5");
		}
	}

	[Fact]
	public void PlantingANamedFlowerOpensTheMenuWithTheBonus()
	{
		World.Start();
		World.Do("wait 4");
		World.Do("click ChoosePlants(Clone)/cultivationButton");
		World.Do("wait 1");
		// Full scale means the naming box is open; a failed purchase leaves it at zero scale.
		Assert.Equal(Vector3.one, World.Find("ChoosePlants(Clone)/takeTheName").transform.localScale);
		World.Do("type ChoosePlants(Clone)/takeTheName/Input Rosy");
		World.Do("click ChoosePlants(Clone)/takeTheName/OK");
		World.Do("wait 2");
		var plants = Plants();
		Assert.Single(plants);
		Assert.Equal("Rosy", plants[0].plant_name);
		// plant_id 0 is the breed the picker shows before any arrow press.
		Assert.Equal(0, plants[0].plant_id);
		Assert.Null(World.Find("ChoosePlants(Clone)"));
		Assert.NotNull(World.Find("GameMenu(Clone)/plants/pgy1(Clone)"));
		Assert.Contains("firstflower", Tips());
		int[] fm = Xml().GetFM();
		// One plant, the starting 100 seeds and 30 crystals from the first-flower bonus.
		Assert.Equal(new[] { 1, 100, 30 }, new[] { fm[0], fm[1], fm[3] });
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void PlantingChecksCrystalsAndBackgroundsAndPaysThePrice()
	{
		World.Start();
		World.Do("wait 4");
		World.Do("click GameHelp(Clone)/panelPlant/OK");
		Assert.False(World.Find("ChoosePlants(Clone)").GetComponent<ChoosePlantsManager>().backUnlock1.activeSelf);
		// Left from the first breed wraps round to the seventh.
		World.Do("click ChoosePlants(Clone)/Buttons/ClickPlantsLeft");
		Assert.Equal("plantsName7", Text("ChoosePlants(Clone)/plantsTip1"));
		World.Do("click ChoosePlants(Clone)/Buttons/ClickPlantsRight");
		World.Do("click ChoosePlants(Clone)/Buttons/ClickPlantsRight");
		// Three presses right from the seventh wrap to index 2, the breed later saved as plant_id
		// 2.
		World.Do("click ChoosePlants(Clone)/Buttons/ClickPlantsRight");
		World.Do("click ChoosePlants(Clone)/cultivationButton");
		// With no crystals breed 2 cannot be bought, so the fail tip opens and the name box stays
		// shut.
		Assert.Equal(new List<string> { "tipBuyFail" }, Tips());
		Assert.Equal(Vector3.zero, World.Find("ChoosePlants(Clone)/takeTheName").transform.localScale);
		TipButton("tipBuyFail");
		Xml().WriteIntoXML(200, 2);
		World.Do("click ChoosePlants(Clone)/Buttons/ClickBackGroundRight");
		// Background 1 is still locked, so planting first offers to buy it.
		World.Do("click ChoosePlants(Clone)/cultivationButton");
		Assert.Equal(new List<string> { "tipBuyBG" }, Tips());
		TipButton("tipBuyBG");
		Assert.Equal(new List<string> { "tipBuyOK" }, Tips());
		Assert.True(Xml().GetUnLockBackGround()[1]);
		// The background costs 150: 200 - 150 = 50.
		Assert.Equal(50, Xml().GetFM()[3]);
		TipButton("tipBuyOK");
		World.Do("click ChoosePlants(Clone)/cultivationButton");
		World.Do("type ChoosePlants(Clone)/takeTheName/Input Lotus");
		World.Do("click ChoosePlants(Clone)/takeTheName/OK");
		World.Do("wait 2");
		Assert.Equal(2, Plants()[0].plant_id);
		// Breed 2 costs 50 (plantsPropertys[2, 0], also checked in the day-change test) and the
		// first flower adds 30: 50 - 50 + 30 = 30.
		Assert.Equal(30, Xml().GetFM()[3]);
		World.Do("click GameMenu(Clone)/Buttons/Shop");
		World.Do("wait 2");
		// Opened from the menu's shop, the picker sells backgrounds only and has no planting
		// button.
		Assert.Null(World.Find("ChoosePlants(Clone)/cultivationButton"));
		World.Do("click ChoosePlants(Clone)/Buttons/ClickBackGroundRight");
		World.Do("click ChoosePlants(Clone)/Buttons/ClickBackGroundRight");
		World.Do("click ChoosePlants(Clone)/buyBGButton");
		TipButton("tipBuyBG");
		// The 30 crystals left do not cover background 2, so the buy fails and it stays locked.
		Assert.Contains("tipBuyFail", Tips());
		Assert.False(Xml().GetUnLockBackGround()[2]);
		World.Do("click ChoosePlants(Clone)/backBt");
		World.Do("wait 2");
		Assert.NotNull(World.Find("GameMenu(Clone)"));
		Assert.Null(World.Find("ChoosePlants(Clone)"));
	}

	[Fact]
	public void MenuRevivesADeadPlantAndDeletesIt()
	{
		// P1 is alive at level 1; P2 has thirst 120 and shows the dead sprite, and 10 crystals do
		// not pay for a revival.
		Garden(0, 10, new[] { 0, 1, 0, 0, 300, 0 }, new[] { 1, 0, 120, 0, 100, 0 });
		Assert.NotNull(World.Find("GameMenu(Clone)/plants/yulu1(Clone)/DeadS"));
		World.Do("click GameMenu(Clone)/plants");
		Assert.Contains("tipPlantsDie", Tips());
		TipButton("tipPlantsDie");
		Assert.Contains("tipBuyFail", Tips());
		// A failed revival leaves the thirst as it was.
		Assert.Equal(120, Plants()[1].plant_thirsty);
		TipButton("tipBuyFail");
		Xml().WriteIntoXML(40, 2);
		World.Do("wait 3");
		World.Do("click GameMenu(Clone)/plants");
		TipButton("tipPlantsDie");
		// With 40 crystals the revival clears thirst and costs 30, leaving 10.
		Assert.Equal(0, Plants()[1].plant_thirsty);
		Assert.Equal(10, Xml().GetFM()[3]);
		Assert.NotNull(World.Find("GameMenu(Clone)/plants/yulu1(Clone)/PGY"));

		// Delete removes the plant on show, here the revived P2, and fm[0] counts the plants left.
		World.Do("click GameMenu(Clone)/deleteButton");
		TipButton("tipDeletePlants");
		World.Do("wait 2");
		Assert.Equal(new[] { "P1" }, Plants().ConvertAll(p => p.plant_name).ToArray());
		Assert.Equal(1, Xml().GetFM()[0]);
		Assert.NotNull(World.Find("GameMenu(Clone)/plants/pgy2(Clone)"));
		World.Do("click GameMenu(Clone)/plants");
		World.Do("click GameMenu(Clone)/deleteButton");
		TipButton("tipDeletePlants");
		World.Do("wait 2");
		Assert.Empty(Plants());
		Assert.Equal(0, Xml().GetFM()[0]);
		// With no plant left the game goes back to the flower picker.
		Assert.NotNull(World.Find("ChoosePlants(Clone)"));
		Assert.Empty(EngineHost.errors);
	}

	static string Scenery()
	{
		Transform t = World.Find("GameMenu(Clone)/plants").transform;
		// The scenery is the first child of the plants object whose name starts with bj_, or null
		// when there is none.
		for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).name.StartsWith("bj_")) return t.GetChild(i).name;
		return null;
	}

	[Fact]
	public void MenuBackgroundsStepOverUnlockedOnesBothWays()
	{
		Garden(0, 0, new[] { 0, 0, 0, 0, 100, 0 });
		// Only backgrounds 1 and 3 are unlocked besides the starting one, so the arrows must step
		// past 2.
		Xml().WriteIntoXML(1, "BackGround");
		Xml().WriteIntoXML(3, "BackGround");
		// NowTime 0 picks the _1 scenery variant, any other value _2; the music test treats
		// NowTime 1 as night.
		string day = PlayerPrefs.GetInt("NowTime") == 0 ? "_1(Clone)" : "_2(Clone)";
		// The arrows hide after a few seconds; a tap on the background brings them back.
		World.Do("wait 6");
		Assert.False(World.Find("GameMenu(Clone)").GetComponent<MenuManager>().backGroundRight.activeSelf);
		World.Do("click GameMenu(Clone)/backGroundButton");
		// Right goes 1, 3, 0, 1: locked 2 is skipped and the count wraps after 3.
		foreach (int n in new[] { 1, 3, 0, 1 })
		{
			World.Do("click GameMenu(Clone)/backGroundRight");
			Assert.Equal(n, PlayerPrefs.GetInt("BackGroundCount"));
			Assert.Equal("bj_0" + (n + 1) + day, Scenery());
		}
		// Left from 1 goes to 0, then wraps back to 3.
		foreach (int n in new[] { 0, 3 })
		{
			World.Do("click GameMenu(Clone)/backGroundLeft");
			Assert.Equal(n, PlayerPrefs.GetInt("BackGroundCount"));
			Assert.Equal("bj_0" + (n + 1) + day, Scenery());
		}
	}

	[Fact]
	public void MenuSettingsAndNavigation()
	{
		Garden(0, 0, new[] { 0, 0, 0, 0, 100, 0 });
		World.Do("click GameMenu(Clone)/Buttons/Instal");
		World.Do("wait 1");
		// The settings panel has slid into place at y 65.
		Assert.Equal(65f, World.Find("GameMenu(Clone)/instals").transform.localPosition.y);
		World.Do("click GameMenu(Clone)/instals/language");
		// The language button toggles between TC and Chinese; while TC is on, its label reads 简.
		Assert.Equal("TC", Localization.language);
		Assert.Equal("简", Text("GameMenu(Clone)/instals/language/Label"));
		World.Do("click GameMenu(Clone)/instals/language");
		Assert.Equal("Chinese", Localization.language);
		PlayerPrefs.SetInt("game_help_irrigation", 1);
		World.Do("click GameMenu(Clone)/instals/RestHelpModel");
		// RestHelpModel clears the watering help flag and shows the menu help again.
		Assert.Equal(0, PlayerPrefs.GetInt("game_help_irrigation"));
		Assert.NotNull(World.Find("GameHelp(Clone)/panelMenu"));
		World.Do("click GameMenu(Clone)/Buttons/ToDay");
		// With no training on record, ToDay shows the notTrained tip.
		Assert.Equal("notTrained", Text("WebTip(Clone)/tipPanel/tipLabel"));
		World.Do("click GameMenu(Clone)/Buttons/IrrigationShow");
		World.Do("wait 2");
		Assert.Null(World.Find("GameMenu(Clone)"));
		Assert.NotNull(World.Find("Irrigation(Clone)"));
		World.Do("click Irrigation(Clone)/backButton");
		World.Do("wait 2");
		World.Do("click GameMenu(Clone)/Buttons/StartTrainingSet");
		World.Do("wait 2");
		Assert.NotNull(World.Find("TrainingSet(Clone)"));
		Assert.Null(World.Find("GameMenu(Clone)"));
		World.Do("click TrainingSet(Clone)/Buttons/BackTrainSeting");
		World.Do("wait 2");
		World.Do("click GameMenu(Clone)/instals/GameQuit");
		// GameQuit asks the host to quit, which it records.
		Assert.True(EngineHost.quitRequested);
	}

	static void Move(string side)
	{
		// The arrows show only after the background is tapped, so each move taps it first.
		World.Do("click Irrigation(Clone)/backGroundButton");
		World.Do("click Irrigation(Clone)/" + side);
	}

	/// <summary>
	/// Seeds in the save, then the plant's ep, thirst and level.
	/// </summary>
	static int[] State(int i) { garden_plant p = Plants()[i]; return new[] { Xml().GetFM()[1], p.plant_ep, p.plant_thirsty, p.plant_level }; }

	[Fact]
	public void WateringTurnsSeedsIntoGrowth()
	{
		// 40 seeds and one plant with thirst 30, ep 10 and epNeed 100.
		Garden(40, 0, new[] { 0, 0, 30, 10, 100, 0 });
		World.Do("click GameMenu(Clone)/Buttons/IrrigationShow");
		World.Do("wait 2");
		World.Do("click Irrigation(Clone)/irrigationButton");
		World.Do("wait 1");
		// Watering is ended by hand before seeds or thirst run out, so the amount used varies
		// between runs.
		World.Do("press Irrigation(Clone) IrrigationOver");
		int[] s = State(0);
		// Each seed used adds one ep and removes one thirst; e.g. 5 used gives ep 15, thirst 25
		// and 35 seeds left.
		int used = 40 - s[0];
		Assert.InRange(used, 1, 29);
		Assert.Equal(10 + used, s[1]);
		Assert.Equal(30 - used, s[2]);
		Assert.Equal(s[0].ToString(), Text("Irrigation(Clone)/medSeedCount"));
		// The growth label is ep over epNeed as a percentage with two decimals.
		Assert.Equal(((10 + used) / 100f * 100).ToString("F2") + "%", Text("Irrigation(Clone)/uig/IrrigationPlant(Clone)/Slider/ep/Label"));
	}

	[Fact]
	public void WateringLevelsUpYieldsCrystalsAndRunsOutOfSeeds()
	{
		// P1 is breed 5 at level 3, 5 ep short of its 800; P2 is a new breed-0 plant; 8 seeds in
		// all.
		Garden(8, 0, new[] { 5, 3, 0, 795, 800, 0 }, new[] { 0, 0, 0, 0, 100, 0 });
		World.Do("click GameMenu(Clone)/Buttons/IrrigationShow");
		World.Do("wait 2");
		Assert.Equal(2, World.Find("Irrigation(Clone)/PageDots").transform.childCount);
		Move("left");
		// One move left shows P1 as the second of the two flowers.
		Assert.Equal("2/2", Text("Irrigation(Clone)/flowerCountLabel"));
		Assert.Equal("P1", Text("Irrigation(Clone)/flowerNameLabel"));
		World.Do("click Irrigation(Clone)/irrigationButton");
		World.Do("wait 2");
		// Five seeds bring ep to 800, so P1 reaches level 4 with ep back at 0 and 3 seeds left;
		// thirst stays 0.
		Assert.Equal(new[] { 3, 0, 0, 4 }, State(0));
		// Levelling up puts the breed's crystal yield, plantsPropertys[5, 2], on the plant.
		Assert.Equal(PlayerHelp.plantsPropertys[5, 2], Plants()[0].plant_ruby_cur);
		Assert.Contains("tipPlantsOK", Tips());
		TipButton("tipPlantsOK", false);
		Move("right");
		Move("right");
		Assert.Equal("10", Text("Irrigation(Clone)/uig/IrrigationPlant(Clone)/Button/jiejing"));
		World.Do("click Irrigation(Clone)/uig/IrrigationPlant(Clone)/Button");
		// Collecting moves the plant's 10 crystals to the player and empties the plant.
		Assert.Equal(10, Xml().GetFM()[3]);
		Assert.Equal(0, Plants()[0].plant_ruby_cur);
		Assert.Equal("10", Text("Irrigation(Clone)/mindCrystallizationCount"));

		Move("right");
		World.Do("click Irrigation(Clone)/irrigationButton");
		World.Do("wait 2");
		// The last 3 seeds go to P2 and leave none, which opens tipPoor; its button leads to the
		// training settings.
		Assert.Equal(new[] { 0, 3, 0, 0 }, State(1));
		Assert.Contains("tipPoor", Tips());
		TipButton("tipPoor");
		World.Do("wait 1");
		Assert.Null(World.Find("Irrigation(Clone)"));
		Assert.NotNull(World.Find("TrainingSet(Clone)"));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void WateringADeadFlowerAsksForARevival()
	{
		// A dead breed-1 plant (thirst 120) with 50 seeds and 20 crystals, 10 short of a revival.
		Garden(50, 20, new[] { 1, 1, 120, 5, 300, 0 });
		World.Do("click GameMenu(Clone)/Buttons/IrrigationShow");
		World.Do("wait 2");
		// The revive tip is open: the water button leaves the dead flower as it is.
		World.Do("click Irrigation(Clone)/irrigationButton");
		World.Do("wait 4");
		// Seeds, ep, thirst and level are all unchanged.
		Assert.Equal(new[] { 50, 5, 120, 1 }, State(0));
		TipButton("tipPlantsDie", false);
		// After the revival is declined, watering still changes nothing.
		World.Do("click Irrigation(Clone)/irrigationButton");
		World.Do("wait 1");
		Assert.Equal(new[] { 50, 5, 120, 1 }, State(0));
		TipButton("tipPlantsDie");
		Assert.Contains("tipBuyFail", Tips());
		TipButton("tipBuyFail");
		Xml().WriteIntoXML(30, 2);
		World.Do("click Irrigation(Clone)/irrigationButton");
		TipButton("tipPlantsDie");
		// The revival clears thirst, leaves seeds, ep and level alone and takes all 30 crystals.
		Assert.Equal(new[] { 50, 5, 0, 1 }, State(0));
		Assert.Equal(0, Xml().GetFM()[3]);
		World.Do("click Irrigation(Clone)/Buttons/IrrigationToChoose");
		World.Do("wait 2");
		Assert.NotNull(World.Find("ChoosePlants(Clone)"));
		Assert.Null(World.Find("Irrigation(Clone)"));
	}

	[Fact]
	public void ADayLaterPlantsAgeAndTheDailyFlagsReset()
	{
		// Three plants last played two days ago; P1 and P2 hold 3 crystals each, P3 has thirst 70.
		Garden(0, 0, new[] { 0, 4, 10, 0, 800, 3 }, new[] { 1, 4, 50, 0, 800, 3 }, new[] { 1, 1, 70, 0, 300, 0 });
		PlayerPrefs.SetInt("fisrtShare", 1);
		PlayerPrefs.SetInt("WhichOne", 3);
		Xml().WriteIntoXML(Day(-2));
		Relaunch();
		var p = Plants();
		// Over two days P1's thirst goes 10 to 58 and P2's 50 to 110; P3 ends at 120, the value
		// the other tests use for a dead plant.
		Assert.Equal(new[] { 58, 110, 120 }, p.ConvertAll(x => x.plant_thirsty).ToArray());
		// P1 gains 2 a day for two days (3 + 2 * 2 = 7), P2 ends at 5 and dead P3 holds 0.
		Assert.Equal(new[] { 3 + 2 * 2, 3 + 2, 0 }, p.ConvertAll(x => x.plant_ruby_cur).ToArray());
		Assert.Equal(Day(0), DateTime.Parse(Xml().GetYesterday()).ToString("yyyy-MM-dd"));
		// Reward and share flags reset, and WhichOne drops to 1 because a day was missed.
		Assert.Equal(new[] { 0, 0, 1 }, new[] { PlayerPrefs.GetInt("IsGetReward"), PlayerPrefs.GetInt("fisrtShare"), PlayerPrefs.GetInt("WhichOne") });
		Assert.NotNull(World.Find("Reward(Clone)"));
		// Breed 2's price, which the planting test's 50-crystal sum relies on.
		Assert.Equal(50, PlayerHelp.plantsPropertys[2, 0]);
		PlayerPrefs.SetInt("IsGetReward", 1);
		// A second launch on the same day with the reward taken: no further aging and no reward
		// screen.
		Relaunch();
		Assert.Equal(58, Plants()[0].plant_thirsty);
		Assert.Null(World.Find("Reward(Clone)"));
		// A consecutive day afterwards moves WhichOne to 2.
		Xml().WriteIntoXML(Day(-1));
		Relaunch();
		Assert.Equal(2, PlayerPrefs.GetInt("WhichOne"));
	}

	static List<string> Reminders()
	{
		var l = new List<string>();
		foreach (LocalNotification n in NotificationServices.scheduledLocalNotifications)
			l.Add(n.userInfo["key"] + " +" + (n.fireDate.Date - DateTime.Now.Date).Days + " " + n.fireDate.ToString("HH:mm"));
		// Sorted so the comparisons do not depend on the order of scheduling.
		l.Sort();
		return l;
	}

	[Fact]
	public void RevivingSchedulesTheReminders()
	{
		// P1 is thirsty at 70 and P2 dead at 120; the revival costs all 30 crystals.
		Garden(0, 30, new[] { 1, 0, 70, 0, 100, 0 }, new[] { 0, 0, 120, 0, 100, 0 });
		World.Do("click GameMenu(Clone)/plants");
		TipButton("tipPlantsDie");
		// After the revival every reminder is set for 20:00, and the host's log holds a cancel
		// all.
		Assert.Equal(new List<string> { "dead +2 20:00", "dead +5 20:00", "thirsty +3 20:00", "unlogin +7 20:00" }, Reminders());
		Assert.Contains("cancel all", EngineHost.notifications);
	}

	[Fact]
	public void RemindersShareADayAndReplaceTheOldOnes()
	{
		// Two plants at thirst 12 and one at 60; the reminders for each key and day appear once.
		Garden(0, 0, new[] { 0, 0, 12, 0, 100, 0 }, new[] { 0, 1, 12, 0, 300, 0 }, new[] { 1, 0, 60, 0, 100, 0 });
		new NotifyManager().SendNotification();
		// A second send gives the same list, so a new batch replaces the old one rather than
		// adding to it.
		new NotifyManager().SendNotification();
		var all = new List<string> { "dead +2 20:00", "dead +5 20:00", "thirsty +0 20:00", "thirsty +2 20:00", "unlogin +7 20:00" };
		Assert.Equal(all, Reminders());
		// CancelInfo drops every reminder with that key, here the first two of the sorted list.
		new NotifyManager().CancelInfo("dead");
		Assert.Equal(all.GetRange(2, 3), Reminders());
	}

	[Fact]
	public void FirstRunHelpGoesFromPlantingToTheTrainingSettings()
	{
		World.Start();
		World.Do("wait 4");
		// First start: the plant help, naming with an empty name and the menu help lead on to the
		// training settings.
		World.Do("click GameHelp(Clone)/panelPlant/OK");
		Assert.Equal(1, PlayerPrefs.GetInt("game_help_plant"));
		Assert.Null(World.Find("GameHelp(Clone)"));
		World.Do("click ChoosePlants(Clone)/cultivationButton");
		World.Do("click ChoosePlants(Clone)/takeTheName/OK");
		World.Do("wait 2");
		World.Do("click GameHelp(Clone)/panelMenu/OK");
		World.Do("wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("game_help_menu"));
		Assert.NotNull(World.Find("TrainingSet(Clone)"));
		// The settings help's own button takes no tap while its first tip is open.
		Assert.False(World.Find("GameHelp(Clone)/panelSet/btTipSet").GetComponent<Collider>().enabled);
		World.Do("click GameHelp(Clone)/panelSet/tipFirstSet/OK");
		Assert.Null(World.Find("GameHelp(Clone)/panelSet/tipFirstSet"));
		// OnDestoryHelp is called directly to move the settings help to its next step.
		World.Do("press GameHelp(Clone) OnDestoryHelp");
		Assert.NotNull(World.Find("GameHelp(Clone)/panelSet/bgSet1"));
		Assert.Null(World.Find("GameHelp(Clone)/panelSet/tipSet1"));
		World.Do("click GameHelp(Clone)/panelSet/btTipSet");
		Assert.Equal(1, PlayerPrefs.GetInt("game_help_set"));
		// Finishing the settings help starts a 60-second session.
		Assert.Equal(60, GameManager.timeCount);
		World.Do("wait 3");
		Assert.Null(World.Find("GameHelp(Clone)"));
		Assert.NotNull(World.Find("GameTraining(Clone)"));
	}

	[Fact]
	public void TrainingHelpLeadsToTheWateringHelp()
	{
		Garden(0, 0, new[] { 0, 0, 0, 0, 100, 0 });
		// Watering help unseen and game_help_which set to GameTrain, so the new help prefab opens
		// on its training panel.
		PlayerPrefs.SetInt("game_help_irrigation", 0);
		PlayerPrefs.SetString("game_help_which", "GameTrain");
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GameHelp"));
		World.Do("wait 0.1");
		World.Do("click GameHelp(Clone)/panelTrain/OK");
		World.Do("wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("game_help_train"));
		// The training help's OK opens the watering screen, where the watering help follows.
		Assert.NotNull(World.Find("Irrigation(Clone)"));
		World.Do("click GameHelp(Clone)/panelIrrigation/OK");
		Assert.Equal(1, PlayerPrefs.GetInt("game_help_irrigation"));
		World.Do("wait 0.5");
		Assert.Null(World.Find("GameHelp(Clone)"));
	}

	static AudioSource Audio(string name) { return World.Find(name).GetComponent<AudioSource>(); }

	[Fact]
	public void MenuPlaysItsBackgroundMusicAndThePlantSpeaks()
	{
		// A breed-6 plant, and background 2 unlocked for the next arrow press.
		Garden(0, 0, new[] { 6, 0, 0, 0, 100, 0 });
		Xml().WriteIntoXML(2, "BackGround");
		bool night = PlayerPrefs.GetInt("NowTime") == 1;
		AudioSource bg = Audio("ButtonsManager");
		Assert.Equal("backGroundAudio0", bg.clip.name);
		World.Do("click GameMenu(Clone)/backGroundButton");
		World.Do("click GameMenu(Clone)/backGroundRight");
		// Background 2 plays backGroundAudio2 by day and backGroundAudio6 by night.
		Assert.Equal(night ? "backGroundAudio6" : "backGroundAudio2", bg.clip.name);
		World.Do("wait " + (bg.clip.length + 1));
		// Still playing past the clip's length, so it repeats.
		Assert.True(bg.isPlaying);
		World.Do("click GameMenu(Clone)/plants");
		AudioSource music = Audio("MusicManager");
		// Tapping the plants plays the breed's clip, plantsSay6 for breed 6.
		Assert.Equal("plantsSay6", music.clip.name);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void MusicRulesByDayNightAndBrainwaveSetting()
	{
		Garden(0, 0, new[] { 0, 0, 0, 0, 100, 0 });
		AudioSource bg = Audio("ButtonsManager");
		PlayerPrefs.SetInt("NowTime", 1);
		// The night clip for each of backgrounds 0 to 5.
		int[] night = { 0, 6, 6, 3, 7, 8 };
		for (int n = 0; n < 6; n++)
		{
			PlayerPrefs.SetInt("BackGroundCount", n);
			// Each broadcast picks the clip from NowTime and BackGroundCount as they stand in
			// PlayerPrefs at that moment.
			Messenger.Broadcast("PlayBackGrounAudio");
			Assert.Equal("backGroundAudio" + night[n], bg.clip.name);
		}
		AudioSource music = Audio("MusicManager");
		PlayerPrefs.SetInt("SongCount", 2);
		PlayerPrefs.SetInt("IsBL", 1);
		Messenger.Broadcast("PlayMusic");
		// SongCount 2 picks BackGroundMusic2, which loops.
		Assert.Equal("BackGroundMusic2", music.clip.name);
		Assert.True(music.isPlaying && music.loop);
		// With brainwave music on (IsBL 1) the track starts silent and Stereo sets its volume: 40
		// gives 0.6.
		Assert.Equal(0f, music.volume);
		Messenger.Broadcast("Stereo", 40);
		Assert.Equal(0.6f, music.volume, 3);
		PlayerPrefs.SetInt("IsBL", 0);
		// With IsBL 0, Stereo leaves the volume alone.
		Messenger.Broadcast("Stereo", 90);
		Assert.Equal(0.6f, music.volume, 3);
		// MusicInit brings the volume back to 1 within five seconds.
		Messenger.Broadcast("MusicInit");
		World.Do("wait 5");
		Assert.Equal(1f, music.volume);
		Messenger.Broadcast("StopMusic");
		Assert.False(music.isPlaying);
	}
}
