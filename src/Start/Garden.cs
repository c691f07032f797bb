// Layout of the garden screens: dialogs, help, reward, questionnaire, plant choosing, menu, watering, loading.
using UnityEngine;

public static partial class GameLayout
{
	/// <summary>
	/// Each Def here only stores a maker and, when a path is given, registers that path. The
	/// lambdas run later, the first time Prefab builds that name; for example, loading
	/// "Prefabs/Tip" from Resources runs the Tip maker on a new root object.
	/// </summary>
	static void Garden()
	{
		// Prefabs/Tip: the game dialog (one button, or two wired by TipManager.Init).
		Def("Tip", r => {
			r.AddComponent<AudioSource>();
			TipManager t = r.AddComponent<TipManager>();
			// The dialog body starts at scale zero, so it stays invisible until something scales
			// it up.
			t.tipGameObject.transform.localScale = Vector3.zero;
			// The label and the three buttons become children of the dialog body, so they scale
			// with it. Each button's label is moved under its own button just below.
			Under(t.tipGameObject, "", t.tipLabel, t.singleButton, t.DoubleButton1, t.DoubleButton2);
			Under(t.singleButton, "", t.singleButtonLabel);
			Under(t.DoubleButton1, "", t.DoubleButtonLabel1);
			Under(t.DoubleButton2, "", t.DoubleButtonLabel2);
			Btn(t.singleButton, r, "Canle");
			Btn(t.DoubleButton1, null, null);
			Btn(t.DoubleButton2, null, null);
			t.win = Clip("tipWin");
			t.low = Clip("tipLow");
		}, "Prefabs/Tip");

		// Prefabs/GameHelp: first-run help; one panel is shown by game_help_which.
		Def("GameHelp", r => {
			GameHelpManager h = r.AddComponent<GameHelpManager>();
			// None destroys the child made for gameObj before the field is pointed at the prefab
			// root itself; this order keeps the root from being destroyed.
			None(h, "gameObj");
			h.gameObj = r;
			foreach (GameObject p in new[] { h.panelPlant, h.panelMenu, h.panelSet, h.panelTrain, h.panelIrrigation }) p.SetActive(false);
			Under(h.panelSet, "", h.tipSet1, h.tipSet2, h.bgSet1, h.bgSet2, h.tipFirstSet, h.btTipSet);
			h.bgSet1.SetActive(false);
			h.bgSet2.SetActive(false);
			// The collider gives this button something to receive clicks with, because it has no
			// other collider here.
			h.btTipSet.gameObject.AddComponent<BoxCollider>();
			Btn(h.btTipSet.gameObject, r, "OverSetHelp");
			// Btn with a path finds or creates that child, here "OK" under the first-set tip, and
			// puts the message component on it.
			Btn(h.tipFirstSet, "OK", r, "OverFirstTip");
			Btn(h.panelPlant, "OK", r, "OverPlantHelp");
			Btn(h.panelMenu, "OK", r, "OverMenuHelp");
			Btn(h.panelTrain, "OK", r, "OverTrainHelp");
			Btn(h.panelIrrigation, "OK", r, "OverIrrigationHelp");
		}, "Prefabs/GameHelp");

		// Prefabs/Reward: the daily reward.
		Def("Reward", r => {
			r.AddComponent<RewardManager>();
			Btn(r, "Get", r, "ClickGet");
		}, "Prefabs/Reward");

		// Prefabs/Questionnaire: five questions (toggle groups 1-5) that set the daily task.
		Def("Questionnaire", r => {
			r.AddComponent<Animator>();
			QuestionnaireManager q = r.AddComponent<QuestionnaireManager>();
			q.button.SetActive(false);
			Btn(q.button, r, "Over");
			Btn(q.cancel, r, "Canle");
			q.tip.transform.localScale = Vector3.zero;
			Under(q.tip, "", q.time, q.yalizhi);
			Btn(q.tip, "OK", r, "Canle");
			// Both toggles of the first question call Plus1. The shared group number 1 makes
			// Question1/1 and Question1/2 exclusive of each other.
			Toggles(r, "Question1", 1, q, "Plus1", "Plus1");
			Toggles(r, "Question2", 2, q, "Profession1", "Profession2", "Profession3");
			// Questions 3, 4 and 5 each get three toggles, "1" to "3", calling Plus1, Plus2 and
			// Plus3 in that order.
			for (int g = 3; g <= 5; g++) Toggles(r, "Question" + g, g, q, "Plus1", "Plus2", "Plus3");
			Under(r, "Question3", q.questionLabel3);
			Under(r, "Question4", q.questionLabel4);
			Under(r, "Question5", q.questionLabel5);
		}, "Prefabs/Questionnaire");

		// Prefabs/ChoosePlants: choose and name the first plant, or buy plants and backgrounds.
		Def("ChoosePlants", r => {
			r.AddComponent<Animator>();
			ChoosePlantsManager c = r.AddComponent<ChoosePlantsManager>();
			None(c, "xmlManager", "backGround", "plant", "backGroundNight", "tip");
			// The input's label is made first and linked to the UIInput. None then removes
			// whatever FlowerName held, and FlowerName is set to that same input label, so the
			// name the player types is read from it.
			UILabel name = C<UILabel>(c.takeTheName, "Input/Label");
			C<UIInput>(c.takeTheName, "Input").label = name;
			None(c, "FlowerName");
			c.FlowerName = name;
			c.takeTheName.transform.localScale = Vector3.zero;
			Btn(c.takeTheName, "OK", r, "ClickDetermine");
			Btn(c.takeTheName, "Cancel", r, "ClickCancel");
			// This creates the children plantsProperty/0, /1 and /2, each with a UILabel.
			c.plantsProperty = Many<UILabel>(r, "plantsProperty/{0}", 3);
			foreach (GameObject t in new[] { c.tip1, c.tip2, c.tip3 }) { t.transform.localScale = Vector3.zero; Btn(t, "Close", r, "CloseTip"); }
			Btn(c.cultivationButton, r, "ClickCultivation");
			Btn(c.buyBGButton, r, "ClickBuyBG");
			Btn(c.buyFButton, r, "ClickBuyF");
			Btn(c.backBt.gameObject, r, "ChooseBack");
			c.backUnlock1.SetActive(false);
			c.backUnlock2.SetActive(false);
			// Each handler name becomes a child of "Buttons" that sends that name to the root, for
			// example Buttons/ClickDie sending "ClickDie".
			Btns(r, "Buttons", r, "ClickPlantsLeft", "ClickPlantsRight", "ClickBackGroundLeft", "ClickBackGroundRight", "ClickMedSeed", "ClickDie", "ClickMindCrystallization");
		}, "Prefabs/ChoosePlants");

		// Prefabs/GameMenu: the garden menu with the last plant.
		Def("GameMenu", r => {
			r.AddComponent<Animator>();
			MenuManager m = r.AddComponent<MenuManager>();
			None(m, "xmlManager", "pgy", "deadTip", "tip", "plant", "backGround", "backGroundNight");
			// The child made for the field is destroyed and replaced by the shared Login prefab.
			m.prefab_gameCenter = P(m.prefab_gameCenter, "Login");
			C<UILabel>(m.welcome, "1");
			m.isLack.SetActive(false);
			m.isThirst.SetActive(false);
			m.deleteButton.SetActive(false);
			m.interactive.gameObject.SetActive(false);
			foreach (GameObject a in new[] { m.backGroundLeft, m.backGroundRight }) { a.AddComponent<BoxCollider>(); a.SetActive(false); }
			Btn(m.backGroundLeft, r, "BackGroundLeft");
			Btn(m.backGroundRight, r, "BackGroundRight");
			Btn(m.deleteButton, r, "DeleteClick");
			Btn(m.plants.gameObject, r, "PlantsClick");
			Btn(r, "backGroundButton", r, "UnHideBackGroundArrow");
			Under(m.instals, "", m.language);
			C<UILabel>(m.language, "Label").text = "繁";
			Btn(m.language, r, "ShowLanguage");
			// With an empty path, Go returns m.instals itself, so these three buttons are created
			// directly under it.
			Btns(m.instals, "", r, "RestHelpModel", "Center", "GameQuit");
			Btns(r, "Buttons", r, "StartTrainingSet", "IrrigationShow", "ToDay", "Shop", "Instal");
		}, "Prefabs/GameMenu");

		// Prefabs/Irrigation: watering; one slot (IrrigationPlant) per flower in the grid.
		Def("Irrigation", r => {
			r.AddComponent<Animator>();
			r.AddComponent<TutorialManager2>();
			IrrigationManager g = r.AddComponent<IrrigationManager>();
			None(g, "xmlManager", "pgy", "plant", "plants", "backGround", "backGroundNight", "irrigationP1", "irrigationP2", "levelUp");
			// p1 becomes the IrrigationPlant prefab defined below. That prefab has no Resources
			// path, so it is reached only through this field.
			g.p1 = P(g.p1, "IrrigationPlant");
			g.tip3.SetActive(false);
			g.interactive.gameObject.SetActive(false);
			g.backGroundLeft.name = "left";
			g.backGroundRight.name = "right";
			foreach (GameObject a in new[] { g.backGroundLeft, g.backGroundRight }) { a.AddComponent<BoxCollider>(); a.SetActive(false); Btn(a, r, "Move"); }
			foreach (GameObject t in new[] { g.tip1, g.tip2 }) { t.transform.localScale = Vector3.zero; Btn(t, "Close", r, "CloseTip"); }
			Btn(g.irrigationButton, r, "IrrigationFlower");
			Btn(g.backButton.gameObject, r, "IrrigationBack");
			Btn(g.backGroundButton.gameObject, r, "UnHideBackGroundArrow");
			Btns(r, "Buttons", r, "PlantsClick", "IrrigationToChoose", "ClickMedSeed", "ClickMindCrystallization");
		}, "Prefabs/Irrigation");

		// One flower slot of the watering grid: EP slider and the crystal to pick.
		Def("IrrigationPlant", r => {
			C<UIPanel>(r, "Slider");
			C<UISlider>(r, "Slider");
			C<UILabel>(r, "Slider/ep/Label");
			// This button sends "Pick" but gets no target here.
			Btn(r, "Button", null, "Pick");
			// The crystal count label starts at "0".
			C<UILabel>(r, "Button/jiejing").text = "0";
		});

		// Prefabs/Loading (and Logo.prefab_loading): the loading overlay.
		Def("Loading", r => { r.AddComponent<LoadingManager>(); }, "Prefabs/Loading");

		// Prefabs/GameFront: the first-launch intro picture (no script in the code).
		Def("GameFront", r => { C<UITexture>(r, "Texture"); }, "Prefabs/GameFront");

		// The web loading overlay (GameController, Login, ranking, badges).
		Def("WebLoading", r => { r.AddComponent<UIPanel>(); C<UISprite>(r, "Sprite"); C<UILabel>(r, "Label"); });
	}

	// Buttons named after their handler, under parent/path.
	static void Btns(GameObject parent, string path, GameObject target, params string[] fns)
	{
		// Go skips empty path parts, so an empty path puts the buttons directly under parent.
		GameObject at = Go(parent, path);
		// Each button is a child named after its handler, so Btns(r, "Buttons", r, "Shop") makes
		// Buttons/Shop, which sends "Shop" to r.
		foreach (string fn in fns) Btn(at, fn, target, fn);
	}

	// A toggle group of the questionnaire: toggles "1".."n", each calling its handler on change.
	static void Toggles(GameObject r, string path, int group, MonoBehaviour target, params string[] fns)
	{
		// Toggles are numbered from 1 while fns is indexed from 0, so toggle "2" calls fns[1].
		for (int i = 0; i < fns.Length; i++)
		{
			UIToggle t = C<UIToggle>(r, path + "/" + (i + 1));
			t.group = group;
			// Every toggle starts off, so no answer is preselected. Toggles sharing the group
			// number act as one exclusive choice.
			t.value = false;
			// The EventDelegate calls the named method on target whenever the toggle changes.
			t.onChange.Add(new EventDelegate(target, fns[i]));
		}
	}
}
