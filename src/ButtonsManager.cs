/*
 * Runs the game's screen flow as one scene object: each screen is a prefab loaded from Resources,
 * and the handlers registered with Messenger in Start swap them in response to broadcast events.
 * Exiting screens usually get their Animator's isOver flag set and are destroyed a second later,
 * while training screens are removed at once with DestroyImmediate. Awake starts the plant-price
 * download, finds the XMLManager and ages saved plants by the days passed; Start then registers
 * handlers and calls Init, which picks the first screen from the saved plants. PlayerPrefs flags
 * carry daily rewards, first-time bonuses and shop mode between these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Draretec.GameData;
using UnityEngine;

public class ButtonsManager : MonoBehaviour
{
    private GameObject gc;
    /// <summary>
    /// Each screen field holds at most one live instance; handlers instantiate only when the field
    /// is null, so a screen is never duplicated while its clone exists.
    /// </summary>
    private GameObject menuClone;
    private GameObject trainingSetClone;
    private GameObject gameTrainingClone;
    private GameObject choosePlantsClone;
    private GameObject irrigationClone;
    private GameObject gameGradesClone;
    private GameObject gameBlogClone;
    public XMLManager xmlManager;
    public GameObject shareManager, ometer, ometerClone;
    /// <summary>
    /// Plant records read from XMLManager.GetDate, shared by SetYesterday and Init.
    /// </summary>
    private List<garden_plant> listDate;
    /// <summary>
    /// One shared tip popup reused by the share and first-flower bonuses; it is created only if the
    /// previous one is gone.
    /// </summary>
    private GameObject tip;
    public AudioClip[] backGroundAudios = new AudioClip[6];//背景音乐
    /// <summary>
    /// Count of Android Escape presses in the current three-second window.
    /// </summary>
    private int backDown=0;
    public GameObject gameCenter;
    void Awake()
    {
        // DownPrice yields on its web request before touching xmlManager, and it only writes
        // PlayerPrefs and PlayerHelp, so it can start before the lookup below.
        StartCoroutine("DownPrice");
        xmlManager = GameObject.Find("ThinkGear").GetComponent<XMLManager>();
        // Must run after xmlManager is found, since it reads the saved date and plant data through
        // it.
        SetYesterday();
    }

    void Update()
    {
        // Two Escape presses within three seconds quit. Each press schedules a reset three seconds
        // later, so presses at 0 s and 1 s give backDown 2 and quit, while presses at 0 s and 3.5
        // s find the count reset at 3 s and only reach 1.
        if (Application.platform == RuntimePlatform.Android)
        { 
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                backDown++;
                Invoke("SetBackDown", 3);
                if (backDown >= 2)
                {
                    Application.Quit();
                }
                
            }
           
            
        }
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Home))
        {
            Application.Quit();
        }
    }
    void SetBackDown()
    {
        backDown = 0;
    }

    #region 从web获取数据
    /// <summary>
    /// 获取花草价格
    /// </summary>
    IEnumerator DownPrice()
    {
        WWW www = new WWW("http://www.elrorix.com/unity/garden/flower_price.txt");
        yield return www;
        // On a network error the text is taken as empty, so only the local prices below are
        // copied into plantsPropertys.
        string priceStr = www.error != null ? String.Empty : www.text;
        string[] priceStrs = priceStr.Split(',');
        // The server text is a version followed by seven prices; it is stored only when it has at
        // least eight fields and its version differs from the saved one.
        if (priceStrs.Length >= 8 && PlayerPrefs.GetString("PriceVersion")!=priceStrs[0])
        {
            //获取最新数据
            int[] prices = new int[7];
            // All seven fields must parse before anything is saved, so a bad field leaves the old
            // version and prices untouched.
            bool parsed = true;
            for (int i = 0; i < 7; i++)
            {
                if (!int.TryParse(priceStrs[i + 1], out prices[i]))
                {
                    parsed = false;
                    break;
                }
            }
            if (parsed)
            {
                PlayerPrefs.SetString("PriceVersion", priceStrs[0]);
                for (int i = 0; i < 7; i++)
                {
                    PlayerPrefs.SetInt("Price" + i, prices[i]);
                }
            }
        }
        //本地数据
        for (int i = 0; i < 7; i++)
        {
            // A price key that was never stored keeps the built-in price.
            PlayerHelp.plantsPropertys[i, 0] = PlayerPrefs.GetInt("Price" + i, PlayerHelp.plantsPropertys[i, 0]);
        }
    }
    #endregion

    void Start()
    {
		//初始化
        Messenger.AddListener("ButtonsInit", Init);
        Messenger.AddListener("StartTrainingSet", StartTrainingSet);
        Messenger.AddListener("StartTraining", StartTraining);
        Messenger.AddListener("ToDay", ToDay);
        Messenger.AddListener("GradesBack", GradesBack);
        Messenger.AddListener("OnBlogBack", OnBlogBack);
        Messenger.AddListener("BackTrainSeting", BackTrainSeting);
        Messenger.AddListener("Again", Again);
        Messenger.AddListener("OverTraining", OverTraining);
        Messenger.AddListener("IrrigationToChoose", IrrigationToChoose);
        Messenger.AddListener("IrrigationShow", IrrigationShow);
        Messenger.AddListener("ChooseBack", ChooseBack);
        Messenger.AddListener("TrainingBackIrrigation", TrainingBackIrrigation);
        Messenger.AddListener("IrrigationBack", IrrigationBack);
        Messenger.AddListener("ChooseToMenu", ChooseToMenu);
        Messenger.AddListener("Shop", Shop);
        Messenger.AddListener("PlayBackGrounAudio", PlayBackGrounAudio);
        Messenger.AddListener("IrrigationToTrainingSet", IrrigationToTrainingSet);

        //分享成功
        Messenger.AddListener("ShareSuccess", ShareSuccess);
        // Only for Chinese or TC: on the first launch the GameFront prefab is shown and
        // yesterday's date is written as the stored date, then the Fisrt flag stops this from
        // repeating.
        if (Localization.language == "Chinese"||Localization.language=="TC")
        {
            if (PlayerPrefs.GetInt("Fisrt") == 0)//第一次进来
            {
                Instantiate(Resources.Load("Prefabs/GameFront"));
                xmlManager.WriteIntoXML(DateTime.Now.Date.AddDays(-1).ToString("yyyy-MM-dd"));
                PlayerPrefs.SetInt("Fisrt", 1);
            }
        }
        
        
        // Picks the opening screen after all handlers are registered.
        Init();
    }

    void ShareSuccess()
    {
        // Both values are read before either is written, so each bonus is added to the counts as
        // they stood when the share succeeded.
        int fmCount = xmlManager.GetFM()[1];
        int zmCount = xmlManager.GetFM()[3];
        // fisrtShare is cleared each new day in SetYesterday, so the larger bonus (50 to
        // GetFM()[1] written with selector 0, 5 to GetFM()[3] written with selector 2) is given
        // once per day and later shares add 20 to GetFM()[1] only.
        if (PlayerPrefs.GetInt("fisrtShare") == 0)
        {
            PlayerPrefs.SetInt("fisrtShare", 1);
            xmlManager.WriteIntoXML(50 + fmCount, 0);
            xmlManager.WriteIntoXML(5 + zmCount, 2);
            if (tip == null)
            {
                tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
            }
            tip.GetComponent<TipManager>().Init("firstShare","OK",true);
        }
        else
        {
            if (tip == null)
            {
                tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
            }
            tip.GetComponent<TipManager>().Init("shareSuccess","OK",true);

            xmlManager.WriteIntoXML(20 + fmCount, 0);
        }
    }

    #region 更新花草
    ///<summary>
    ///设置时间
    /// 每隔一天，浇水+120/XX，Lv4加钻石
    ///</summary>
    void SetYesterday()
    {
        // Nothing happens until a date has been stored; ts counts whole calendar days, so any time
        // on the next day gives ts.Days 1.
        if (xmlManager.GetYesterday() != String.Empty)
        {
            listDate = xmlManager.GetDate();
            TimeSpan ts = DateTime.Now.Date - DateTime.Parse(xmlManager.GetYesterday()).Date;
            //过了一天
            if (ts.Days >= 1)
            {
                // On a new day the daily reward, first-training and first-share flags are cleared.
                PlayerPrefs.SetInt("IsGetReward",0);//每天领取奖励
                PlayerPrefs.SetInt("fisrtTraining", 0);
                PlayerPrefs.SetInt("fisrtShare", 0);
                // WhichOne counts consecutive days: a one-day gap adds 1, a longer gap restarts it
                // at 1.
                if (ts.Days == 1)
                {
                    PlayerPrefs.SetInt("WhichOne", PlayerPrefs.GetInt("WhichOne") + 1);
                }
                else
                {
                    PlayerPrefs.SetInt("WhichOne", 1);
                }
                int fmCount = xmlManager.GetFM()[1];//水滴
               
                //花草
                for (int i = 0; i < xmlManager.GetFM()[0]; i++)
                {
                    int plantNum = listDate[i].plant_num;
                    int plantEp=listDate[i].plant_ep;
                    // Thirst rises by 120 divided by the plant's second property per day, using
                    // integer division, then is capped at 120. Example: property 3 gives 40 a day,
                    // so thirst 50 after two days becomes 130 and is capped to 120.
                    int plantThirsty = listDate[i].plant_thirsty + (120 / PlayerHelp.plantsPropertys[listDate[i].plant_id,1]) * ts.Days;
                    if (plantThirsty>120)
                    {
                        plantThirsty = 120;
                    }
                    int plantLv = listDate[i].plant_level;
                    int plantEpNeed = listDate[i].plant_ep_need;
                    string plantName = listDate[i].plant_name;
                    int plantZs = 0;
                    // Only level-4 plants earn rubies; the value written for any other plant is 0.
                    // With ruby_cur 10, a third property of 3 and two days, thirst below 60 gives
                    // 10 + 3*2 = 16, otherwise 10 + 2 = 12.
                    if (plantLv == 4)//培养到成熟,增加钻石
                    {
                        if (plantThirsty <60)
                        {
                            plantZs = listDate[i].plant_ruby_cur + PlayerHelp.plantsPropertys[listDate[i].plant_id, 2] * ts.Days;
                        }
                        else
                        {
                            plantZs = listDate[i].plant_ruby_cur + ts.Days;
                        }
                    }
                    xmlManager.WriteIntoXML(fmCount, plantNum, plantEp, plantThirsty, plantLv, plantEpNeed);
                    xmlManager.WriteIntoXML(plantZs, plantNum,plantName);
                }
                // Storing today's date means the next launch counts days from today, so days are
                // not counted twice.
                xmlManager.WriteIntoXML(DateTime.Now.Date.ToString("yyyy-MM-dd"));
            }
        }
    }
    #endregion
    /// <summary>
    /// 加载游戏菜单（第n次玩），购买花草
    /// </summary>
    void Init()
    {
        
        // The reward and questionnaire prefabs are created again on each Init call while their
        // flags stay unset, since nothing here records that one is already open.
        if (PlayerPrefs.GetInt("IsGetReward")==0)//每天领奖
        {
            Instantiate(Resources.Load("Prefabs/Reward"));
        }
        if (xmlManager.GetTask()==0)
        {
            Instantiate(Resources.Load("Prefabs/Questionnaire"));
            
        }


        if (xmlManager.GetFM()[0] > 0)//如果有花草,进主界面
        {
            listDate = xmlManager.GetDate();
            Debug.Log("listDate[listDate.Count-1].plant_level ===" + listDate[listDate.Count - 1].plant_level);
            // The last plant record decides the screen: below level 4 the player keeps tending it
            // on the menu with music; at level 4 the choose-plants screen opens with the music
            // stopped.
            if (listDate[listDate.Count - 1].plant_level!=4)
            {
                //进入花草主菜单
                if (menuClone == null)
                {
                    menuClone = Instantiate(Resources.Load("Prefabs/GameMenu")) as GameObject;
                }
                PlayBackGrounAudio();
            }
            else
            {
                if (choosePlantsClone == null)
                {
                    choosePlantsClone = Instantiate(Resources.Load("Prefabs/ChoosePlants")) as GameObject;
                }
                StopBackGrounAudio();
            }
            
        }
        else//第一次玩,选花
        {
       
            //进入选花界面
            PlayerPrefs.SetInt("IsBuy", 0);
            if (choosePlantsClone == null)
            {
                choosePlantsClone = Instantiate(Resources.Load("Prefabs/ChoosePlants")) as GameObject;
            }
        }
       
    }
    private void CancelTip()
    {
        if (tip != null)
        {
            Destroy(tip);
        }
    }
    /// 背景音乐设置

    void PlayBackGrounAudio()
    {
        // NowTime 0 plays the clip at BackGroundCount directly; otherwise some counts map to other
        // clips: 1 and 2 to index 6, 4 to 7, 5 to 8, any other count to its own index.
        if (PlayerPrefs.GetInt("NowTime") == 0)
        {
            // Both branches end by setting the clip and calling Play; the first stops the source
            // before switching when a different clip is already playing.
            if (GetComponent<AudioSource>().isPlaying && GetComponent<AudioSource>().clip != backGroundAudios[PlayerPrefs.GetInt("BackGroundCount")])//如果在播放下一首音乐
            {
                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().clip = backGroundAudios[PlayerPrefs.GetInt("BackGroundCount")];
                GetComponent<AudioSource>().Play();
            }
            else
            {
                GetComponent<AudioSource>().clip = backGroundAudios[PlayerPrefs.GetInt("BackGroundCount")];
                GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            switch (PlayerPrefs.GetInt("BackGroundCount"))
            {
                case 1 :
                    if (GetComponent<AudioSource>().isPlaying && GetComponent<AudioSource>().clip != backGroundAudios[6])//如果在播放下一首音乐夜幕降临
                    {
                        GetComponent<AudioSource>().Stop();
                        GetComponent<AudioSource>().clip = backGroundAudios[6];
                        GetComponent<AudioSource>().Play();
                    }
                    else
                    {
                        GetComponent<AudioSource>().clip = backGroundAudios[6];
                        GetComponent<AudioSource>().Play();
                    }
                    break;
                case 2 :
                    if (GetComponent<AudioSource>().isPlaying && GetComponent<AudioSource>().clip != backGroundAudios[7])//如果在播放下一首音乐
                    {
                        GetComponent<AudioSource>().Stop();
                        GetComponent<AudioSource>().clip = backGroundAudios[6];
                        GetComponent<AudioSource>().Play();
                    }
                    else
                    {
                        GetComponent<AudioSource>().clip = backGroundAudios[6];
                        GetComponent<AudioSource>().Play();
                    }
                    break;
                case 4 :
                    if (GetComponent<AudioSource>().isPlaying && GetComponent<AudioSource>().clip != backGroundAudios[7])//如果在播放下一首音乐
                    {
                        GetComponent<AudioSource>().Stop();
                        GetComponent<AudioSource>().clip = backGroundAudios[7];
                        GetComponent<AudioSource>().Play();
                    }
                    else
                    {
                        GetComponent<AudioSource>().clip = backGroundAudios[7];
                        GetComponent<AudioSource>().Play();
                    }
                    break;
                case 5 :
                    if (GetComponent<AudioSource>().isPlaying && GetComponent<AudioSource>().clip != backGroundAudios[8])//如果在播放下一首音乐
                    {
                        GetComponent<AudioSource>().Stop();
                        GetComponent<AudioSource>().clip = backGroundAudios[8];
                        GetComponent<AudioSource>().Play();
                    }
                    else
                    {
                        GetComponent<AudioSource>().clip = backGroundAudios[8];
                        GetComponent<AudioSource>().Play();
                    }
                    break;
                default :
                    if (GetComponent<AudioSource>().isPlaying && GetComponent<AudioSource>().clip != backGroundAudios[PlayerPrefs.GetInt("BackGroundCount")])//如果在播放下一首音乐
                    {
                        GetComponent<AudioSource>().Stop();
                        GetComponent<AudioSource>().clip = backGroundAudios[PlayerPrefs.GetInt("BackGroundCount")];
                        GetComponent<AudioSource>().Play();
                    }
                    else
                    {
                        GetComponent<AudioSource>().clip = backGroundAudios[PlayerPrefs.GetInt("BackGroundCount")];
                        GetComponent<AudioSource>().Play();
                    }
                    break;
            }
        }
        
    }
    void StopBackGrounAudio()
    {
        GetComponent<AudioSource>().Stop();
    }
   
    #region 事件


    

    /// <summary>
    /// 开始生成训练组
    /// </summary>
    void StartTrainingSet()
    {
        // Expects the menu to be open, since menuClone is used here without a null check.
        menuClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);
        Destroy(menuClone, 1);
        StopBackGrounAudio();
        if (trainingSetClone == null)
        {
            trainingSetClone = Instantiate(Resources.Load("Prefabs/TrainingSet")) as GameObject;
        }
    }

    void IrrigationToTrainingSet()
    {
        // The irrigation screen is removed at once rather than after an exit animation.
        DestroyImmediate(irrigationClone);

        StopBackGrounAudio();
        if (trainingSetClone == null)
        {
            trainingSetClone = Instantiate(Resources.Load("Prefabs/TrainingSet")) as GameObject;
        }
    }
    /// <summary>
    /// 开始训练
    /// </summary>
    void StartTraining()
    {
        StopBackGrounAudio();
        Messenger.Broadcast("StopMusic");
        // When SongCount is 10 the media player is rewound and paused so training starts its track
        // from the beginning.
        if (PlayerPrefs.GetInt("SongCount") == 10)
        {
            MediaPlayerBinding.skipToBeginning();
            MediaPlayerBinding.pause();
        }
        if (trainingSetClone != null)
        {
            trainingSetClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);

            Destroy(trainingSetClone, 1);
        }
        if (menuClone != null)
        {
            menuClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);
            Destroy(menuClone, 1);
        }
        if (gameGradesClone != null)
        {
            gameGradesClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);
            Destroy(gameGradesClone, 1);
        }
        // The Loading prefab is created before SetLoading is broadcast, then GameTraining is
        // created two seconds later by StartTrainingLoading.
        Instantiate(Resources.Load("Prefabs/Loading") as GameObject);
       
        Invoke("StartTrainingLoading", 2);//当loading加载完就显示下部界面
        // Passes GameManager.timeCount divided by 60 with integer division, e.g. 600 gives 10 and
        // 90 gives 1.
        Messenger.Broadcast<int>("SetLoading", GameManager.timeCount / 60);

    }
    void StartTrainingLoading()
    {
        if (gameTrainingClone == null)
        {
            gameTrainingClone = Instantiate(Resources.Load("Prefabs/GameTraining")) as GameObject;
        }
        

    }
    /// <summary>
    /// 去看今日成绩
    /// </summary>
    void ToDay()
    {
        // With no training record a tip is shown and the current screen stays; otherwise the
        // grades screen and the share manager are shown and the menu exits.
        if (xmlManager.GetDate1() == null)
        {
            GameController.instance.ShowTip(Localization.Get("notTrained"), WebTipMessage.tipType.type2);
            return;
        }
        else
        {
            StopBackGrounAudio();
            if (gameGradesClone == null)
            {
                gameGradesClone = Instantiate(Resources.Load("Prefabs/GameGrades")) as GameObject;
            }

            if (!shareManager.activeInHierarchy)
            {
                shareManager.SetActive(true);
            }
            if (menuClone != null)
            {
                menuClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);
                Destroy(menuClone, 1);
            }
            
        }
       
    }
    
    /// <summary>
    /// 返回第一个训练模式
    /// </summary>
    void GradesBack()
    {
        // Returns to the menu, starting its music, while the grades screen plays its exit
        // animation.
        if (menuClone == null)
        {
            menuClone = Instantiate(Resources.Load("Prefabs/GameMenu")) as GameObject;
        }
        PlayBackGrounAudio();
        if (gameGradesClone != null)
        {
            gameGradesClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);
            Destroy(gameGradesClone, 1);
        }
        
    }
    void OnBlogBack()
    {
        // The blog screen is destroyed at once, without an exit animation.
        if (gameBlogClone!= null)
        {
            Destroy(gameBlogClone);
        }
        if (menuClone == null)
        {
            menuClone = Instantiate(Resources.Load("Prefabs/GameMenu")) as GameObject;
        }
        PlayBackGrounAudio();
    }
    /// <summary>
    /// 去训练组
    /// </summary>
    void BackTrainSeting()
    {
        // Leaving the training setup resumes background music and stops any broadcast music and
        // media playback before the menu is shown.
        PlayBackGrounAudio();
        Messenger.Broadcast("StopMusic");
        MediaPlayerBinding.stop();
        if (trainingSetClone != null)
        {
            trainingSetClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);
            Destroy(trainingSetClone, 1);
        }
        if (menuClone == null)
        {
            menuClone = Instantiate(Resources.Load("Prefabs/GameMenu")) as GameObject;
        }
       
    }
    /// <summary>
    /// 重来
    /// </summary>
    void Again()
    {
        if (gameTrainingClone!= null)
        {
            // The training screen is removed immediately so grades appear without the training
            // screen still on screen.
            DestroyImmediate(gameTrainingClone);
        }
        StopBackGrounAudio();
        if (gameGradesClone == null)
        {
            gameGradesClone = Instantiate(Resources.Load("Prefabs/GameGrades")) as GameObject;
        }
        if (!shareManager.activeInHierarchy)
        {
            shareManager.SetActive(true);
        }
    }

    /// <summary>
    /// 中断训练
    /// </summary>
    void OverTraining()
    {
        // Stops playback and clears GameManager.isStart before removing the training screen, then
        // returns to training setup.
        MediaPlayerBinding.stop();
        Messenger.Broadcast("StopMusic");
        GameManager.isStart = false;
        if (gameTrainingClone != null)
        {
            DestroyImmediate(gameTrainingClone);
        }
        if (trainingSetClone == null)
        {
            trainingSetClone = Instantiate(Resources.Load("Prefabs/TrainingSet")) as GameObject;
        }
        
    }
    void IrrigationToChoose()
    {
        if (irrigationClone != null)
        {
            // The irrigation screen is destroyed after one second, and this path does not set its
            // isOver flag.
            Destroy(irrigationClone, 1);
        }
        if (choosePlantsClone == null)
        {
            choosePlantsClone = Instantiate(Resources.Load("Prefabs/ChoosePlants")) as GameObject;
        }
    }
    /// <summary>
    /// 去浇水
    /// </summary>
    void IrrigationShow()
    {
        if (menuClone != null)
        {
            menuClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);
            // The menu lingers 1.1 seconds here, slightly longer than the one-second delay used
            // elsewhere.
            Destroy(menuClone,1.1f);
        }
        if (irrigationClone == null)
        {
            irrigationClone = Instantiate(Resources.Load("Prefabs/Irrigation")) as GameObject;
        }
        if (!shareManager.activeInHierarchy)
        {
            shareManager.SetActive(true);
        }
    }
    void IrrigationBack()
    {
        if (irrigationClone != null)
        {
            irrigationClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);
            Destroy(irrigationClone, 1);
        }
        
        // Init runs one second later, the same delay as the irrigation screen's destruction, and
        // then chooses the next screen from the saved plants.
        Invoke("Init", 1);
    }


    void ChooseBack()
    {
        // Without any plants nothing happens and the choose screen stays open.
        if (xmlManager.GetFM()[0] > 0)//如果有花草,进主界面
        {
            if (choosePlantsClone != null)
            {
                choosePlantsClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);
                Destroy(choosePlantsClone, 1);
            }
            if (irrigationClone == null)
            {
                irrigationClone = Instantiate(Resources.Load("Prefabs/Irrigation")) as GameObject;
            }
            PlayBackGrounAudio();
            
        }
    }

    /// <summary>
    /// 选花界面有花瓶的情况
    /// </summary>
    void ChooseToMenu()
    {
        // Clears shop mode, then gives a one-time first-flower bonus of 100 to GetFM()[1] and 30
        // to GetFM()[3], guarded by the firstflower flag, which is never cleared here.
        PlayerPrefs.SetInt("IsBuy", 0);
        if (choosePlantsClone != null)
        {
            choosePlantsClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);
            Destroy(choosePlantsClone, 1);
        }
        if (menuClone == null)
        {
            menuClone = Instantiate(Resources.Load("Prefabs/GameMenu")) as GameObject;
        }
        if (PlayerPrefs.GetInt("firstflower") == 0)
        {
            PlayerPrefs.SetInt("firstflower", 1);
            if (tip == null)
            {
                tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
            }
            tip.GetComponent<TipManager>().Init("firstflower","OK",true);
            int fmCount = xmlManager.GetFM()[1];
            int zmCount = xmlManager.GetFM()[3];
            xmlManager.WriteIntoXML(100 + fmCount, 0);
            xmlManager.WriteIntoXML(30 + zmCount, 2);
        }
        PlayBackGrounAudio();
        
    }
    /// <summary>
    /// 去商店
    /// </summary>
    void Shop()
    {
        // Shop mode 1 is set before the choose screen is created, so that screen opens in buying
        // mode.
        PlayerPrefs.SetInt("IsBuy", 1);
        if (menuClone != null)
        {
            menuClone.gameObject.GetComponent<Animator>().SetBool("isOver", true);
            Destroy(menuClone, 1);
        }
        StopBackGrounAudio();
        if (choosePlantsClone == null)
        {
            choosePlantsClone = Instantiate(Resources.Load("Prefabs/ChoosePlants")) as GameObject;
        }
        
    }


    void TrainingBackIrrigation()
    {
        if (gameTrainingClone != null)
        {

            // The training screen is removed immediately before irrigation opens and background
            // music resumes.
            DestroyImmediate(gameTrainingClone);
        }
        if (irrigationClone == null)
        {
            irrigationClone = Instantiate(Resources.Load("Prefabs/Irrigation")) as GameObject;

        }
        PlayBackGrounAudio();
    }

    #endregion
}
