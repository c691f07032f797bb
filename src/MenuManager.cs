/*
 * Runs the garden menu screen. Awake picks day or night from the clock. Start makes sure the
 * current user has a save file, sets the lack and thirst markers, shows the welcome and help
 * panels, and builds the last plant in the data list with its background. The plant's pose follows
 * its thirst: 120 or more is dead, 60 or more is withered, and below that it shakes. Tapping the
 * plant shows a line of text or a revive tip, plus a delete button that hides after about three
 * seconds. Arrow handlers step through unlocked backgrounds and keep the index in
 * "BackGroundCount".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Draretec;
using Draretec.GameData;

using System;

public class MenuManager : MonoBehaviour {

    public XMLManager xmlManager;
    /// <summary>
    /// Set by SetPlantShow from plant_id. It names both the resource folder and the PGY object.
    /// </summary>
    public string breed;//模型名字
    public GameObject plant;//植物实例
    public GameObject backGround;
    public GameObject backGroundNight;//背景实例
    public Transform plants;//放的位置
    public PGY pgy;
    public UISprite plantsStatus;//状态
    public GameObject deadTip;//死亡提示
    /// <summary>
    /// Zero-based background index. Resource names add one, so 0 loads "bj/bj_01_1" by day.
    /// </summary>
    public int backGroundCount;//第几个背景
    public GameObject deleteButton;//删除按钮
    public GameObject tip;
    /// <summary>
    /// Seconds counted by HideBackGroundArrow. Each arrow press sets it back to 0, which restarts
    /// the three-second countdown.
    /// </summary>
    public int backGroundHide;//背景左右隐藏判断
    /// <summary>
    /// Seconds counted by HideDeleteButton before the delete button is hidden.
    /// </summary>
    public int deleteButtonHide;//删除按钮隐藏判断
    /// <summary>
    /// True while HideBackGroundArrow runs, so only one copy of it is started at a time.
    /// </summary>
    public bool isBackGroundHide;//当前背景左右按钮是否隐藏
    /// <summary>
    /// True while the delete button is up. PlantsClick ignores taps until HideDeleteButton clears
    /// it.
    /// </summary>
    public bool isDeleteButton;//当前删除按钮是否隐藏
    /// <summary>
    /// Plant records from XMLManager.GetDate. The shown plant is always the entry at fm[0] - 1.
    /// </summary>
    List<garden_plant> listDate;
    public bool isNight;//是否为夜晚
    public GameObject instals;//设置开始结束地点
    public GameObject language;//语言
    bool isInstal;//是否启动了设置
    bool isLanguage;
    public GameObject isLack;
    public GameObject isThirst;
    public GameObject welcome;
    public UILabel interactive;

    GameObject gameCenter;
    public GameObject prefab_gameCenter;
    void Awake()
    {
        if (Localization.language == "Chinese" || Localization.language == "TC")
        {
            shareButton.SetActive(false);
        }
        else
        {
            shareButton.SetActive(false);
        }
        // Start and every handler use this XMLManager, which is found on the object named
        // "ThinkGear".
        xmlManager = GameObject.Find("ThinkGear").GetComponent<XMLManager>();

        // Hours 7 to 18 count as day, so 18:59 is day and 19:00 and 6:59 are night. "NowTime"
        // stores 0 for day and 1 for night.
        int hour = DateTime.Now.Hour;
        if (hour >= 7 && hour < 19)
        {
            PlayerPrefs.SetInt("NowTime", 0);
            isNight = false;
        }
        else
        {
            PlayerPrefs.SetInt("NowTime", 1);
            isNight = true;
        }

    }
    void Start()
    {
        // An empty "user_cur" falls back to "player1". If no XML exists for that user, an empty
        // garden_set is written and the name is saved.
        string userCur = (PlayerPrefs.GetString("user_cur") == String.Empty ? "player1" : PlayerPrefs.GetString("user_cur"));
        Debug.Log("user_current = " + userCur, gameObject);
        if (!TYXml.XmlExist(userCur))
        {
            TYXml.ObjectToXml(userCur, new garden_set());
            PlayerPrefs.SetString("user_cur", userCur);
        }

        listDate = xmlManager.GetDate();
        // An fm[1] value below 10 turns on the isLack marker.
        if (xmlManager.GetFM()[1] < 10)
        {
            isLack.SetActive(true);
        }
        Debug.Log("xmlManager.GetFM()[0] ====" + xmlManager.GetFM()[0]);
        Debug.Log("listDate.count ====" + listDate.Count);
        // Only the first fm[0] entries are checked, so fm[0] must not exceed listDate.Count. Any
        // plant at 60 thirst or more shows isThirst.
        for (int i = 0; i < xmlManager.GetFM()[0]; i++)
        {
            if (listDate[i].plant_thirsty >= 60)
            {
                isThirst.SetActive(true);
            }
        }



        // GetInt returns 0 for an unset key, so the menu help prefab opens until "game_help_menu"
        // holds another value.
        if (PlayerPrefs.GetInt("game_help_menu") == 0)
        {
            PlayerPrefs.SetString("game_help_which", "GameMenu");
            Instantiate(Resources.Load("Prefabs/GameHelp"));
        }


        backGroundCount = PlayerPrefs.GetInt("BackGroundCount");

        // The nickname greeting appears once. "user_welcome" is set to 1 at the same moment, and
        // HideWelcome fades the panel out after 3 seconds. With no nickname, or on later visits,
        // the panel is hidden at once.
        if (PlayerPrefs.GetInt("user_welcome") == 0)
        {
            if (PlayerPrefs.GetString("unick") != String.Empty)
            {
                PlayerPrefs.SetInt("user_welcome", 1);
                welcome.transform.FindChild("1").GetComponent<UILabel>().text = PlayerPrefs.GetString("unick");
                Invoke("HideWelcome", 3f);
            }
            else
            {
                welcome.SetActive(false);
            }
        }
        else
        {
            welcome.SetActive(false);
        }


        UnHideBackGroundArrow();
        SetPlantShow();

    }
    void HideWelcome()
    {
        TweenAlpha.Begin(welcome, 0.5f, 0f);
    }
    //填充金币
    void tuhao()
    {

        xmlManager.WriteIntoXML(1000, 0);
        xmlManager.WriteIntoXML(1000, 2);
    }
    void tuhaojiaochen()
    {

    }
    ////专注训练
    void StartTrainingSet()
    {
        // This handler and the four below only broadcast an event of the same name through
        // Messenger, and the listeners decide what opens.
        Messenger.Broadcast("StartTrainingSet");
    }
    ////专注浇水
    void IrrigationShow()
    {
        Messenger.Broadcast("IrrigationShow");
    }
    void OnBlog()
    {
        Messenger.Broadcast("OnBlog");

    }
    //我的今天
    void ToDay()
    {
        Messenger.Broadcast("ToDay");
    }
    //商店
    void Shop()
    {
        Messenger.Broadcast("Shop");
    }
    #region 设置模块
    /// <summary>
    /// Toggles the settings panel with a 0.5 s tween between y = 65 and y = -330. isInstal records
    /// which end it is moving to.
    /// </summary>
    void Instal()
    {
        if (!isInstal)
        {
            isInstal = true;
            TweenPosition.Begin(instals, 0.5f, new Vector3(0, 65, 0));
        }
        else
        {
            isInstal = false;
            TweenPosition.Begin(instals, 0.5f, new Vector3(0, -330, 0));
        }
    }
    /// <summary>
    /// Flips between "TC" and "Chinese". The label is set to the other choice ("简" while TC is
    /// active), so it names where the next tap goes. isLanguage starts false, so the first tap
    /// always selects TC.
    /// </summary>
    void ShowLanguage(GameObject g)
    {
        if (!isLanguage)
        {
            isLanguage = true;
            Localization.language = "TC";
            g.transform.FindChild("Label").GetComponent<UILabel>().text = "简";

        }
        else
        {
            isLanguage = false;
            Localization.language = "Chinese";
            g.transform.FindChild("Label").GetComponent<UILabel>().text = "繁";
        }
    }
    void SC()
    {
        Localization.language = "Chinese";
    }
    void TC()
    {
        Localization.language = "TC";
    }
    void EN()
    {
        Localization.language = "English";
    }
    /// <summary>
    /// Resets the set, train and irrigation help flags and reopens help at the menu page.
    /// "game_help_menu" is left unchanged.
    /// </summary>
    void RestHelpModel()
    {
        PlayerPrefs.SetInt("game_help_set", 0);
        PlayerPrefs.SetInt("game_help_train", 0);
        PlayerPrefs.SetInt("game_help_irrigation", 0);
        PlayerPrefs.SetString("game_help_which", "GameMenu");
        Instantiate(Resources.Load("Prefabs/GameHelp"));
    }
    #endregion


    /// <summary>
    /// Builds only the plant at index fm[0] - 1, and nothing when fm[0] is 0. Ids 0 to 6 map to the
    /// names in PlayerHelp.plantsName order. Any other id keeps the previous breed.
    /// </summary>
    void SetPlantShow()
    {
        int[] fm = xmlManager.GetFM();
        if (fm[0] > 0)
        {



            switch (listDate[fm[0] - 1].plant_id)
            {
                case 0:
                    breed = "pgy";//品种
                    break;
                case 1:
                    breed = "yulu";
                    break;
                case 2:
                    breed = "hehua";
                    break;
                case 3:
                    breed = "jqy";
                    break;
                case 4:
                    breed = "zhuzi";
                    break;
                case 5:
                    breed = "yangtao";
                    break;
                case 6:
                    breed = "yxm";
                    break;
            }

            // The old plant and background are destroyed first, so a repeat call replaces the
            // scene instead of stacking it.
            Destroy(plant);
            Destroy(backGround);
            // The path is breed/breed+level/breed+level with the level shifted by one. For
            // example, "pgy" at plant_level 0 loads "pgy/pgy1/pgy1".
            plant = Instantiate(Resources.Load(breed + "/" + breed + (listDate[fm[0] - 1].plant_level + 1) + "/" + breed + (listDate[fm[0] - 1].plant_level + 1))) as GameObject;
            if (!isNight)
            {
                // Day backgrounds end in "_1" and night ones in "_2". At night a "bj/night"
                // overlay is parented to the background at local offset (0, 0.05, 0.1). For
                // example, index 2 at night loads "bj/bj_03_2".
                backGround = Instantiate(Resources.Load("bj/bj_0" + (backGroundCount + 1) + "_1")) as GameObject;
            }
            else
            {
                backGround = Instantiate(Resources.Load("bj/bj_0" + (backGroundCount + 1) + "_2")) as GameObject;
                backGroundNight = Instantiate(Resources.Load("bj/night")) as GameObject;
                backGroundNight.transform.parent = backGround.transform;
                backGroundNight.transform.localPosition = new Vector3(0f, 0.05f, 0.1f);
            }

            plant.transform.parent = plants;
            backGround.transform.parent = plants;
            // PlantsClick and DeadTipOK later drive this PGY component, taken from the new plant's
            // children.
            pgy = plant.GetComponentInChildren<PGY>();
            print(listDate[fm[0] - 1].plant_thirsty + "   " + listDate[fm[0] - 1].plant_name);
            if (listDate[fm[0] - 1].plant_thirsty >= 120)
            {
                pgy.Dead();
            }
            else if (listDate[fm[0] - 1].plant_thirsty >= 60)
            {
                pgy.Wither();
            }
            else
            {
                pgy.Shake();
            }

            pgy.name = breed;
        }
    }

    void PlantsClick()
    {

        if (!isDeleteButton)
        {
            listDate = xmlManager.GetDate();
            int[] fm = xmlManager.GetFM();
            deleteButton.SetActive(true);

            if (listDate[fm[0] - 1].plant_thirsty < 60)
            {
                pgy.Click();
                interactive.gameObject.SetActive(true);
                // Random.Range with ints excludes the upper bound, so (1, 4) yields 1, 2 or 3.
                interactive.text = Localization.Get("interactive" + UnityEngine.Random.Range(1, 4));
            }
            else if (listDate[fm[0] - 1].plant_thirsty < 120)
            {
                interactive.gameObject.SetActive(true);
                interactive.text = Localization.Get("interactive" + UnityEngine.Random.Range(4, 7));

            }
            else
            {
                plantsStatus.spriteName = "gepi";
                TweenAlpha.Begin(plantsStatus.gameObject, 2f, 1f);
                if (tip == null)
                {
                    tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
                    // Both tip buttons call back on this object: OK runs DeadTipOK and the other
                    // runs DeleteClick. The 30 passed here equals the amount DeadTipOK takes.
                    tip.GetComponent<TipManager>().Init("tipPlantsDie", 30, "buttonOK", "delete", gameObject, gameObject, "DeadTipOK", "DeleteClick", false);
                }
            }
            // Resetting the counter before starting HideDeleteButton gives the button its full
            // three seconds.
            deleteButtonHide = 0;
            isDeleteButton = true;
            StartCoroutine(HideDeleteButton());

        }
    }
    //没办法 需要判定 将DestroyImmediate换成Destroy
    void DeadTipOK()
    {
        listDate = xmlManager.GetDate();
        int[] fm = xmlManager.GetFM();
        Destroy(tip);

        if (fm[3] < 30)
        {
            tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
            tip.GetComponent<TipManager>().Init("tipBuyFail", "buttonOK", false);
        }
        else
        {
            pgy.Resurrection();
            xmlManager.WriteIntoXML(fm[3] - 30, 2);
            xmlManager.WriteIntoXML(fm[1], listDate[fm[0] - 1].plant_num, listDate[fm[0] - 1].plant_ep, 0, listDate[fm[0] - 1].plant_level, listDate[fm[0] - 1].plant_ep_need);
            // Rebuilds the scheduled notifications from the updated data.
            new NotifyManager().SendNotification();
        }

    }
    void DeadTipCancel()
    {
        Destroy(tip);
    }
    void DeleteOK()
    {
        Destroy(tip);
        int[] fm;
        if (xmlManager.GetFM() != null)
        {
            fm = xmlManager.GetFM();
        }
        else
        {
            return;
        }
        // Deletes the record of the last plant, then writes the reduced plant count through slot
        // 4. The menu is removed at once so that ButtonsInit builds the next screen.
        xmlManager.DeleteXML(xmlManager.GetDate()[fm[0] - 1].plant_num);
        xmlManager.WriteIntoXML(fm[0] - 1, 4);
        gameObject.GetComponent<Animator>().SetBool("isOver", true);
        // The lines after this do not use this object's members, so the notification rebuild and
        // the "ButtonsInit" broadcast still run.
        DestroyImmediate(gameObject);
        new NotifyManager().SendNotification();
        Messenger.Broadcast("ButtonsInit");


    }
    void DeleteClick()
    {
        // DestroyImmediate makes Unity's tip == null test true at once, so the delete confirmation
        // always opens. Its OK runs DeleteOK and its other button runs DeadTipCancel.
        DestroyImmediate(tip);
        if (tip == null)
        {
            tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
            tip.GetComponent<TipManager>().Init("tipDeletePlants", 0, "buttonOK", "buttonNO", gameObject, gameObject, "DeleteOK", "DeadTipCancel", true);

        }
    }

    /// <summary>
    /// Walks down from the current index to the first unlocked background, index 0 included. If
    /// none is found, it scans up from 1 and keeps the highest unlocked index, because the loop
    /// does not break. With unlocked [true, false, true, true], index 2 goes to 0 and index 0 wraps
    /// to 3. If nothing is unlocked, "tipBG" shows.
    /// </summary>
    void BackGroundLeft()
    {
        bool found = false;
        while (backGroundCount > 0)
        {
            backGroundCount--;
            if (xmlManager.GetUnLockBackGround()[backGroundCount])
            {
                found = true;
                break;
            }
        }
        if (backGroundCount == 0 && !found)
        {
            for (int i = 1; i < xmlManager.GetUnLockBackGround().Length; i++)
            {
                if (xmlManager.GetUnLockBackGround()[i])
                {
                    found = true;
                    backGroundCount = i;
                }
            }
        }
        if (found)
        {
            Destroy(backGround);
            if (!isNight)
            {
                backGround = Instantiate(Resources.Load("bj/bj_0" + (backGroundCount + 1) + "_1")) as GameObject;
            }
            else
            {
                backGround = Instantiate(Resources.Load("bj/bj_0" + (backGroundCount + 1) + "_2")) as GameObject;
                backGroundNight = Instantiate(Resources.Load("bj/night")) as GameObject;
                backGroundNight.transform.parent = backGround.transform;
                backGroundNight.transform.localPosition = new Vector3(0f, 0.05f, 0.1f);
            }
            backGround.transform.parent = plants;
            PlayerPrefs.SetInt("BackGroundCount", backGroundCount);
        }
        else if (tip == null)
        {
            tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
            tip.GetComponent<TipManager>().Init("tipBG", "buttonOK", false);
        }

        // Each press restarts the hide countdown and starts the coroutine only if it is not
        // already running.
        if (!isBackGroundHide)
        {
            isBackGroundHide = true;
            StartCoroutine(HideBackGroundArrow());
        }
        backGroundHide = 0;
        Messenger.Broadcast("PlayBackGrounAudio");
    }
    /// <summary>
    /// At the last index it wraps straight to 0 without checking index 0. Otherwise it walks up to
    /// the next unlocked index. With four entries [true, false, false, true], index 0 goes to 3 and
    /// index 3 goes to 0. If nothing above is unlocked, a nonzero start falls back to "bj_01",
    /// while a start of 0 shows "tipBG".
    /// </summary>
    void BackGroundRight()
    {

        bool found = false;
        int startCount = backGroundCount;
        if (backGroundCount == xmlManager.GetUnLockBackGround().Length - 1)
        {
            found = true;
            backGroundCount = 0;
        }
        if (!found)
        {
            while (backGroundCount < xmlManager.GetUnLockBackGround().Length - 1)
            {
                backGroundCount++;
                if (xmlManager.GetUnLockBackGround()[backGroundCount])
                {
                    found = true;
                    break;
                }
            }
        }
        if (found)
        {
            Destroy(backGround);
            if (!isNight)
            {
                backGround = Instantiate(Resources.Load("bj/bj_0" + (backGroundCount + 1) + "_1")) as GameObject;
            }
            else
            {
                backGround = Instantiate(Resources.Load("bj/bj_0" + (backGroundCount + 1) + "_2")) as GameObject;
                backGroundNight = Instantiate(Resources.Load("bj/night")) as GameObject;
                backGroundNight.transform.parent = backGround.transform;
                backGroundNight.transform.localPosition = new Vector3(0f, 0.05f, 0.1f);
            }
            backGround.transform.parent = plants;
            PlayerPrefs.SetInt("BackGroundCount", backGroundCount);
        }
        else if (startCount != 0)
        {
            Destroy(backGround);
            if (!isNight)
            {
                backGround = Instantiate(Resources.Load("bj/bj_01_1")) as GameObject;
            }
            else
            {
                backGround = Instantiate(Resources.Load("bj/bj_01_2")) as GameObject;
                backGroundNight = Instantiate(Resources.Load("bj/night")) as GameObject;
                backGroundNight.transform.parent = backGround.transform;
                backGroundNight.transform.localPosition = new Vector3(0f, 0.05f, 0.1f);
            }
            backGround.transform.parent = plants;
            PlayerPrefs.SetInt("BackGroundCount", 0);
            backGroundCount = 0;
        }
        else if (tip == null)
        {
            tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
            tip.GetComponent<TipManager>().Init("tipBG", "buttonOK", false);
        }

        if (!isBackGroundHide)//是否隐藏背景选择按钮
        {
            isBackGroundHide = true;
            StartCoroutine(HideBackGroundArrow());
        }
        backGroundHide = 0;
        Messenger.Broadcast("PlayBackGrounAudio");
    }
    /// <summary>
    /// The arrows only appear when GetBackGroundCount returns more than 1, and then they start
    /// their countdown.
    /// </summary>
    void UnHideBackGroundArrow()
    {
        if (xmlManager.GetBackGroundCount() > 1)
        {
            if (!backGroundLeft.activeSelf)
            {
                backGroundLeft.SetActive(true);
                backGroundRight.SetActive(true);
            }
            if (!isBackGroundHide)//是否隐藏背景选择按钮
            {
                isBackGroundHide = true;
                StartCoroutine(HideBackGroundArrow());
            }
            backGroundHide = 0;
        }
    }
    /// <summary>
    /// Counts to 3 with one-second waits. Because presses reset backGroundHide, the arrows hide
    /// about three seconds after the last press.
    /// </summary>
    IEnumerator HideBackGroundArrow()
    {
        while (backGroundHide < 3)
        {
            backGroundHide++;
            yield return new WaitForSeconds(1f);
        }

        backGroundLeft.SetActive(false);
        backGroundRight.SetActive(false);
        backGroundHide = 0;
        isBackGroundHide = false;
    }

    /// <summary>
    /// After the same three-count, it hides the text line and delete button and fades the status
    /// sprite out over 2 s. Clearing isDeleteButton lets the next tap through.
    /// </summary>
    IEnumerator HideDeleteButton()
    {
        while (deleteButtonHide < 3)
        {
            deleteButtonHide++;
            yield return new WaitForSeconds(1f);
        }
        interactive.gameObject.SetActive(false);
        TweenAlpha.Begin(plantsStatus.gameObject, 2f, 0f);

        deleteButton.SetActive(false);

        deleteButtonHide = 0;
        isDeleteButton = false;

    }

    public GameObject shareButton;
    public GameObject backGroundLeft;
    public GameObject backGroundRight;
    //页面跳转
    void Center()
    {
        if (Localization.language != "Japanese")
        {
            if (gameCenter == null)
            {
                gameCenter = Instantiate(prefab_gameCenter) as GameObject;
            }
            DestroyImmediate(gameObject);
        }
        else
            GameController.instance.ShowTip(Localization.Get("noOpen"), WebTipMessage.tipType.type2);
    }
    public void GameQuit()
    {
        Application.Quit();
        Debug.Log("quitButton is clicked");
    }
}
