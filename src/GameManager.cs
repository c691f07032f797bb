/*
 * Runs one timed meditation training session and its result screen. Start calls StartTraining,
 * which starts TimeCount: after a 3.5 second delay it sets the static isStart flag, starts the
 * per-second Run loop and creates a hidden dashboard clone. Run reads meditation and attention
 * from ThinkGearManager each second, drives the wave label, EEG amplitude, particles and voice
 * prompts through Messenger broadcasts, and counts the static timeCount down. Once timeCount drops
 * below zero, Run scores the session, picks an evaluation tier and stores the results in
 * XMLManager and PlayerPrefs. The other methods are UI message handlers, external link openers,
 * and a builder and uploader for stored practice records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Boomlagoon.JSON;
using Draretec.GameData;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Run loops only while this is true; TimeCount sets it and the end of the session clears it.
	/// Being static, one value is shared by every instance.
	/// </summary>
	public static bool isStart;
	public GameObject SZ_DS;
	public UILabel timeLabel;
	/// <summary>
	/// Seconds left in the session; must hold the session length before Start runs, is decremented
	/// once per tick in Run and is shown through getTime.
	/// </summary>
	public static int timeCount;

	private int score;//评分

	public UISprite evaluate;//评价Sprite
	public UILabel scoreCount;
	public UILabel evaluateLable;
	private float timeBase;//时间系数
	private float evaluateBase;	//评价系数
	/// <summary>
	/// Whole minutes from integer division, e.g. a timeCount of 599 gives 9.
	/// </summary>
	private int trainingTime;	//从StartGame和点击开始训练开始训练的时间（单位为分钟）
	private int totalTime;
	/// <summary>
	/// Seconds in which a connected headset reported meditation above 59; deepMedTime counts those
	/// above 79.
	/// </summary>
	private int medtotalTime;
	private int deepMedTime;
	public XMLManager xmlManager;	
	public GameObject cutover;
	public GameObject over;
	/// <summary>
	/// 0 while the cutover/over buttons and eegTip are shown, any other value while they are
	/// hidden; BGClick and ClickFigure flip it.
	/// </summary>
	public int isButton;//是否显示，用来标记
	public LineWave EEG;
	public GameObject eegTip;
	/// <summary>
	/// Index into medArray; it advances every tick in the voice branch and goes back to 0, together
	/// with medSum, after it reaches 60.
	/// </summary>
	public int medArrayCount;//用来计算一分钟平均值的计数器
	public int medSum;		//用来计算一分钟平均值的计数器
	/// <summary>
	/// Every average band increments this, so a band prompt plays on every second completed minute
	/// whatever the band.
	/// </summary>
	public int goodMed;			//用来控制好的语音信息播报频率
	public bool isCoda;		//控制播放尾曲
	public GameObject win;
	public UILabel wave;
	public GameObject result;
	public GameObject training;
	public GameObject EEGHelp;
	public GameObject ometer;
	GameObject tip;
	/// <summary>
	/// Dashboard instance created once in TimeCount and destroyed by OverOK or at the end of the
	/// session.
	/// </summary>
	private GameObject ometerClone;
	public GameObject texiao1;
	public GameObject texiao2;

	public GameObject tip1;
	public GameObject pzPosition;
	public Texture2D man,manT,woman,womanT;
	public Material figureT;
	public UITexture figure;
	public int setVoiceCount;	//换歌播放语音提示
	public GameObject gradeTip;

	void Awake()
	{
		// Needs a scene object named ThinkGear; without it the GetComponent call throws.
		xmlManager = GameObject.Find("ThinkGear").GetComponent<XMLManager>();
		// Lets the one-second Run loop keep ticking while the app is not focused.
		Application.runInBackground = true;
	}

	void Start()
	{
		BSUrl = new StringBuilder();
		wave.text = Localization.Get("wave");
		EEG.gameObject.SetActive(false);
		eegTip.SetActive(false);
		// Starts the countdown, so timeCount must already hold the session length in seconds.
		StartTraining();
	}


	private void TurnLights()
	{	
		// CloseTurnTip is looked up by name, so renaming it silently stops the tip from hiding
		// after 3 seconds.
		Invoke("CloseTurnTip", 3f);
		turnTip.SetActive(true);
		turnLights.SetActive(true);
	}

	private void OpenLights()
	{
		// Called at the end of the session to remove the lights overlay if TurnLights showed it.
		if (turnLights.activeSelf)
		{
			turnLights.SetActive(false);
		}
	}

	private void CloseTurnTip()
	{
		turnTip.SetActive(false);
	}

	#region 点击事件
	//退出训练
	void OverTraining()
	{

		// Only one confirmation tip exists at a time; Init wires OverOK and OverNO by name as the
		// replies, both sent to this object.
		if (tip == null)
		{
			tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
			tip.GetComponent<TipManager>().Init("trainingOver", 0, "buttonOK", "buttonNO", gameObject, gameObject, "OverOK", "OverNO", true);

		}
	}

	void OverOK()
	{
		if (tip != null)
		{
			Destroy(tip);
		}
		// Hides the result panel and shows the training panel before broadcasting; isStart is not
		// cleared here.
		result.GetComponent<UIPanel>().alpha = 0;
		training.GetComponent<UIPanel>().alpha = 1;
		if (ometerClone != null)
		{
			// Removes the dashboard at once so no clone outlives the session.
			DestroyImmediate(ometerClone);
		}
		Messenger.Broadcast("OverTraining");
		
	}

	public GameObject gameCenterPrefab;
	private GameObject gameCenter;
	void Center()
    {
        GameKey.openURL = true;
        // The prefab is instantiated only once; later calls only set GameKey.openURL again.
        if(gameCenter == null)
        {
            gameCenter = Instantiate(gameCenterPrefab) as GameObject;
        }
    }


	void OverNO()
	{
		Destroy(tip);
	}

	//切换为dashboard界面
	void Cutover()
	{
		if (ometerClone != null)
		{

			// Shows the dashboard camera that TimeCount left inactive; OMeterBack hides it again.
			ometerClone.transform.FindChild("Camera").gameObject.SetActive(true);
		}
	}

	//从dashboard返回
	void OMeterBack()
	{
		if (ometerClone != null)
		{
			ometerClone.transform.FindChild("Camera").gameObject.SetActive(false);
		}
	}

	//训练结果界面的再来一遍，replay
	void Again()
	{
		// Restores the panel visibility for a replay and leaves the restart to listeners of
		// "Again".
		result.GetComponent<UIPanel>().alpha = 0;
		training.GetComponent<UIPanel>().alpha = 1;
		
		Messenger.Broadcast("Again");


	}

	void TrainingBackIrrigation()
	{
		Messenger.Broadcast("TrainingBackIrrigation");
	}
	#endregion



	void StartTraining()
	{
		// Keeps the starting length, because timeCount itself is counted down; zenTime and
		// train_other are derived from it.
		totalTime = timeCount;
		medtotalTime = 0;
		StartCoroutine("TimeCount");

	}
	IEnumerator TimeCount()
	{
		trainingTime = timeCount / 60;
		timeLabel.text = getTime(timeCount);

		yield return new WaitForSeconds(3.5f);	//进度条动画的过渡时间
		// The delay lets the progress bar animation finish before SZ_DS is removed.
		Destroy(SZ_DS);


		// Must be true before Run starts, or Run's while loop exits at once.
		isStart = true;
		isCoda = false;
		StartCoroutine("Run");		

		EEG.gameObject.SetActive(true);

		//赋值仪表盘
		if (ometerClone == null)
		{
			print("nstantiate(ometer)");
			ometerClone = Instantiate(ometer) as GameObject;
			ometerClone.transform.FindChild("Camera/AnchorTopLeft/Back").GetComponent<UIButtonMessage>().target = gameObject;
			// The camera is disabled on creation; one frame later it is re-enabled and its
			// GameObject deactivated, so the dashboard starts hidden until Cutover.
			ometerClone.transform.FindChild("Camera").GetComponent<Camera>().enabled = false;
		}
		yield return null;
		if (ometerClone != null)
		{
			ometerClone.transform.FindChild("Camera").GetComponent<Camera>().enabled = true;
			ometerClone.transform.FindChild("Camera").gameObject.SetActive(false);
		}

	}
	IEnumerator Run()
	{
		// Clears BLManager's data before the per-second DeepMeditation and StressHandeling values
		// are summed.
		BLManager.init.ClearData();

		// Per-session totals of BLManager values, added to the stored "meditation" and "handling"
		// keys at the end.
		float meditation=0;
		float handling=0;

		while (isStart)
		{
			timeLabel.text = getTime(timeCount);

			// When IsPlayVoice is 0 this branch also gives minute-average prompts; the other
			// branch plays only the intro and the music.
			if (PlayerPrefs.GetInt("IsPlayVoice") == 0)
			{
				if (!isCoda)
				{
					// isCoda makes the intro voice and the music start happen once; the 13 second
					// wait does not decrement timeCount.
					isCoda = true;
					Messenger.Broadcast("SetVoice", 13);
					yield return new WaitForSeconds(13);

					eegTip.SetActive(true);
					// A SongCount of 10 uses the native media player with repeat-all and song
					// shuffle; any other value broadcasts PlayMusic.
					if (PlayerPrefs.GetInt("SongCount") == 10)
					{
						MediaPlayerBinding.play();
						MediaPlayerBinding.setRepeatAndShuffle(MusicRepeatMode.MusicRepeatModeAll, MusicShuffleMode.MusicShuffleModeSongs);
					}
					else
					{
						Messenger.Broadcast("PlayMusic");
					}


					Messenger.Broadcast("SetVoice", UnityEngine.Random.Range(0, 2));
					
				}
				particle.SetActive(true);

				// Minute averages are collected only while more than 120 seconds remain. With
				// integer division, a sum of 3300 gives 55, which falls in the 50 to 60 band and
				// plays voice 5 or 6, since Random.Range with ints excludes the maximum.
				if (timeCount > 120)
				{
					medArray[medArrayCount] = ThinkGearManager.instance.GetMeditation();
					if (medArrayCount == 59)
					{
						for (int i = 0; i < 60; i++)
						{
							medSum += medArray[i];
						}
						if (medSum / 60 > 60)
						{
							goodMed++;
							if (goodMed >= 2)
							{
								goodMed = 0;
								Messenger.Broadcast("SetVoice", UnityEngine.Random.Range(7, 10));
							}
						}
						else if (medSum / 60 > 50)
						{
							goodMed++;
							if (goodMed >= 2)
							{
								goodMed = 0;
								Messenger.Broadcast("SetVoice", UnityEngine.Random.Range(5, 7));
							}
						}
						else
						{
							goodMed++;
							if (goodMed >= 2)
							{
								goodMed = 0;
								Messenger.Broadcast("SetVoice", UnityEngine.Random.Range(2, 5));
							}
						}
					}
				}

				// Fires at exactly 40 seconds left, and only for sessions of at least 119 seconds.
				if (timeCount == 40 && totalTime >= 119)
				{
					Messenger.Broadcast("SetVoice", UnityEngine.Random.Range(10, 12));
				}
				// Increments even when no sample was stored, so the 60-tick reset below keeps its
				// rhythm.
				medArrayCount++;
			}
			else
			{
				if (!isCoda)
				{
					isCoda = true;
					Messenger.Broadcast("SetVoice", 13);
					yield return new WaitForSeconds(13);
					if (PlayerPrefs.GetInt("SongCount") == 10)
					{
						MediaPlayerBinding.play();
						MediaPlayerBinding.setRepeatAndShuffle(MusicRepeatMode.MusicRepeatModeAll, MusicShuffleMode.MusicShuffleModeSongs);
					}
					else
					{
						Messenger.Broadcast("PlayMusic");
					}
				}
				particle.SetActive(true);
			}
			
			if (ThinkGearManager.instance.bAndroidHeadsetConnected)
			{
				// Above 59 counts as meditating. zenTimeCount counts consecutive meditating
				// seconds only while zenTime is still 0, and any second at 59 or below resets the
				// streak.
				if (ThinkGearManager.instance.GetMeditation() > 59)
				{

					if (ThinkGearManager.instance.GetMeditation() > 79 && timeCount > 0)
					{
						deepMedTime++;
					}

					if (wave.text != Localization.Get("wave1"))
					{
						wave.text = Localization.Get("wave1");
					}
					if (timeCount > 0)
					{
						if (zenTime == 0)
						{
							zenTimeCount++;
						}
						medtotalTime++;
					}
				}
				else
				{
					zenTimeCount = 0;
					if (wave.text != Localization.Get("wave2"))
					{
						wave.text = Localization.Get("wave2");
					}
				}
				// After 3 consecutive meditating seconds, zenTime records the elapsed seconds,
				// e.g. totalTime 600 and timeCount 590 give 10; zenTime is then non-zero and the
				// streak stops counting.
				if (zenTimeCount >= 3)
				{
					zenTimeCount = 0;
					zenTime = totalTime - timeCount;
				}
				// Maps meditation 0 to an amplitude of 1.1 and 100 to 0.1, so the wave flattens as
				// meditation rises.
				EEG.amp = 1.1f - ThinkGearManager.instance.GetMeditation() / 100.0f;
			}
			else
			{
				if (wave.text != Localization.Get("wave"))
				{
					wave.text = Localization.Get("wave");
				}
				// With no headset the wave is flat and the label falls back to the plain "wave"
				// text.
				EEG.amp = 0;
			}
			// One sample is added per tick whatever the mode or connection; the final score is the
			// average of this list.
			medList.Add(ThinkGearManager.instance.GetMeditation());
			yield return new WaitForSeconds(1);
			if (medArrayCount == 60)
			{
				medSum = 0;
				medArrayCount = 0;
			}

			// Emission follows meditation, with a floor of 1 so particles never stop while
			// meditation reads 0 or less.
			if (ThinkGearManager.instance.GetMeditation() > 0)
			{
				particle.GetComponent<ParticleEmitter>().maxEmission = ThinkGearManager.instance.GetMeditation();
			}
			else
			{
				particle.GetComponent<ParticleEmitter>().maxEmission = 1;
			}
			Messenger.Broadcast("Stereo", ThinkGearManager.instance.GetMeditation());


			// Decremented after sampling; a session starting at N runs N+1 ticks before timeCount
			// reaches -1.
			timeCount--;
			meditation += BLManager.init.DeepMeditation(ThinkGearManager.instance.GetMeditation());
			handling += BLManager.init.StressHandeling(ThinkGearManager.instance.GetAttention(), ThinkGearManager.instance.GetMeditation());

			if (timeCount < 0)
			{
				if (particle != null)
				{
					particle.GetComponent<ParticleEmitter>().maxEmission = 0;

				}

				OpenLights();
				Messenger.Broadcast("StopMusic");
				// About 20 seconds of closing voices play before the results are shown.
				Messenger.Broadcast("SetVoice", 13);//此时放结束退出语音，需要更换下音乐,与开始语音合起来
				yield return new WaitForSeconds(13);
				Messenger.Broadcast("SetVoice", 12);
				yield return new WaitForSeconds(7);//15秒以上
				MediaPlayerBinding.stop();	    //宝箱音乐停止播放

				if (ometerClone != null)
				{
					Destroy(ometerClone);
				}
				
				// Integer average of all samples, or -1 when the list is empty.
				score = CountMedAverageBase(medList);
				isStart = false;
				win.SetActive(true);
				texiao1.transform.parent.gameObject.SetActive(false);
                // Under 5 minutes the tier is always the first, with 0.1. From 5 to 9 minutes, a
                // score under 50 gives 0.1 and 50 to 100 gives 0.5. From 10 minutes up, the bands
                // are under 50, 50 to 69, and 70 or more, with 0.1, 0.5 and 0.9.
                if (trainingTime < 5)//时间1-5   系数0.1
                {
                    evaluate.spriteName = "cainiao";
                    evaluateLable.text = Localization.Get("evaluate1");
                    evaluateBase = 0.1f;
                 
                }
                else if (trainingTime < 10)//时间5-10   系数0.5
                {
                    if (score < 50)
                    {
                        evaluate.spriteName = "cainiao";
                        evaluateLable.text = Localization.Get("evaluate1");
                        evaluateBase = 0.1f;
                    }
                    else if (score <= 100)
                    {
                        evaluate.spriteName = "rumen";
                        evaluateLable.text = Localization.Get("evaluate2");
                        evaluateBase = 0.5f;
                    }
                }
				else//>10   系数0.9
				{
                    if (score < 50)
                    {
                        evaluate.spriteName = "cainiao";
                        evaluateLable.text = Localization.Get("evaluate1");
                        evaluateBase = 0.1f;
                    }
                    else if (score < 70)
                    {
                        evaluate.spriteName = "rumen";
                        evaluateLable.text = Localization.Get("evaluate2");
                        evaluateBase = 0.5f;
                    }
                    else
                    {
                        evaluate.spriteName = "dashi";
                        evaluateLable.text = Localization.Get("evaluate3");
                        evaluateBase = 0.9f;
                    }

				}
				// Moves win under the result panel and tweens it to pzPosition's pose as the panel
				// fades in.
				win.transform.parent = result.transform;
				win.transform.FindChild("pz").localScale = Vector3.one;

				training.SetActive(false);
				TweenAlpha.Begin(result, 0.7f, 1);
				TweenRotation.Begin(win, 0.7f, pzPosition.transform.localRotation);
				TweenPosition.Begin(win, 0.7f, pzPosition.transform.localPosition);

				//现在的宝箱公式为time双曲线*系数
				timeBase = 0.00375f * (trainingTime * trainingTime) + 0.625f;
				int s = trainingTime * 30 + (int)(score * evaluateBase * timeBase);
				// The reward written is s plus the second element returned by GetFM.
				int medSeed=xmlManager.GetFM()[1];
				Debug.Log("GameManager.cs        xmlManager.GetFM()[1] = " + xmlManager.GetFM()[1], gameObject);
				xmlManager.WriteIntoXML(s + medSeed, 0);
                // Saves the date as yyyy-MM-dd along with the total, meditating and deep seconds.
                xmlManager.WriteIntoXML(System.DateTime.Now.Date.ToString("yyyy-MM-dd"), totalTime, medtotalTime, deepMedTime);
                
				// save some imformation for attempt scene score
                PlayerPrefs.SetInt("train_oldzenTime", PlayerPrefs.GetInt("train_zenTime"));
                PlayerPrefs.SetInt("train_oldtotalTime", PlayerPrefs.GetInt("train_totalTime"));
                PlayerPrefs.SetInt("train_oldmedtotalTime", PlayerPrefs.GetInt("train_medtotalTime"));
                PlayerPrefs.SetInt("train_olddeepMedTime", PlayerPrefs.GetInt("train_deepMedTime"));
				PlayerPrefs.SetInt("train_oldother", PlayerPrefs.GetInt("train_other"));

                // Seconds not spent above 59, e.g. 600 total and 420 meditating give 180.
                PlayerPrefs.SetInt("train_other", totalTime - medtotalTime);
                PlayerPrefs.SetInt("train_totalTime", totalTime);
                PlayerPrefs.SetInt("train_medtotalTime", medtotalTime);
                PlayerPrefs.SetInt("train_deepMedTime", deepMedTime);
                PlayerPrefs.SetInt("train_zenTime", zenTime);

				// Counts the label up to s in steps of s/30 (at least 1), one step per frame, so the
				// count-up lasts about 30 frames, or s frames when s is under 30. It is clamped so the
				// last shown value is exactly s.
				for (int i = 0; i < s; )
				{
					i += Mathf.Max(s / 30, 1);
					if (i > s)
					{
						i = s;
					}
					scoreCount.text = "+"+i;
					yield return null;
				}
                
                // Shows the training help prefab while game_help_train is still 0.
                if (PlayerPrefs.GetInt("game_help_train") == 0)
                {
                    PlayerPrefs.SetString("game_help_which", "GameTrain");
                    Instantiate(Resources.Load("Prefabs/GameHelp"));
                }


                // Skips storing when the average is 0 or the -1 of an empty list. The five factor
                // values are all 0 here, so those keys are only created or left as they are, while
                // handling and meditation add the session totals.
                if (score > 0)
                {
					// ADDING NEW FIVE FACTORS OF BRAIN
					float focus = 0;
					float consistency = 0;
					float strength = 0;
					float calmness = 0;
					float control = 0;//make it equals score/100 if you just want to vist it,not change control value.[07/02/2015
                    // score ,meditation = average med; handling = average med , attention 
					Debug.Log("存储脑力光谱所加的值   handling = " +  handling+ "       meditation = "+ meditation);
                    if (PlayerPrefs.HasKey("focus"))
                    {
                        PlayerPrefs.SetString("focus", (focus + float.Parse(PlayerPrefs.GetString("focus"))).ToString());
                    }
                    else
                    {
                        PlayerPrefs.SetString("focus", focus.ToString());
                    }
                    if (PlayerPrefs.HasKey("consistency"))
                    {
                        PlayerPrefs.SetString("consistency", (consistency + float.Parse(PlayerPrefs.GetString("consistency"))).ToString());
                    }
                    else
                    {
                        PlayerPrefs.SetString("consistency", consistency.ToString());
                    }
                    if (PlayerPrefs.HasKey("strength"))
                    {
                        PlayerPrefs.SetString("strength", (strength + float.Parse(PlayerPrefs.GetString("strength"))).ToString());
                    }
                    else
                    {
                        PlayerPrefs.SetString("strength", strength.ToString());
                    }
					if (PlayerPrefs.HasKey("calmness"))
                    {
						PlayerPrefs.SetString("calmness", (calmness + float.Parse(PlayerPrefs.GetString("calmness"))).ToString());
                    }
                    else
                    {
						PlayerPrefs.SetString("calmness", calmness.ToString());
                    }
					if (PlayerPrefs.HasKey("control"))
                    {
						PlayerPrefs.SetString("control", (control + float.Parse(PlayerPrefs.GetString("control"))).ToString());
                    }
                    else
                    {
						PlayerPrefs.SetString("control", control.ToString());
                    }
                    //这里存储handling以供得分排行       [07/02/2015]
					if (PlayerPrefs.HasKey("handling"))
					{
						PlayerPrefs.SetString("handling", (handling + float.Parse(PlayerPrefs.GetString("handling"))).ToString());
					}
					else
					{
						PlayerPrefs.SetString("handling", handling.ToString());
					}
					if (PlayerPrefs.HasKey("meditation"))
					{
						PlayerPrefs.SetString("meditation", (meditation + float.Parse(PlayerPrefs.GetString("meditation"))).ToString());
					}
					else
					{
						PlayerPrefs.SetString("meditation", meditation.ToString());
					}

                    // The eegPu object is shown for every language except Japanese.
                    if (Localization.language != "Japanese")
                    {
                        eegPu.SetActive(true);
                    }
                }

			}
		}


		yield return new WaitForSeconds(0);

	}

	public void GetAuthorization()
	{
        // Only logs; no authorization request is made here.
        Debug.Log(" get HealthKit Authorization!");
	}

    public void CancelGetAuthorization()
    {
        GetAuthorizationTip.SetActive(false);
    }

    public void ToGradeTip()
    {
        // Hides the prompt, records isgradeTip as 1 and opens the app store page.
        gradeTip.SetActive(false);
        PlayerPrefs.SetInt("isgradeTip", 1);
        Application.OpenURL("https://itunes.apple.com/cn/app/chan-ding-hua-yuan-shou-kuan/idYOUR_APP_ID?mt=8");

    }

    public void CancelGradeTip()
    {
        gradeTip.SetActive(false);
    }

	#region webPost

    private void QQTip(string s)
    {
        // On "true", an upload starts for each stored record whose practice_isPush is "0". GetUrl
        // fetches the list again by index, so the order from GetDate1 must stay the same between
        // calls.
        if (s == "true")
        {
			List<garden_practice> practices = xmlManager.GetDate1();
			for (int i = 0; i < practices.Count; i++)
			{
				if(practices[i].practice_isPush=="0"){
					StartCoroutine(PushQQ(GameKey.url_qqhealthy,i,GetUrl(i)));
				}
			}
        }else
        {
            if (tip == null)
            {
                tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
            }
            // Any other reply shows the qqExpired tip, creating the tip object if none exists.
            tip.GetComponent<TipManager>().Init("qqExpired", "OK", false);
        }
    }

    private WWWForm GetUrl(int index)
    {
		List<garden_practice> practices = xmlManager.GetDate1();
		float total_time = practices[index].practice_total;
        float light_time = practices[index].practice_med;
		int deep_time = practices[index].practice_med_deep;
        float practiceTask = xmlManager.GetTask();

        // Light time as a percentage of the task, e.g. 30 against a task of 40 gives 75.
        int target_per = (int)((light_time / practiceTask) * 100.0f);

        int brain_break;

		// Seconds from 1970-01-01 to midnight of the practice date, since a tick is 100 ns.
		long time_qq = (practices[index].practice_date.Date.Ticks - DateTime.Parse("1970-01-01 00:00:00").Ticks) / (10000000L);


        //70 minute== 40 minute,
        //理论上是  3：1
        //实际情况：640 = 2400-1760
        //                       1440= 2400-960
        if (light_time < 640)
        {
            brain_break = (int)light_time * 3 + 0;//70 minute== 40 minute,理论上是  3：1
        }
        else 
        {
            brain_break = 1440 + (int)light_time - 640;
        }

        

        WWWForm postArray = new WWWForm();
        // The token and openid come from PlayerPrefs and must have been saved earlier.
        postArray.AddField("access_token", PlayerPrefs.GetString("access_token"));
        postArray.AddField("oauth_consumer_key", "YOUR_QQ_APP_ID");
        postArray.AddField("openid", PlayerPrefs.GetString("openid"));
        postArray.AddField("pf", "qzone");
        postArray.AddField("time", (int)time_qq);
        postArray.AddField("total_time", (int)total_time);
        postArray.AddField("target_time", (int)practiceTask);
        postArray.AddField("target_per", target_per);
        postArray.AddField("deep_time", deep_time);
        // The light_time field sent excludes deep time.
        postArray.AddField("light_time", (int)light_time - deep_time);
        postArray.AddField("brain_break", brain_break);
        return postArray;
    }

    IEnumerator PushQQ(string url ,int index,WWWForm form)
    {

        WWW web = new WWW(url, form);
        yield return web;
        // Only a reply with ret 0 marks the record as pushed through SetQQPush. Other codes leave
        // it unpushed so a later QQTip call tries again, and parse failures are only logged.
        if (web.error == null)
        {
            try
            {
                JSONObject json = JSONObject.Parse(web.text);
                int error = int.Parse(json["ret"].ToString());
                string msg = json["msg"].Str;
				if (error != 0 && tip == null)
				{
					yield break;
				}
                if (error == 0)//成功
                {
					xmlManager.SetQQPush(index);
                }
				
            }
            catch (Exception ex)
            {
                Debug.Log("error:" + ex.Message);
            }
            
        }
        else
        {
            Debug.Log("web has error");
        }
    }

	#endregion 

	#region quto

	void Elrorix()
	{

		// Opens a fixed external web page.
		Application.OpenURL("http://www.elrorix.com");


	}

	// ADDing JD/TaoBao URL on here for cycling
	void TianMao()
	{
		// Range(1, 100) yields 1 to 99, so each of the three pages gets 33 values.
		int ran = UnityEngine.Random.Range(1, 100);
		if (ran > 0 && ran < 34)
		{
			Application.OpenURL("http://detail.tmall.com/item.htm?spm=a220m.1000858.1000725.1.tWGN6e&id=39069603557&areaId=440300&cat_id=53392005&rn=5a2e843d7b120041c947a77c68b5e9a7&user_id=2101596049&is_b=1");
		}
		else if (ran > 33 && ran < 67)
		{
			Application.OpenURL("http://detail.tmall.com/item.htm?spm=a220m.1000858.1000725.6.tWGN6e&id=38765883863&areaId=440300&cat_id=53392005&rn=5a2e843d7b120041c947a77c68b5e9a7&user_id=1077321200&is_b=1");
		}
		else
		{
			Application.OpenURL("http://detail.tmall.com/item.htm?spm=a220m.1000858.1000725.12.tWGN6e&id=41189346656&areaId=440300&cat_id=53392005&rn=5a2e843d7b120041c947a77c68b5e9a7&user_id=2067768980&is_b=1");
		}
	}

	void JD()
	{
		// Values 1 to 99 give three pages 25 values each and the last page 24.
		int ran = UnityEngine.Random.Range(1, 100);

		if (ran > 0 && ran < 26)
		{

			Application.OpenURL("http://item.jd.com/1013253.html");
		}
		else if (ran > 25 && ran < 51)
		{

			Application.OpenURL("http://item.jd.com/1138790620.html");
		}
		else if (ran > 50 && ran < 76)
		{

			Application.OpenURL("http://item.jd.com/1153003426.html");
		}
		else
		{

			Application.OpenURL("http://item.jd.com/1034418913.html");
		}


	}
	#endregion

	#region 教程

	void ShowEEGHelp()
	{
		// A timeScale of 0 freezes the WaitForSeconds in Run, so the countdown pauses while help
		// is open. The frame-based TutorialPageBtChange keeps running.
		Time.timeScale = 0;

		Messenger.Broadcast("PauseVoice");

		EEGHelp.SetActive(true);
		training.SetActive(false);
		StartCoroutine(TutorialPageBtChange());
	}

	void CloseEEGHelp()
	{
		// Restores time and voice; the particle collector replays towards its pz position.
		Time.timeScale = 1;
		Messenger.Broadcast("PlayVoice");
		EEGHelp.SetActive(false);
		training.SetActive(true);
		if (particle != null)
		{
			particle.GetComponent<ParticleCollector>().Play(particle.GetComponent<ParticleCollector>().pz.position);
		}

	}
	#endregion



	void BGClick()
	{
		// Clicks are ignored until Run has activated the particles, which happens after the intro
		// voice.
		if (particle == null)
		{
			return;

		}
		if (!particle.activeSelf)
		{
			return;
		}
        Debug.Log("isButton == " + isButton);
		if (isButton != 0)
		{
            // While the training help has not been seen and GameSet is the pending help, a
            // tutorial tip is shown instead of the toggle.
            if (PlayerPrefs.GetInt("game_help_train") == 0 && PlayerPrefs.GetString("game_help_which") == "GameSet")
            {
                if (tip == null)
                {
                    tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
                }
                tip.GetComponent<TipManager>().Init("tipTutorial", "buttonOK", true);
                return;
            }
			
			// Slides the two buttons up to y -471.687 and shows eegTip; the other branch slides
			// them down to y -600 and hides it.
			TweenPosition.Begin(cutover, 0.5f, new Vector3(-106.7432f, -471.687f, -22.76329f));
			TweenPosition.Begin(over, 0.5f, new Vector3(100.0039f, -471.687f, -22.76329f));

			eegTip.SetActive(true);
			isButton = 0;
		}
		else
		{
			
			TweenPosition.Begin(cutover, 0.5f, new Vector3(-106.7432f, -600, -22.76329f));
			TweenPosition.Begin(over, 0.5f, new Vector3(100.0039f, -600, -22.76329f));

			eegTip.SetActive(false);
			isButton = 1;
			
		}

	}

	void Result()
	{

	}

	/// <summary>
	/// Formats seconds as MM:SS, e.g. 125 gives "02:05". Minutes wrap at 60, so 3725 also gives
	/// "02:05", and negative input gives "00:00".
	/// </summary>
	public string getTime(float time)
	{
		//得到的分钟数  小于10的不显示小数位 用Mathf.FloorToInt向下取整数
		//得到的秒数

		if (time < 0)
		{
			return "00:00";
		}

		string s = string.Empty;
		int i = Mathf.FloorToInt((time / 60) % 60);
		if (i / 10 >= 1)

			s += string.Empty + i;
		else
		{
			s += "0" + i;
		}
		i = Mathf.FloorToInt(time % 60);
		if (i / 10 >= 1)
			s += ":" + i;
		else
		{
			s += ":0" + i;
		}
		return s;
	}

	void ClickMedSeed()
	{
		// Scales tip1 up to 0.8; CloseTip scales the parent of the clicked object down to zero.
		TweenScale.Begin(tip1, 0.5f, new Vector3(0.8f, 0.8f, 0.8f));
	}

	void CloseTip(GameObject g)
	{
		TweenScale.Begin(g.transform.parent.gameObject, 0.5f, Vector3.zero);
	}

	void ClickFigure()
	{
		// Same toggle as BGClick, without its null check on particle.
		if (!particle.activeSelf)
		{
			return;
		}
		if (isButton != 0)
		{
            if (PlayerPrefs.GetInt("game_help_train") == 0 && PlayerPrefs.GetString("game_help_which") == "GameSet")
            {
                if (tip == null)
                {
                    tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
                }
                tip.GetComponent<TipManager>().Init("tipTutorial", "buttonOK", true);
                return;
            }
		
			TweenPosition.Begin(cutover, 0.5f, new Vector3(-106.7432f, -471.687f, -22.76329f));
			TweenPosition.Begin(over, 0.5f, new Vector3(100.0039f, -471.687f, -22.76329f));

			eegTip.SetActive(true);
			isButton = 0;
		}
		else
		{
	
			TweenPosition.Begin(cutover, 0.5f, new Vector3(-106.7432f, -600, -22.76329f));
			TweenPosition.Begin(over, 0.5f, new Vector3(100.0039f, -600, -22.76329f));

			eegTip.SetActive(false);
			isButton = 1;
			
		}

	}

	/// <summary>
	/// One slot per second of the current minute, filled by Run from index medArrayCount.
	/// </summary>
	public int[] medArray = new int[60];//60个表示60秒，用来计算每分钟平均值



	/// <summary>
	/// Get Score
	/// </summary>
	/// <param name="medList"></param>
	/// <returns></returns>
	public int CountMedAverageBase(List<int> medList)
	{
		// Truncating integer average, e.g. 50, 51, 52 and 60 sum to 213 and give 53. An empty list
		// returns -1, which Run's score > 0 check excludes.
		int sum = 0;
		for (int i = 0; i < medList.Count; i++)
		{
			sum += medList[i];
		}
		if (medList.Count > 0)
		{
			return sum / medList.Count;
		}
		else
		{
			return -1;
		}

	}

	/// <summary>
	/// Stays 0 until the first 3-second meditating streak, then holds the elapsed seconds at which
	/// the streak finished.
	/// </summary>
	public int zenTime;//0是没有出现入静，其他为入静时间
	public int zenTimeCount;//入静计数器


	private StringBuilder BSUrl;
	public List<int> medList;
	public GameObject eegPu;

	public GameObject turnLights;
	public GameObject turnTip;
	public GameObject particle;
	#region 基础部分


	public List<GameObject> tutorialPage;
	public List<GameObject> tutorialPageButton;
	public GameObject tutorialPageGrid;
	/// <summary>
	/// Every frame while EEGHelp is active, marks the button of the page UICenterOnChild has
	/// centered with "dangqiandian" and resets the previously marked one to "qiyudian", starting
	/// from button 0.
	/// </summary>
	IEnumerator TutorialPageBtChange()
	{
		int tutorialPageBtIndex = 0;
		tutorialPageButton[tutorialPageBtIndex].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "dangqiandian";
		while (EEGHelp.activeSelf)
		{
			GameObject centeredObject = tutorialPageGrid.GetComponent<UICenterOnChild>().centeredObject;
			int tutorialPageIndex = tutorialPage.IndexOf(centeredObject);
			if (tutorialPageIndex != tutorialPageBtIndex)
			{

				tutorialPageButton[tutorialPageBtIndex].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "qiyudian";
				tutorialPageButton[tutorialPageIndex].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "dangqiandian";
				tutorialPageBtIndex = tutorialPageIndex;
			}

			yield return null;
		}

	}
	#endregion

	#region 获取用户授权

	public GameObject GetAuthorizationTip;

	#endregion
}
