/*
 * Drives the flower-garden watering screen. It reads the saved flowers through XMLManager and
 * shows one flower at a time with its growth slider, thirst pose and crystal button, and the
 * player can page between flowers, water, pick crystals and revive a flower. The shown position
 * cur maps onto the data list in reverse, as GetFM()[0] - 1 - cur, so with 3 flowers cur 0 reads
 * entry 2 and cur 2 reads entry 0. Watering copies the current flower's values into fields in
 * IrrigationFlower, the Irrigationing coroutine changes those fields tick by tick, and
 * IrrigationOver writes them back. Tips share the single tip field, and most places create a new
 * tip only when that field is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IrrigationManager : MonoBehaviour
{
    public XMLManager xmlManager;
    public string breed;
    public GameObject plant;
    public GameObject backGround;
    public GameObject plants;
    public PGY pgy;
    public GameObject p1;
    public UIGrid uig;
    /// <summary>
    /// Growth points needed for the next level; IrrigationFlower overwrites it from the saved
    /// plant_ep_need before watering.
    /// </summary>
    public int demandEP = 1;
    /// <summary>
    /// Number of flowers, taken from the first element of GetFM() in Init; cur is the shown
    /// flower's position, from 0 to count - 1.
    /// </summary>
    private int count;
    private int cur;
    public GameObject irrigationP1;
    public GameObject irrigationP2;
    public GameObject levelUp;
    /// <summary>
    /// True while a watering session runs; the Irrigationing loop continues only while it stays
    /// set, and it keeps IrrigationFlower from starting a second session.
    /// </summary>
    public bool initIrrigation;
    public int medSeed;      // 肥料数
    public int EP;          // ep
    public int level;       // 花朵等级
    public int status;      // 花朵状态
    public int mindCrystallization;
    public int id;
    public int plantid;     // 花朵种类id
    public string name;     // 花朵名字
    public bool isWither;
    public UISprite plantsStatus;
    public bool isMedSeed;
    public UIScrollBar sb;
    public UILabel mindCrystallizationCount;
    public UILabel medSeedCount;
    public UILabel flowerCountLabel;
    public UILabel flowerNameLabel;
    /// <summary>
    /// Shared handle for the open tip prefab; null means no tip is shown.
    /// </summary>
    private GameObject tip;
    public GameObject backGroundLeft;
    public GameObject backGroundRight;
    public bool isBackGroundHide;
    public bool isDeleteButton;
    /// <summary>
    /// Seconds counted by HideBackGroundArrow; resetting it to 0 restarts the three-second
    /// countdown.
    /// </summary>
    public int backGroundHide;
    public GameObject tip1;
    public GameObject tip2;
    public GameObject tip3;
    List<Draretec.GameData.garden_plant> listDate;
    public BoxCollider backGroundButton;
    public BoxCollider backButton;
    public GameObject backGroundNight;
    public bool isNight;
    public GameObject irrigationButton;
    public GameObject sharePanel;  //分享界面
    /// <summary>
    /// Button rotation captured in Awake and restored by IrrigationOver; irrigationQ2 is the pose
    /// the button turns to while watering.
    /// </summary>
    public Quaternion irrigationQ;
    public Quaternion irrigationQ2;
    public UILabel interactive;
    GameObject fruit;
    /// <summary>
    /// Blocks repeated flower taps until Reset runs three seconds later.
    /// </summary>
    bool isClick;

    void Awake()
    {
        // GetInt returns 0 when the key was never saved, so the help prefab appears until
        // something sets this flag.
        if (PlayerPrefs.GetInt("game_help_irrigation") == 0)
        {
            PlayerPrefs.SetString("game_help_which", "GameIrrigation");
            Instantiate(Resources.Load("Prefabs/GameHelp"));
        }

        // Requires a scene object named ThinkGear with an XMLManager; all flower data below is
        // read through it.
        xmlManager = GameObject.Find("ThinkGear").GetComponent<XMLManager>();
        listDate = xmlManager.GetDate();
        Messenger.AddListener("SetFlowerName", SetFlowerName);

        #region 时间判断
        string NowHour = System.DateTime.Now.Hour.ToString();  //获取当前小时
        int nowHour = Convert.ToInt32(NowHour);

        // Hours 7 to 18 count as day, e.g. 18:59 is day and 19:00 is night; Init reads isNight to
        // pick the background, so this must run before Init.
        if (nowHour >= 7 && nowHour < 19)      //日间 
        {
            PlayerPrefs.SetInt("NowTime", 0);  //日间
            isNight = false;

        }
        else                      //夜间                
        {
            PlayerPrefs.SetInt("NowTime", 1);
            isNight = true;
        }
        #endregion
        Init();

        //解决关闭无提醒press再点击按钮无反应的问题
        irrigationQ = irrigationButton.transform.rotation; //在开始时就获得rotation

        // Started by name so that IrrigationFlower can stop it with StopCoroutine("BottleTip");
        // Unity stops a coroutine by string only if it was started by string.
        StartCoroutine("BottleTip");
    }
    void OnDestroy()
    {
        Messenger.RemoveListener("SetFlowerName", SetFlowerName);
    }

    /// <summary>
    /// Waits about three seconds, then shows the tip3 hint unless watering has already stopped this
    /// coroutine.
    /// </summary>
    IEnumerator BottleTip() //提醒小瓶子
    {
        int BottleTime = 0;

        while (BottleTime < 3)
        {
            BottleTime++;
            yield return new WaitForSeconds(1f);
        }
        tip3.SetActive(true);
    }

    #region 显示用户所拥有的花和装饰
    /// <summary>
    /// Rebuilds the screen: earlier instances are destroyed immediately so no duplicate plants or
    /// backgrounds remain, then the flower at position 0 is shown.
    /// </summary>
    void Init()
    {
        int[] MA = xmlManager.GetFM();
        DestroyImmediate(plants);
        DestroyImmediate(plant);
        DestroyImmediate(backGround);

        count = MA[0];
        this.gameObject.GetComponent<TutorialManager2>().maxTrainPageCount = count;//一共有多少花
        this.gameObject.GetComponent<TutorialManager2>().Init();
        flowerCountLabel.text = "1" + "/" + count;
        // Index MA[0] - 1 is the same entry SetFlowerName reads when cur is 0.
        flowerNameLabel.text = listDate[MA[0] - 1].plant_name;
        mindCrystallizationCount.text = MA[3].ToString();
        medSeedCount.text = MA[1].ToString();

        // The resource name uses the saved background number plus one, e.g. 0 gives bj/bj_01_1 by
        // day and bj/bj_01_2 at night.
        if (!isNight)      //设置背景图
        {
            backGround = Instantiate(Resources.Load("bj/bj_0" + (PlayerPrefs.GetInt("BackGroundCount") + 1) + "_1")) as GameObject;
        }
        else
        {
            backGround = Instantiate(Resources.Load("bj/bj_0" + (PlayerPrefs.GetInt("BackGroundCount") + 1) + "_2")) as GameObject;
            // The night overlay is parented under the background, so it goes when the background
            // is destroyed.
            backGroundNight = Instantiate(Resources.Load("bj/night")) as GameObject;
            backGroundNight.transform.parent = backGround.transform;
            backGroundNight.transform.localPosition = new Vector3(0, 0.05f, 0.1f);
        }
        backGround.transform.parent = gameObject.transform; 

        // A fresh copy of p1 becomes the flower container under the grid; the crystal button
        // inside it is cached in fruit for SetPlantShow.
        plants = Instantiate(p1) as GameObject;
        plants.transform.parent = uig.transform;
        fruit = plants.transform.GetComponentInChildren<UIButtonMessage>().gameObject;
        SetPlantShow(0);
        // Calling PlantsClick here shows the opening line and the paging arrows.
        PlantsClick();
    }
    #endregion

    #region  花名
    /// <summary>
    /// Listener for the SetFlowerName message, which Move broadcasts after changing cur; e.g. cur 1
    /// of 3 shows 2/3.
    /// </summary>
    void SetFlowerName()
    {
        flowerCountLabel.text = (cur + 1) + "/" + count;
        flowerNameLabel.text = xmlManager.GetDate()[xmlManager.GetFM()[0] - 1 - cur].plant_name;
    }
    #endregion

    #region 花朵状态
    /// <summary>
    /// Loads the model for position i and sets the slider, crystal button and pose from its saved
    /// values; callers destroy the previous plant first.
    /// </summary>
    void SetPlantShow(int i)
    {
        SetBreed(i);
        listDate = xmlManager.GetDate();
        int[] MA = xmlManager.GetFM();
        // 显示花朵
        plant = Instantiate(Resources.Load(breed + "/" + breed + (listDate[MA[0] - 1 - i].plant_level + 1) + "/" + breed + (listDate[MA[0] - 1 - i].plant_level + 1))) as GameObject;
        plant.transform.parent = plants.transform;
        pgy = plant.transform.GetComponentInChildren<PGY>();
        //花朵状态额ep
        if (listDate[MA[0] - 1 - i].plant_level == 4)
        {
            // Level 4 hides the growth slider by setting its panel alpha to 0.
            plants.transform.FindChild("Slider").GetComponent<UIPanel>().alpha = 0;
        }
        else
        {
            plants.transform.FindChild("Slider").GetComponent<UIPanel>().alpha = 1;
            // Progress is plant_ep over plant_ep_need, e.g. 150 of 300 gives 0.5 and the label
            // 50.00%.
            plants.transform.GetComponentInChildren<UISlider>().value = (float)(listDate[MA[0] - 1 - i].plant_ep) / (float)(listDate[MA[0] - 1 - i].plant_ep_need);
            plants.transform.FindChild("Slider/ep").GetComponentInChildren<UILabel>().text = (plants.transform.GetComponentInChildren<UISlider>().value * 100).ToString("F2") + "%";
        }
        if (listDate[MA[0] - 1 - i].plant_level == 4)
        {
            // The crystal button is shown only for a level 4 flower holding crystals, with its
            // message target set to this object; in every other case it is hidden.
            if (listDate[MA[0] - 1 - i].plant_ruby_cur > 0)
            {
                if (!fruit.activeSelf)
                {
                    fruit.SetActive(true);
                }
                fruit.GetComponentInChildren<UIButtonMessage>().target = gameObject;

                plants.transform.FindChild("Button/jiejing").GetComponentInChildren<UILabel>().text = listDate[MA[0] - 1 - i].plant_ruby_cur.ToString();
            }
            else if (plants.transform.GetComponentInChildren<UIButtonMessage>() != null)
            {
                fruit.SetActive(false);
            }
        }
        else if (plants.transform.GetComponentInChildren<UIButtonMessage>() != null)
        {
            fruit.SetActive(false);
        }
        // Thirst of 120 or more shows the dead pose except at level 4, which falls through to
        // withered; 60 or more withers, anything lower shakes.
        if (listDate[MA[0] - 1 - i].plant_thirsty >= 120 && listDate[MA[0] - 1 - i].plant_level != 4)
        {
            pgy.Dead();
        }
        else if (listDate[MA[0] - 1 - i].plant_thirsty >= 60)
        {
            pgy.Wither();
        }
        else
        {
            pgy.Shake();
        }
        pgy.name = breed;
        uig.Reposition();
    }

    #endregion

    #region 浇花
    /// <summary>
    /// Starts watering the current flower by copying its saved values into the fields that
    /// Irrigationing changes and IrrigationOver saves.
    /// </summary>
    void IrrigationFlower()
    {
        Debug.Log("IrrigationFlower()");
        listDate = xmlManager.GetDate();
        int[] MA = xmlManager.GetFM();

        // Any tap on watering hides and stops the bottle hint, even while a session is already
        // running.
        tip3.SetActive(false);
        StopCoroutine("BottleTip");

        if (!initIrrigation)
        {
            initIrrigation = true;
            EP = listDate[MA[0] - 1 - cur].plant_ep;
            medSeed = MA[1];
            level = listDate[MA[0] - 1 - cur].plant_level;
            demandEP = listDate[MA[0] - 1 - cur].plant_ep_need;
            status = listDate[MA[0] - 1 - cur].plant_thirsty;
            name = listDate[MA[0] - 1 - cur].plant_name;
            mindCrystallization = listDate[MA[0] - 1 - cur].plant_ruby_cur;
            id = listDate[MA[0] - 1 - cur].plant_num;
            plantid = listDate[MA[0] - 1 - cur].plant_id;
            SetBreed(cur);
            // Thirst decides the start: under 60 waters normally, 60 to 119 waters a withered
            // flower, 120 or more stops at the revive tip unless the flower is level 4.
            if (status < 60)
            {
                isWither = false;
            }
            else if (status < 120)
            {
                isWither = true;
            }
            else if (level != 4)
            {
                if (tip == null)
                {
                    tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
                    tip.GetComponent<TipManager>().Init("tipPlantsDie", 30, "buttonOK", "buttonNO", this.gameObject, this.gameObject, "DeadTipOK", "DeadTipCancel", false);
                }
                // Clearing the flag lets the player try watering again after the revive tip.
                initIrrigation = false;
                return;
            }
            else
            {
                isWither = true;
            }
            // Turns the watering button to irrigationQ2 before the coroutine begins;
            // IrrigationOver turns it back.
            TweenRotation.Begin(irrigationButton, 0.5f, irrigationQ2);  //解决关闭无提醒press再点击按钮无反应的问题
            StartCoroutine(Irrigationing());
        }
    }
    #endregion

    #region 浇花结束
    /// <summary>
    /// Ends a session: if seeds were spent it re-enables the colliders Irrigationing disabled,
    /// saves the field values for the current flower and swaps the first watering effect for the
    /// second.
    /// </summary>
    void IrrigationOver()
    {
        interactive.gameObject.SetActive(false);
        initIrrigation = false;
        if (isMedSeed)
        {
            isMedSeed = false;
            backGroundButton.enabled = true;
            backButton.enabled = true;
            backGroundLeft.GetComponent<BoxCollider>().enabled = true;
            backGroundRight.GetComponent<BoxCollider>().enabled = true;
            // Saves medSeed, EP, status, level and demandEP against the plant_num of the flower at
            // cur.
            xmlManager.WriteIntoXML(medSeed, xmlManager.GetDate()[xmlManager.GetFM()[0] - 1 - cur].plant_num, EP, status, level, demandEP);
            Destroy(irrigationP1);
            new NotifyManager().SendNotification();
            if (irrigationP2 == null)
            {
                irrigationP2 = Instantiate(Resources.Load("Plants/guangan2")) as GameObject;
            }
        }
        TweenRotation.Begin(irrigationButton, 0.5f, irrigationQ); //解决关闭无提醒press再点击按钮无反应的问题
    }
    #endregion

    #region 得到植物种类
    /// <summary>
    /// Maps plant_id 0 to 6 onto resource folder names; any other id leaves breed as it was.
    /// </summary>
    void SetBreed(int i)
    {
        switch (xmlManager.GetDate()[xmlManager.GetFM()[0] - 1 - i].plant_id)
        {
            case 0: breed = "pgy"; break;
            case 1: breed = "yulu"; break;
            case 2: breed = "hehua"; break;
            case 3: breed = "jqy"; break;
            case 4: breed = "zhuzi"; break;
            case 5: breed = "yangtao"; break;
            case 6: breed = "yxm"; break;
        }
    }
    #endregion

    #region 摘花宝石
    /// <summary>
    /// Collects a flower's crystals: the number on g's label is added to the stored total, the
    /// flower's own count is saved as 0, and the button is hidden.
    /// </summary>
    void Pick(GameObject g)
    {
        listDate = xmlManager.GetDate();
        int[] MA = xmlManager.GetFM();
        // E.g. a total of 40 and a label of 5 stores 45.
        int Ruby = MA[3] + int.Parse(g.transform.GetComponentInChildren<UILabel>().text);
        xmlManager.WriteIntoXML(Ruby, 2); // 改变冥想晶数
        // Read again after the write so the label below shows the updated total.
        MA = xmlManager.GetFM();
        xmlManager.WriteIntoXML(0, listDate[MA[0] - 1 - cur].plant_num, listDate[MA[0] - 1 - cur].plant_name); // 改变花朵身上冥想晶数
        g.transform.GetComponentInChildren<UILabel>().text = "0";
        g.SetActive(false);
        mindCrystallizationCount.text = "" + MA[3];
    }
    #endregion

    #region 点花朵
    /// <summary>
    /// Handles a tap on the flower; isClick drops repeat taps until Reset runs three seconds later.
    /// </summary>
    void PlantsClick()
    {
        // Every tap, even a blocked one, shows the arrows and restarts their hide countdown.
        UnHideBackGroundArrow();
        if (!isClick)
        {
            listDate = xmlManager.GetDate();
            int[] MA = xmlManager.GetFM();
            isClick = true;
            if (listDate[MA[0] - 1 - cur].plant_thirsty < 60)
            {
                pgy.Click();
                interactive.gameObject.SetActive(true);
                // Random.Range with ints excludes the upper bound, so this picks interactive1 to
                // interactive3; the thirsty branches pick 4 to 6.
                interactive.text = Localization.Get("interactive" + UnityEngine.Random.Range(1, 4));
            }
            else if (listDate[MA[0] - 1 - cur].plant_thirsty < 120)
            {
                interactive.gameObject.SetActive(true);
                interactive.text = Localization.Get("interactive" + UnityEngine.Random.Range(4, 7));
            }
            else if (listDate[MA[0] - 1 - cur].plant_level != 4)
            {
                // A dead flower below level 4 fades in the gepi status sprite and offers the
                // revive tip instead of a line.
                plantsStatus.spriteName = "gepi";
                TweenAlpha.Begin(plantsStatus.gameObject, 2f, 1f);
                if (tip == null)
                {
                    tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
                    tip.GetComponent<TipManager>().Init("tipPlantsDie", 30, "buttonOK", "buttonNO", this.gameObject, this.gameObject, "DeadTipOK", "DeadTipCancel", false);
                }
            }
            else
            {
                interactive.gameObject.SetActive(true);
                interactive.text = Localization.Get("interactive" + UnityEngine.Random.Range(4, 7));
            }
            Invoke("Reset", 3f);
        }
    }

    /// <summary>
    /// Undoes PlantsClick: taps are allowed again, the line is hidden and the status sprite fades
    /// out.
    /// </summary>
    void Reset()
    {
        isClick = false;
        interactive.gameObject.SetActive(false);
        TweenAlpha.Begin(plantsStatus.gameObject, 2f, 0f);
    }
    #endregion

    #region 浇花过程
    /// <summary>
    /// Runs one watering session, one tick every 0.05 seconds while initIrrigation is true, each
    /// tick spending one seed; rm fixes one line, interactive7 to interactive9, for the whole
    /// session.
    /// </summary>
    IEnumerator Irrigationing()
    {
        int rm = UnityEngine.Random.Range(7, 10);
        yield return new WaitForSeconds(0.5f);
        while (initIrrigation)
        {
            #region 浇水
            if (medSeed > 0)
            {
                // While seeds are spent the paging and back colliders stay off, so cur cannot
                // change mid-session; IrrigationOver enables them again.
                backGroundButton.enabled = false;
                backButton.enabled = false;
                backGroundLeft.GetComponent<BoxCollider>().enabled = false;
                backGroundRight.GetComponent<BoxCollider>().enabled = false;
                isMedSeed = true;
                if (irrigationP1 == null)
                {
                    irrigationP1 = Instantiate(Resources.Load("Plants/guangan1")) as GameObject;
                }
                // A level 4 flower gains no growth; seeds only lower its thirst.
                if (level == 4)
                {
                    if (status > 0)
                    {
                        interactive.gameObject.SetActive(true);
                        interactive.text = Localization.Get("interactive" + rm);
                        medSeed--;
                        status -= 1;
                        // Dropping below 60 plays the wither-to-shake change once, pausing the
                        // loop 0.8 seconds.
                        if (isWither && status < 60)
                        {
                            isWither = false;
                            pgy.WitherForShake();
                            yield return new WaitForSeconds(0.8f);
                            pgy.Shake();
                        }
                    }
                    else
                    {
                        Destroy(irrigationP1);
                        if (tip == null)
                        {
                            tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
                            tip.GetComponent<TipManager>().Init("tipHealth", "buttonOK", true);
                        }
                    }
                }
                else
                {                                                   //肥料动画
                    interactive.gameObject.SetActive(true);
                    interactive.text = Localization.Get("interactive" + rm);
                    // Below level 4 each seed adds one growth point and lowers thirst by one while
                    // it is above 0; e.g. EP 299 of 300 becomes 300 and triggers the level-up.
                    EP++;
                    plants.transform.GetComponentInChildren<UISlider>().value = EP / (float)demandEP;

                    plants.transform.FindChild("Slider/ep").GetComponentInChildren<UILabel>().text = (plants.transform.GetComponentInChildren<UISlider>().value * 100).ToString("F2") + "%";
                    medSeed--;

                    if (status > 0)
                    {
                        status -= 1;
                        if (isWither && status < 60)
                        {
                            isWither = false;
                            pgy.WitherForShake();
                            yield return new WaitForSeconds(0.8f);
                            pgy.Shake();
                        }
                    }
                    // Equality is enough because EP rises by one per tick and is reset to 0 on
                    // level-up.
                    if (demandEP == EP)
                    {
                        levelUp = Instantiate(Resources.Load("Plants/shengji")) as GameObject;
                        level++;
                        EP = 0;
                        plants.transform.GetComponentInChildren<UISlider>().value = 0;
                        plants.transform.FindChild("Slider/ep").GetComponentInChildren<UILabel>().text = "0%";
                        // The new level sets the next requirement: 300, 600 and 800 points for
                        // levels 1 to 3; level 4 instead hides the slider, saves the crystal value
                        // from PlayerHelp.plantsPropertys for this flower and offers the choose
                        // tip.
                        switch (level)
                        {
                            case 1:
                                demandEP = 300;
                                break;
                            case 2:
                                demandEP = 600;
                                break;
                            case 3:
                                demandEP = 800;
                                break;
                            case 4: //获得冥想晶
                                if (tip == null)
                                {
                                    tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
                                    tip.GetComponent<TipManager>().Init("tipPlantsOK", 0, "buttonOK", "buttonNO", this.gameObject, this.gameObject, "IrrigationToChoose", "DeadTipCancel", true);
                                }
                                
                                plants.transform.FindChild("Slider").GetComponent<UIPanel>().alpha = 0;
                                xmlManager.WriteIntoXML(PlayerHelp.plantsPropertys[plantid, 2], id, name);  //获取是写入到xml里面去
                                break;
                        }
                        Destroy(plant);
                        // Loads the next model by level, e.g. breed yulu at level 2 loads
                        // yulu/yulu3/yulu3, keeping the withered pose if thirst is 60 or more.
                        plant = Instantiate(Resources.Load(breed + "/" + breed + (level + 1) + "/" + breed + (level + 1))) as GameObject;
                        plant.transform.parent = plants.transform;
                        pgy = plant.GetComponentInChildren<PGY>();
                        if (status >= 60)
                        {
                            pgy.Wither();
                        }
                        else
                        {
                            pgy.Shake();
                        }
                        pgy.name = breed;
                        // Each level-up ends the session and saves, so growing further needs
                        // another watering.
                        IrrigationOver();
                    }
                }
                medSeedCount.text = medSeed.ToString();
                yield return new WaitForSeconds(0.05f);
            }
            #endregion

            else
            {
                // Out of seeds: the loop stops, the tipPoor tip offers the way to training, and
                // the button moves up and down by 16 three times before IrrigationOver.
                initIrrigation = false;
                if (tip == null)
                {
                    tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
                    tip.GetComponent<TipManager>().Init("tipPoor", 0, "buttonOK", "buttonNO", this.gameObject, this.gameObject, "tipPoorOK", "DeadTipCancel", true);
                }
                TweenPosition.Begin(irrigationButton, 0.1f, new Vector3(irrigationButton.transform.localPosition.x, irrigationButton.transform.localPosition.y + 16, irrigationButton.transform.localPosition.z));
                yield return new WaitForSeconds(0.1f);
                TweenPosition.Begin(irrigationButton, 0.1f, new Vector3(irrigationButton.transform.localPosition.x, irrigationButton.transform.localPosition.y - 16, irrigationButton.transform.localPosition.z));
                yield return new WaitForSeconds(0.1f);
                TweenPosition.Begin(irrigationButton, 0.1f, new Vector3(irrigationButton.transform.localPosition.x, irrigationButton.transform.localPosition.y + 16, irrigationButton.transform.localPosition.z));
                yield return new WaitForSeconds(0.1f);
                TweenPosition.Begin(irrigationButton, 0.1f, new Vector3(irrigationButton.transform.localPosition.x, irrigationButton.transform.localPosition.y - 16, irrigationButton.transform.localPosition.z));
                yield return new WaitForSeconds(0.1f);
                TweenPosition.Begin(irrigationButton, 0.1f, new Vector3(irrigationButton.transform.localPosition.x, irrigationButton.transform.localPosition.y + 16, irrigationButton.transform.localPosition.z));
                yield return new WaitForSeconds(0.1f);
                TweenPosition.Begin(irrigationButton, 0.1f, new Vector3(irrigationButton.transform.localPosition.x, irrigationButton.transform.localPosition.y - 16, irrigationButton.transform.localPosition.z));
                yield return new WaitForSeconds(0.1f);
                IrrigationOver();
            }
        }
    }
    #endregion

    #region 花死了
    /// <summary>
    /// Revives a dead flower for 30 of the value in GetFM()[3]; with less than 30 only the
    /// tipBuyFail tip appears.
    /// </summary>
    void DeadTipOK()
    {
        listDate = xmlManager.GetDate();
        int[] MA = xmlManager.GetFM();
        Destroy(tip);
        if (MA[3] < 30)
        {
            tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
            tip.GetComponent<TipManager>().Init("tipBuyFail", "buttonOK", false);
        }
        else
        {
            pgy.Resurrection();
            // E.g. 45 becomes 15; the flower is then saved with thirst 0 and its other values
            // unchanged.
            xmlManager.WriteIntoXML(MA[3] - 30, 2);           //减少30
            mindCrystallizationCount.text = (MA[3] - 30).ToString();    //同步数量
            xmlManager.WriteIntoXML(MA[1], listDate[MA[0] - 1 - cur].plant_num, listDate[MA[0] - 1 - cur].plant_ep, 0, listDate[MA[0] - 1 - cur].plant_level, listDate[MA[0] - 1 - cur].plant_ep_need);
            new NotifyManager().SendNotification();
        }
    }

    /// <summary>
    /// Tip callback: closes the tip and broadcasts IrrigationToTrainingSet.
    /// </summary>
    void tipPoorOK()
    {
        if (tip != null)
        {
            Destroy(tip);
        }
        Messenger.Broadcast("IrrigationToTrainingSet");
    }

    void DeadTipCancel()
    {
        if (tip != null)
        {
            Destroy(tip);
        }
    }
    #endregion

    #region 返回
    void IrrigationBack()
    {
        Messenger.Broadcast("IrrigationBack");
    }
    #endregion

    #region 去选花
    /// <summary>
    /// Callback of the level 4 tip: closes it and broadcasts IrrigationToChoose.
    /// </summary>
    void IrrigationToChoose()

    {
        if (tip != null)
        {
            Destroy(tip);
        }
        Messenger.Broadcast("IrrigationToChoose");
    }
    #endregion

  
    #region 花院背景箭头
    /// <summary>
    /// Acts only with more than one flower: shows both arrows, starts a hide coroutine if none
    /// runs, and resets its counter so the three seconds count from this call.
    /// </summary>
    void UnHideBackGroundArrow()
    {
        if (xmlManager.GetFM()[0] > 1)
        {
            if (!backGroundLeft.activeSelf)
            {
                backGroundLeft.SetActive(true);
                backGroundRight.SetActive(true);
            }
            if (!isBackGroundHide)
            {
                isBackGroundHide = true;
                StartCoroutine(HideBackGroundArrow());
            }
            backGroundHide = 0;
        }
    }

    /// <summary>
    /// Counts whole seconds in backGroundHide; because UnHideBackGroundArrow resets it, the arrows
    /// hide three seconds after its last call.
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
    #endregion

    /// <summary>
    /// Opens the seed hint by scaling tip1 up; ClickMindCrystallization does the same for tip2.
    /// </summary>
    void ClickMedSeed()
    {
        TweenScale.Begin(tip1, 0.5f, Vector3.one);
    }

    void ClickMindCrystallization()
    {
        TweenScale.Begin(tip2, 0.5f, Vector3.one);
    }

    /// <summary>
    /// Closes a hint by scaling the clicked object's parent to zero.
    /// </summary>
    void CloseTip(GameObject g)
    {
        TweenScale.Begin(g.transform.parent.gameObject, 0.5f, Vector3.zero);
    }

    /// <summary>
    /// Pages between flowers with wrap-around by the clicked object's name: left from 0 goes to
    /// count - 1, e.g. 2 of 3, and any other name steps right, from 2 back to 0.
    /// </summary>
    public void Move(GameObject g)
    {
        if (g.name == "left")
        {
            cur--;
            if (cur < 0)
            {
                cur = count - 1;
            }
        }
        else
        {
            cur++;
            if (cur > count - 1)
            {
                cur = 0;
            }
        }
        // The old model goes first so only one plant remains under plants.
        DestroyImmediate(plant);
        SetPlantShow(cur);
        Messenger.Broadcast("SetFlowerName");
    }
}
