// Layout of the training screens: settings, the session with its dashboard (ometer), the grades screen.
using System.Collections.Generic;
using UnityEngine;

public static partial class GameLayout
{
	/// <summary>
	/// Registers the training layouts with Def. Only the makers are stored here; each one runs
	/// later, the first time Prefab asks for its name. The three with a "Prefabs/..." path can also
	/// be loaded through Resources, while Ometer and LineTime are reached only by name, through P.
	/// </summary>
	static void Training()
	{
		// Prefabs/TrainingSet: duration, voice, brainwave music and track (slots 0-9 built in, 10 the music library).
		Def("TrainingSet", r => {
			r.AddComponent<Animator>();
			TrainingSet t = r.AddComponent<TrainingSet>();
			// The fields are read right after AddComponent, so they must already be filled. The
			// slider starts at value 0 under the label "1". Its handler is bound by method name,
			// so renaming OnSliderChange breaks the wiring without a compile error.
			t.silderLabel.text = "1";
			t.uis.value = 0;
			t.uis.onChange.Add(new EventDelegate(t, "OnSliderChange"));
			// There are eleven slots, 0..10, and the loop below fills each one. For example, slot
			// 10 gets texture "song10" and label keys "musicName10" and "musicInfo10". The arrays
			// and the loop bound must stay equal.
			t.songImage = new Texture[11];
			t.musicLabels1 = new string[11];
			t.musicLabels2 = new string[11];
			for (int i = 0; i < 11; i++) { t.songImage[i] = Tex("song" + i); t.musicLabels1[i] = "musicName" + i; t.musicLabels2[i] = "musicInfo" + i; }
			// The song picture needs the BoxCollider, because NGUI delivers clicks to
			// UIButtonMessage only through a collider.
			C<UITexture>(t.songMaterial);
			C<BoxCollider>(t.songMaterial);
			Btn(t.songMaterial, r, "Custom");
			Btn(t.voice.gameObject, r, "IsPlayVoice");
			Btn(t.isBL.gameObject, r, "IsBL");
			// An empty path makes Go skip every part, so the target is isBL itself and
			// backGroundMusic becomes its direct child.
			Under(t.isBL.gameObject, "", t.backGroundMusic);
			Btns(r, "Buttons", r, "PrevSong", "NextSong", "StartTraining", "BackTrainSeting");
		}, "Prefabs/TrainingSet");

		// Prefabs/GameTraining: the session (training panel), its result panel and the EEG help.
		Def("GameTraining", r => {
			GameManager g = r.AddComponent<GameManager>();
			// None destroys the child made for xmlManager and leaves the field null. P destroys
			// the children made for ometer and gameCenterPrefab and points the fields at the
			// shared prefabs instead.
			None(g, "xmlManager");
			g.ometer = P(g.ometer, "Ometer");
			g.gameCenterPrefab = P(g.gameCenterPrefab, "Login");
			g.training.AddComponent<UIPanel>();
			// The result panel stays active but starts at alpha 0, so its widgets exist and can be
			// wired before it is shown.
			g.result.AddComponent<UIPanel>().alpha = 0;
			// Reparenting puts these objects under the training panel, so that panel draws them.
			// The next lines group the effects under "texiao".
			Under(g.training, "", g.SZ_DS, g.timeLabel, g.wave, g.EEG, g.eegTip, g.cutover, g.over, g.figure, g.particle, g.pzPosition);
			Under(g.training, "texiao", g.texiao1, g.texiao2);
			Under(g.result, "", g.evaluate, g.scoreCount, g.evaluateLable, g.eegPu, g.gradeTip, g.GetAuthorizationTip);
			Go(g.win, "pz");
			Under(g.training, "", g.tip1);
			// tip1 is hidden by zero scale instead of SetActive(false), so it stays active along
			// with its Close button.
			g.tip1.transform.localScale = Vector3.zero;
			Btn(g.tip1, "Close", r, "CloseTip");
			foreach (GameObject o in new[] { g.win, g.eegPu, g.gradeTip, g.GetAuthorizationTip, g.EEGHelp, g.turnLights, g.turnTip }) o.SetActive(false);
			GameObject pa = g.particle;
			pa.AddComponent<ParticleEmitter>();
			pa.AddComponent<ParticleAnimator>();
			pa.AddComponent<ParticleCollector>();
			pa.AddComponent<UnpauseParticleSystem>();
			// The particle object gets its legacy particle components first and is then switched
			// off; it stays inactive until something enables it.
			pa.SetActive(false);
			C<UICenterOnChild>(g.tutorialPageGrid);
			C<UIGrid>(g.tutorialPageGrid);
			// The grid gets UICenterOnChild and UIGrid before the pages are added under it. The
			// grid is then moved under EEGHelp, which starts inactive, so the grid is hidden with
			// it.
			Under(g.EEGHelp, "", g.tutorialPageGrid);
			// For i = 1..3 the loop makes "page1".."page3" and the buttons "PageButtons/1".."3".
			// Button 1 gets sprite "dangqiandian" and the rest get "qiyudian". Items are appended,
			// so list index 0 is page 1 only if the lists start empty.
			for (int i = 1; i <= 3; i++)
			{
				g.tutorialPage.Add(Go(g.tutorialPageGrid, "page" + i));
				GameObject b = Go(g.EEGHelp, "PageButtons/" + i);
				C<UISprite>(b, "Background").spriteName = i == 1 ? "dangqiandian" : "qiyudian";
				g.tutorialPageButton.Add(b);
			}
			Btn(g.EEGHelp, "Close", r, "CloseEEGHelp");
			Btn(g.training, "Background", r, "BGClick");
			Btn(g.figure.gameObject, r, "ClickFigure");
			Btn(g.cutover, r, "Cutover");
			Btn(g.over, r, "OverTraining");
			Btn(g.gradeTip, "OK", r, "ToGradeTip");
			Btn(g.gradeTip, "Cancel", r, "CancelGradeTip");
			Btn(g.GetAuthorizationTip, "OK", r, "GetAuthorization");
			Btn(g.GetAuthorizationTip, "Cancel", r, "CancelGetAuthorization");
			Btns(g.training, "Buttons", r, "ShowEEGHelp", "ClickMedSeed");
			Btns(g.result, "Buttons", r, "Again", "TrainingBackIrrigation", "Center", "Elrorix", "TianMao", "JD");
			g.man = Tex("man"); g.manT = Tex("manT"); g.woman = Tex("woman"); g.womanT = Tex("womanT");
			g.figureT = Mat("figureT");
		}, "Prefabs/GameTraining");

		// The training dashboard (GameManager.ometer): attention/meditation chart (Lines), headset check (EEGCurveManager).
		Def("Ometer", r => {
			Camera cam = C<Camera>(r, "Camera");
			// This button's target is null, unlike every other button here; NGUI's UIButtonMessage
			// then sends to the button's own object.
			Btn(cam.gameObject, "AnchorTopLeft/Back", null, "OMeterBack");
			GameObject chart = Go(r, "Chart");
			Lines l = chart.AddComponent<Lines>();
			None(l, "TGM", "ml");
			MoveLines ml = C<MoveLines>(r, "MoveLines");
			Under(ml.gameObject, "", ml.back);
			ml.back.SetActive(false);
			Btn(ml.back, ml.gameObject, "OnBack");
			// The made child for c is destroyed before c is pointed at "Chart/Lines". Both line
			// sets then go under that object, so MoveLines moves them together.
			None(ml, "c");
			ml.c = Go(chart, "Lines").transform;
			l.medLines.parent = ml.c;
			l.attLines.parent = ml.c;
			// The two Gos calls make six marks each under "Scale" (att0..att5, med0..med5). The
			// loop gives marks with the same index the same height, 0.2·i: 0, 0.2, …, 1.0.
			l.attLineScale = Gos(chart, "Scale/att{0}", 6);
			l.medLineScale = Gos(chart, "Scale/med{0}", 6);
			for (int i = 0; i < 6; i++) l.attLineScale[i].transform.localPosition = l.medLineScale[i].transform.localPosition = new Vector3(0, 0.2f * i, 0);
			l.timeObject = P(l.timeObject, "LineTime");
			C<UIAnchor>(l.anchorRight);
			l.helpM = Mat("help");
			l.helpT1 = Tex("help1"); l.helpT2 = Tex("help2");
			Btn(l.play, chart, "Play");
			Btn(l.pause, chart, "Pause");
			Btn(l.HistogramButton, chart, "Histogram");
			Btn(l.helpButton, chart, "ShowHelp");
			Btn(l.help, "Close", chart, "CloseHelp");
			Btn(l.help, "Next", chart, "NextHelp");
			Btns(chart, "Buttons", chart, "Elrorix", "TianMao", "JD");

			DragMove d = C<DragMove>(cam.gameObject, "DragMove");
			Under(d.gameObject, "Guide", d.g1);
			d.tips = Gos(d.gameObject, "tips/{0}", 6);
			// The six tips are hidden by zero scale while staying active.
			foreach (GameObject t in d.tips) t.transform.localScale = Vector3.zero;
			d.per = 200;

			EEGCurveManager e = C<EEGCurveManager>(cam.gameObject, "EEGCurve");
			// The jm objects and result sprites go under detection, and the numbered sprites go
			// under AllSprite. jm_5_1 sits under jm3, so it hides with jm3 when the loop below
			// deactivates jm1..jm4.
			Under(e.detection, "", e.jm1, e.jm2, e.jm3, e.jm4, e.AllSprite, e.failSprite, e.successSprite, e.sgValue);
			Under(e.AllSprite, "", e.sprite1, e.sprite2, e.sprite3, e.sprite4, e.sprite5, e.sprite6, e.sprite7, e.sprite8);
			Under(e.jm3, "", e.jm_5_1);
			e.jm2.AddComponent<Animation>();
			e.jm_5_1.AddComponent<MeshRenderer>().material = Mat("jm_5_1");
			e.brainM = Mat("brain");
			e.lineMaterial = Mat("eegLine");
			foreach (GameObject o in new[] { e.jm1, e.jm2, e.jm3, e.jm4 }) o.SetActive(false);
			Btn(cam.gameObject, "EEGButton", e.gameObject, "clickEEG");
			Btn(e.detection, "Close", e.gameObject, "Disable");
		});

		// A time mark of the chart.
		Def("LineTime", r => { C<UILabel>(r, "Label"); });

		// Prefabs/GameGrades: results with the 7-day chart (Camera/Anchor/Panel1/p5/day1..day7).
		Def("GameGrades", r => {
			r.AddComponent<Animator>();
			GameGradesManager g = r.AddComponent<GameGradesManager>();
			None(g, "xmlManager", "tip");
			g.gameCenter = P(g.gameCenter, "Login");
			g.rankingPrefab = P(g.rankingPrefab, "Ranking");
			g.eegSlider = Mat("eegSlider"); g.medSlider = Mat("medSlider"); g.deepSlider = Mat("deepSlider");
			g.picShare = Tex("picShare");
			GameObject panel1 = Go(r, "Camera/Anchor/Panel1");
			Under(panel1, "", g.p1, g.p2, g.p3, g.p4, g.p5, g.p6, g.pPanel, g.pdian);
			g.p5.AddComponent<Animator>();
			Go(g.p5, "Back/Background");
			Btn(g.p5, "Back", r, "GradesUp");
			g.days = new GameObject[7];
			// days[0..6] hold "day1".."day7" under p5; Day builds each one.
			for (int i = 0; i < 7; i++) g.days[i] = Day(g.p5, "day" + (i + 1), r);
			C<UISprite>(g.p5, "day0/xian").enabled = false;
			// The three game icons are "Games/0".."Games/2", and each sends its own method
			// (ClickGame, ClickGame2, ClickGame3).
			g.games = Many<UISprite>(r, "Games/{0}", 3);
			Btn(g.games[0].gameObject, r, "ClickGame");
			Btn(g.games[1].gameObject, r, "ClickGame2");
			Btn(g.games[2].gameObject, r, "ClickGame3");
			// The chart starts with three zero slice values.
			g.PG.sliceValues = new List<float> { 0, 0, 0 };
			g.p2.SetActive(false);
			g.p6.SetActive(false);
			g.crown.SetActive(false);
			Under(g.histogramTip, "", g.histogramTipTime1, g.histogramTipTime2, g.histogramTipTime3, g.histogramTipTime4);
			g.histogramTip.SetActive(false);
			g.panelAchievement.SetActive(false);
			g.buyTip.SetActive(false);
			g.tipPanel_JP.SetActive(false);
			g.instals.transform.localPosition = new Vector3(0, -335, 0);
			Btn(g.buyTip, "Back", r, "BackBuyTip");
			Btns(g.instals, "", r, "SetTask", "Center", "Rank", "OnShare", "TipUrl", "BuyBL", "Elrorix", "TianMao", "JD");
			Btns(r, "Buttons", r, "GradesBack", "Instal", "CancelTip");
		}, "Prefabs/GameGrades");
	}

	// One bar of the grades chart: collider, highlight (xian), crown, label and the three bars.
	static GameObject Day(GameObject p5, string name, GameObject target)
	{
		GameObject d = Go(p5, name);
		// AddComponent is used here, not C, so calling Day twice for the same name would add a
		// second collider.
		d.AddComponent<BoxCollider>();
		// All seven bars send the same method name; NGUI's UIButtonMessage passes the clicked
		// object along, which lets the receiver tell the bars apart.
		Btn(d, target, "HistogramClick");
		// The highlight and label exist from the start, but the highlight sprite begins disabled.
		C<UISprite>(d, "xian").enabled = false;
		Go(d, "crown");
		C<UILabel>(d, "label");
		foreach (string b in new[] { "time", "med", "deep" }) C<UISprite>(d, b);
		return d;
	}
}
