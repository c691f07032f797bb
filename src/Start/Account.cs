// Layout of the account screens ("game center"): login, register, find password, settings, personal center, ranking, badges, brain data, tips.
using UnityEngine;

public static partial class GameLayout
{
	/// <summary>
	/// Defines each account screen through Def, in order. It ends by calling BrainData(), so the
	/// brain data screen, its rows and its help are defined here as well.
	/// </summary>
	static void Account()
	{
		// GameCenter/Resources/Prefabs/WebTip: the message pop-up (type1: sure and cancel, type2: sure1).
		Def("WebTip", r => {
			WebTipMessage w = r.AddComponent<WebTipMessage>();
			None(w, "toTransform", "loginButton");
			// The label and all three buttons go under tipPanel. ShowTip later reaches the buttons
			// through the same tipButton_ fields to attach the caller's delegates.
			Under(w.tipPanel, "", w.tipLabel, w.tipButton_cancel, w.tipButton_sure, w.tipButton_sure1);
			foreach (UIButton b in new[] { w.tipButton_cancel, w.tipButton_sure, w.tipButton_sure1 }) C<UILabel>(b.gameObject, "Label");
			// GameController.AddClick adds the tip's own SureBt or Cancel only when the button has
			// no onClick entry and no UIButtonMessage. So what Btn attaches here decides whether
			// those handlers come from this layout or from ShowTip.
			Btn(w.tipButton_cancel.gameObject, r, "Cancel");
			Btn(w.tipButton_sure.gameObject, r, "SureBt");
			// Both sure buttons get SureBt, and ShowTip adds the caller's sure delegate to both,
			// so type1 and type2 tips confirm the same way. The path passed below must equal
			// GameController.webTipPath. ShowTip loads exactly that string, and if it fails it
			// only logs "WebTip prefab missing" and shows no tip.
			Btn(w.tipButton_sure1.gameObject, r, "SureBt");
		}, "GameCenter/Resources/Prefabs/WebTip");

		// The brain data screen's own OK pop-up (BrainDataManager.prefab_tip, BrainDataTip.prefab_tip).
		Def("WebTipSimple", r => {
			WebTipManager w = r.AddComponent<WebTipManager>();
			// Unlike WebTip, this pop-up has a single button_ok with a Label, wired to OkButton;
			// there is no cancel.
			C<UILabel>(w.button_ok.gameObject, "Label");
			Btn(w.button_ok.gameObject, r, "OkButton");
		});

		// The game center: login panel, or the signed-in user panel.
		Def("Login", r => {
			Login l = r.AddComponent<Login>();
			// P gets the current field and a name that Def uses in this class, spelled the same
			// way, e.g. "FindPassward". The result is stored back into the field.
			l.registerPrefab = P(l.registerPrefab, "Register");
			l.findPassword = P(l.findPassword, "FindPassward");
			l.tipPrafab = P(l.tipPrafab, "WebTip");
			l.prefab_presonalCenter = P(l.prefab_presonalCenter, "PersonalCenter");
			l.prefab_setting = P(l.prefab_setting, "Setting");
			l.loadingPanel = P(l.loadingPanel, "WebLoading");
			l.macrofig = Tex("macrofig"); l.macrofig2 = Tex("macrofig2");
			Under(l.loginPanel, "", l.inputName, l.inputPass, l.Input_emailCode, l.btLogin, l.gameObject_loginBt, l.wechatLoginBt);
			Under(l.userInfoPanel, "", l.label_nickname, l.userinfo, l.userAvatar, l.syncLabel, l.bindingBack);
			Under(r, "News", l.newsLabel);
			// The e-mail code field and the signed-in panel start hidden, so the screen first
			// shows the plain login panel.
			l.Input_emailCode.gameObject.SetActive(false);
			l.userInfoPanel.SetActive(false);
			C<UILabel>(l.btLogin.gameObject, "Label");
			Btn(l.btLogin.gameObject, r, "OnLogin");
			Btn(l.wechatLoginBt, r, "WechatLogin");
			Btns(l.loginPanel, "Buttons", r, "ClickRegister", "FindPassward", "ClickPassward", "OnBack");
			// The signed-in panel's buttons are handler names on Login, so renaming a Login method
			// means renaming its string here.
			Btns(l.userInfoPanel, "Buttons", r, "PersonalData", "Setting", "Cancellation", "UserPush", "UserPull", "QQGameStart", "OnBack");
		});

		// Register by phone or e-mail.
		Def("Register", r => {
			RegisterManager g = r.AddComponent<RegisterManager>();
			g.loginPrefab = P(g.loginPrefab, "Login");
			g.tipPrefab = P(g.tipPrefab, "WebTip");
			Under(r, "Tabs", g.phoneRegisterBt, g.emailResterBt);
			C<UITexture>(g.phoneRegisterBt);
			C<UITexture>(g.emailResterBt);
			Btn(g.phoneRegisterBt, r, "ClickPhoneRegister");
			Btn(g.emailResterBt, r, "ClickEmailRegister");
			// The phone panel also holds codeTipSprite; the e-mail panel has no counterpart.
			Under(g.phoneRegisterPanel, "", g.phone_Input, g.phoneCode_Input, g.passWard_Input, g.button_getPhoneCode, g.sureBt_phone, g.codeTipSprite);
			Under(g.emailResterPanel, "", g.email_Input, g.emailCode_Input, g.passWard2_Input, g.button_getEmailCode, g.sureBt_email);
			CodeButtons(r, g.button_getPhoneCode, "ClickGetPhoneCode", g.button_getEmailCode, "SendEmailCode");
			C<UILabel>(g.sureBt_phone.gameObject, "Label");
			C<UILabel>(g.sureBt_email.gameObject, "Label");
			Btn(g.sureBt_phone.gameObject, r, "OnPhoneRegister");
			Btn(g.sureBt_email.gameObject, r, "OnEmailRegister");
			// NGUI's EventDelegate with a method name looks up GetPhoneCode on RegisterManager by
			// that string. onChange fires on every change of the code input, not only on submit.
			g.phoneCode_Input.onChange.Add(new EventDelegate(g, "GetPhoneCode"));
			Btns(r, "Buttons", r, "Back", "GetSex_man", "GetSex_women");
		});

		// Find the password by phone or e-mail.
		Def("FindPassward", r => {
			FindPassward f = r.AddComponent<FindPassward>();
			f.loginPrefab = P(f.loginPrefab, "Login");
			f.tipPrefab = P(f.tipPrefab, "WebTip");
			Under(r, "Tabs", f.phoneFindBt, f.emailFindBt);
			C<UITexture>(f.phoneFindBt);
			C<UITexture>(f.emailFindBt);
			Btn(f.phoneFindBt, r, "ClickPhoneFind");
			Btn(f.emailFindBt, r, "ClickEmailFind");
			Under(f.phoneFindPanel, "", f.phoneInput, f.phoneCodeInput, f.passwardPhoneInput, f.button_getPhoneCode, f.sureBt_phone, f.codeTipSprite);
			Under(f.emailFindPanel, "", f.emailInput, f.emailCodeInput, f.passwardEmailInput, f.button_getEmailCode, f.sureBt_email);
			CodeButtons(r, f.button_getPhoneCode, "ClickGetPhoneCode", f.button_getEmailCode, "SendEmailCode");
			C<UILabel>(f.sureBt_phone.gameObject, "Label");
			C<UILabel>(f.sureBt_email.gameObject, "Label");
			Btn(f.sureBt_phone.gameObject, r, "OnGetPassward_Phone");
			Btn(f.sureBt_email.gameObject, r, "OnFindPassward_Email");
			// Same by-name wiring as on the register screen, here to FindPassward.GetPhoneCode.
			f.phoneCodeInput.onChange.Add(new EventDelegate(f, "GetPhoneCode"));
			Btns(r, "Buttons", r, "Back");
		});

		// Settings ("Setting(Clone)" is looked up by name): nickname, sex, avatar; opens password and binding.
		Def("Setting", r => {
			// UIPanel on the root gives this screen its own NGUI panel.
			r.AddComponent<UIPanel>();
			SettingManager s = r.AddComponent<SettingManager>();
			s.prefab_personCenter = P(s.prefab_personCenter, "PersonalCenter");
			s.prefab_gameCenter = P(s.prefab_gameCenter, "Login");
			s.prefab_settingPwd = P(s.prefab_settingPwd, "SettingPwd");
			s.prefab_bindAccount = P(s.prefab_bindAccount, "BindAccount");
			Under(r, "Sex", s.toggle_sex_man, s.toggle_sex_woman);
			// Toggles sharing a nonzero NGUI group act as a radio pair: checking one clears the
			// other. Group 7 is used only by these two here.
			s.toggle_sex_man.group = 7;
			s.toggle_sex_woman.group = 7;
			// The layout starts with man checked and woman unchecked, so one of the pair is always
			// selected before the settings load.
			s.toggle_sex_man.value = true;
			s.toggle_sex_woman.value = false;
			Btn(s.texture_userAvatar.gameObject, r, "ClickSetAvatarBt");
			Btns(r, "Buttons", r, "SettingInfo", "SettingPwd", "ClickBindAccount", "Back");
		});

		// Change the password (settings menu, password and binding panels).
		Def("SettingPwd", r => {
			SettingPwd s = r.AddComponent<SettingPwd>();
			s.gameCenter = P(s.gameCenter, "Login");
			Under(s.setPassward, "", s.oldPasswardInput, s.newPasswardInput, s.newPasswardAgainInput);
			// This Btn overload takes a child path, "OK" under setPassward, and wires it to
			// OnSetPassward.
			Btn(s.setPassward, "OK", r, "OnSetPassward");
			Btns(r, "Buttons", r, "LogOut", "Back");
		});

		// Bind a phone number or an e-mail address.
		Def("BindAccount", r => {
			BindAccount b = r.AddComponent<BindAccount>();
			Under(r, "Tabs", b.button_PhoneBind, b.button_EmailBind);
			C<UITexture>(b.button_PhoneBind.gameObject);
			C<UITexture>(b.button_EmailBind.gameObject);
			Btn(b.button_PhoneBind.gameObject, r, "ClickPhoneBind");
			Btn(b.button_EmailBind.gameObject, r, "ClickEmailBind");
			Under(b.phoneBindPanel, "", b.phoneInput, b.phoneCodeInput, b.button_getPhoneCode, b.button_phoneBindSure);
			Under(b.emailBindPanel, "", b.emailInput, b.input_emailCode, b.button_getEmailCode, b.button_emailBindSure);
			// The e-mail handler is ClickGetEmailCode here, while Register and FindPassward use
			// SendEmailCode. Each string must match its own screen's method.
			CodeButtons(r, b.button_getPhoneCode, "ClickGetPhoneCode", b.button_getEmailCode, "ClickGetEmailCode");
			Btn(b.button_phoneBindSure.gameObject, r, "OnBind_Phone");
			Btn(b.button_emailBindSure.gameObject, r, "OnBind_Email");
			Btns(r, "Buttons", r, "Back");
		});

		// The personal center: ranking, badges, brain show, brain data, back to the game center.
		Def("PersonalCenter", r => {
			PersonalCenterManager p = r.AddComponent<PersonalCenterManager>();
			// PersonalCenter points to Ranking, Badge and BrainShow, and each of those points back
			// to PersonalCenter by name, so the layouts form a cycle through P.
			p.ranking = P(p.ranking, "Ranking");
			p.badge = P(p.badge, "Badge");
			p.gameCenterPrefab = P(p.gameCenterPrefab, "Login");
			p.brainShow = P(p.brainShow, "BrainShow");
			p.brainData = P(p.brainData, "BrainData");
			p.tipPrefab = P(p.tipPrefab, "WebTip");
			p.defaultAvatar = Tex("defaultAvatar");
			Btns(r, "Buttons", r, "ClickRanking", "ClickBadge", "ClickBrainShow", "ClickBrainData", "RefreshAvatar", "Back");
		});

		// The ranking: plant credits and deep relaxation tabs.
		Def("Ranking", r => {
			RankingManager k = r.AddComponent<RankingManager>();
			k.personalCenterPrefab = P(k.personalCenterPrefab, "PersonalCenter");
			k.tipPrefab = P(k.tipPrefab, "WebTip");
			k.loadingPrefab = P(k.loadingPrefab, "WebLoading");
			k.plantCreditsItem_plantCredits = P(k.plantCreditsItem_plantCredits, "PlantCreditsItem");
			k.plantCreditsItem_deepRelax = P(k.plantCreditsItem_deepRelax, "DeepRelaxItem");
			k.defaultAvatar = Tex("defaultAvatar");
			k.defaultNationality = Tex("defaultNationality");
			// Each tab button gets a "jiantou" child.
			Go(k.plantBt.gameObject, "jiantou");
			Go(k.RelaxBt.gameObject, "jiantou");
			Btn(k.plantBt.gameObject, r, "ClickPlantBt");
			Btn(k.RelaxBt.gameObject, r, "ClickRelaxBt");
			Under(k.myScrollView_plantCredits, "", k.myGrid_plantCredits);
			Under(k.myScrollView_deepRelax, "", k.myGrid_deepRelax);
			// Each scroll view gets its own UIPanel and each list its own UIGrid.
			k.myScrollView_plantCredits.AddComponent<UIPanel>();
			k.myScrollView_deepRelax.AddComponent<UIPanel>();
			k.myGrid_plantCredits.AddComponent<UIGrid>();
			k.myGrid_deepRelax.AddComponent<UIGrid>();
			// The deep relax list starts inactive, so the plant credits list is the one showing
			// when the screen opens.
			k.myScrollView_deepRelax.SetActive(false);
			// Back is added straight to backBt's onClick rather than through Btn.
			k.backBt.onClick.Add(new EventDelegate(k, "Back"));
		});

		// A row of the plant credits ranking (first three rows use the item's own medal textures).
		Def("PlantCreditsItem", r => {
			PlantCreditsItem i = r.AddComponent<PlantCreditsItem>();
			// The medal textures are the same six as in DeepRelaxItem, but the field names differ
			// in case: Bg here, BG there.
			i.firstTexture = Tex("medal1"); i.secondTexture = Tex("medal2"); i.thirdTexture = Tex("medal3");
			i.firstTextureBg = Tex("medalBg1"); i.secondTextureBg = Tex("medalBg2"); i.thirdTextureBg = Tex("medalBg3");
		});

		// A row of the deep relaxation ranking.
		Def("DeepRelaxItem", r => {
			DeepRelaxItem i = r.AddComponent<DeepRelaxItem>();
			i.firstTexture = Tex("medal1"); i.secondTexture = Tex("medal2"); i.thirdTexture = Tex("medal3");
			i.firstTextureBG = Tex("medalBg1"); i.secondTextureBG = Tex("medalBg2"); i.thirdTextureBG = Tex("medalBg3");
		});

		// The badges: one card per app.
		Def("Badge", r => {
			BadgeManager b = r.AddComponent<BadgeManager>();
			None(b, "a");
			b.AppName = "";
			// The badge card template comes from BadgeItem. For i = 1..4 the loop wires the
			// template's children badge1..badge4 to ShowBadgeTip on this screen, matching the four
			// slots BadgeItem creates.
			b.badgePrafab = Template(r, b.badgePrafab, "BadgeItem");
			for (int i = 1; i <= 4; i++) Btn(b.badgePrafab, "badge" + i, r, "ShowBadgeTip");
			b.personalCenter = P(b.personalCenter, "PersonalCenter");
			b.loadingPrefab = P(b.loadingPrefab, "WebLoading");
			b.tipPrefab = P(b.tipPrefab, "WebTip");
			b.myGrid.AddComponent<UIGrid>();
			Btns(r, "Buttons", r, "Back");
		});

		// A badge card: title and four badge slots, each with its TipPanel (name, description, time).
		Def("BadgeItem", r => {
			GetBadge g = r.AddComponent<GetBadge>();
			g.badgeTexture = new UITexture[4];
			UILabel[][] tips = new UILabel[4][];
			// Slot i is named badge(i+1). For example, i = 2 gives "badge3", whose name,
			// description and time labels land in tips[2] and then in tipPanel3.
			for (int i = 0; i < 4; i++)
			{
				g.badgeTexture[i] = C<UITexture>(r, "badge" + (i + 1));
				GameObject b = g.badgeTexture[i].gameObject;
				tips[i] = new[] { C<UILabel>(b, "TipPanel/name"), C<UILabel>(b, "TipPanel/description"), C<UILabel>(b, "TipPanel/time") };
				Go(b, "TipPanel/MarkTexture");
				// Each TipPanel and each slot starts inactive, so a card shows no badge until
				// something activates it.
				Go(b, "TipPanel").SetActive(false);
				b.SetActive(false);
			}
			g.tipPanel1 = tips[0]; g.tipPanel2 = tips[1]; g.tipPanel3 = tips[2]; g.tipPanel4 = tips[3];
		});

		// The brain show: spectrum, seven ability cards, app data.
		Def("BrainShow", r => {
			BrainShow b = r.AddComponent<BrainShow>();
			b.personalCenter = P(b.personalCenter, "PersonalCenter");
			b.tipPrefab = P(b.tipPrefab, "WebTip");
			b.blueBtBg = Tex("blueBtBg"); b.whiteBtBg = Tex("whiteBtBg");
			C<UICenterOnChild>(b.myGrid);
			C<UIGrid>(b.myGrid);
			Under(b.brainShowPanel, "", b.myGrid);
			// Seven items at "item0/brainShowItem" through "item6/brainShowItem". Numbering starts
			// at 0 here, unlike the badge slots.
			b.brainShowItem = new GameObject[7];
			for (int i = 0; i < 7; i++)
			{
				GameObject it = Go(b.myGrid, "item" + i + "/brainShowItem");
				C<UISprite>(it, "Sprite");
				C<UILabel>(it, "Label");
				b.brainShowItem[i] = it;
			}
			// Seven ability objects plus the two brainShowTip labels go under dataCenterPanel.
			Under(b.dataCenterPanel, "", b.jingsiruding, b.paichujinzhang, b.chongdongkongzhi, b.kangganraoli, b.danaoqiangzhuang, b.zhuanzhuwending, b.shunjianjizhang, b.brainShowTip_CN, b.brainShowTip_EN);
			Btn(b.dataCenterTexture.gameObject, r, "DataCenterBt");
			Btn(b.brainShowTexture.gameObject, r, "BrainShowBt");
			Btn(b.AppDataTexture.gameObject, r, "APPDataBt");
			Btns(r, "Buttons", r, "Back", "ClickApp");
		});

		BrainData();
	}

	// Get-code buttons with the "Label" the countdown writes into.
	static void CodeButtons(GameObject r, UIButton phone, string phoneFn, UIButton email, string emailFn)
	{
		// Each get-code button gets a "Label" child before its handler is wired.
		C<UILabel>(phone.gameObject, "Label");
		C<UILabel>(email.gameObject, "Label");
		Btn(phone.gameObject, r, phoneFn);
		Btn(email.gameObject, r, emailFn);
	}
}
