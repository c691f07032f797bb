/*
 * Drives a practice-results screen. Awake takes at most the seven newest practice records from the
 * XMLManager on the "ThinkGear" object, fills the date, weekday and pie-chart values, and starts
 * StartInit, which counts today's figures up one frame at a time. Start then scales the seven-day
 * bar chart, picks three promoted game icons from today's meditation ratio, and runs BrainTween;
 * when that ends it starts OnSlide, which turns vertical swipes into GradesUp toggles. OnClick
 * cycles three panels, and on the third it starts StartInit1 to animate current and previous
 * training totals. date1 is the state that Init fills and most other methods read, so Init has to
 * run first.
 */
using UnityEngine;
using Draretec.GameData;
using System.Collections;
using System.Collections.Generic;
using System;
public class GameGradesManager : MonoBehaviour
{
    public UISprite backGround;
    public XMLManager xmlManager;
    /// <summary>
    /// Practice records shown on the chart, oldest first. When there are seven or fewer, this is
    /// the list reference returned by GetDate1 itself.
    /// </summary>
    public List<garden_practice> date1;
    /// <summary>
    /// Its texture offset is scrolled sideways by LateUpdate, and its vertical offset comes from
    /// uvAnimationRate.y, which StartInit raises to show progress toward today's goal.
    /// </summary>
    public Material eegSlider;
    public UILabel eegLable;
    public Material medSlider;
    public UILabel medTotalTimeLableM;
    public UILabel totalLable;
    public UILabel oldtotalLable;
    public UILabel medLable;
    public UILabel oldmedLable;
    public UILabel zentimeLabel;
    public UILabel oldzentimeLabel;
    public UILabel taskLable;
    public Material deepSlider;
    public UILabel deepLable;
    public UILabel olddeepLable;
    public UILabel silderLabel;
    public UILabel dabiaoLabel;
    public UILabel todayLable;
    public UILabel weekLable;
    /// <summary>
    /// Seven bar slots. SetHistogram, HistogramClick and GradesUp look up the children "label",
    /// "crown", "time", "med", "deep" and "xian" by name.
    /// </summary>
    public GameObject[] days = new GameObject[7];
    /// <summary>
    /// SetHistogram sets these sprite names, and ClickGame reads the touched sprite's name back as
    /// its switch key.
    /// </summary>
    public UISprite[] games = new UISprite[3];
    public BoxCollider page;
    /// <summary>
    /// Indexed by the numeric DayOfWeek value, so index 0 is Sunday, in the same order as the
    /// English array below.
    /// </summary>
    private string[] weekdayNames = new string[] { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
    private string[] weekdayNamesEn = new string[] { "Sun", "Mon", "Tues", "Wed", "Thur", "Fri", "Sat" };
    public bool isWatch;
    public bool isStart;
    /// <summary>
    /// Set to 2 in Awake and read by ClickGame2 and ClickGame3 to choose which page to open.
    /// </summary>
    public int gameCount;
    /// <summary>
    /// Stays 0 unless the newest record is dated today. StartInit sets it before its first yield,
    /// so the value is already in place when Start calls SetHistogram.
    /// </summary>
    private float totalTimeToday;
    private float medTimeToday;
    /// <summary>
    /// x is the sideways scroll speed used by LateUpdate (1 after Init). y is the vertical fill,
    /// capped at 0.5, which stands for 100% of today's goal.
    /// </summary>
    private Vector2 uvAnimationRate;
    public GameObject p1;
    public GameObject p2;
    public GameObject p3;
    public GameObject p4;
    public GameObject p5;
    public GameObject p6;
    public GameObject pdian;
    public GameObject pPanel;
    public GameObject crown;
    public UILabel lbTitle;
    public UILabel lbDes;
    public WMG_Pie_Graph PG;
    Vector2 uvOffset = Vector2.zero;
    /// <summary>
    /// The single game-center instance shared by Center and Rank, so repeated taps don't create
    /// copies.
    /// </summary>
    GameObject gc;
    public UISprite status1;
    public UISprite status2;
    public UISprite status3;
    public UISprite status4;
    /// <summary>
    /// Set as soon as StartInit1 begins, so OnClick starts that animation only once.
    /// </summary>
    bool isp6;
    public UILabel xiaoxie;
    public GameObject buyTip;
    public GameObject BLtip1;
    public GameObject BLtip2;
    public GameObject tip;
    public UILabel exceedYim;
    /// <summary>
    /// 1-based number of the highlighted bar slot. It is put together with "day" to form the child
    /// path of the bar whose "xian" sprite is shown.
    /// </summary>
    public int dayCount;
    public UISprite brainSprite;
    public GameObject gameCenter;
    public GameObject rankingPrefab;
    GameObject ranking;
    public GameObject tipPanel;
    public GameObject tipPanel_JP;
    public int xmlPractice_list_count;
    /// <summary>
    /// Init has to run here, before Start, because Start's SetHistogram reads the date1 and today
    /// values that Init and the first synchronous part of StartInit set up.
    /// </summary>
    void Awake()
    {
        gameCount = 2;
        // GameObject.Find returns null when no "ThinkGear" object is active, and in that case this
        // line throws.
        xmlManager = GameObject.Find("ThinkGear").GetComponent<XMLManager>();
        Init();
     
        // Japanese gets its own tip panel. Every other language gets the default one.
        if (Localization.language == "Japanese")
        {
            tipPanel.SetActive(false);
            tipPanel_JP.SetActive(true);
        }
        else 
        {
            tipPanel.SetActive(true);
            tipPanel_JP.SetActive(false);
        }
    }

    /// <summary>
    /// Disables every slot's collider and crown first. SetHistogram then turns colliders back on
    /// only for slots that have a record, so empty slots can't be tapped.
    /// </summary>
    void Start()
    { 
        if (PlayerPrefs.GetInt("haveBL") == 1)
        {
            BLtip1.SetActive(false);
            BLtip2.SetActive(false);
        }
        for (int i = 0; i < days.Length; i++)
        {
            days[i].GetComponent<BoxCollider>().enabled = false;
            days[i].transform.FindChild("crown").gameObject.SetActive(false);
        }
        // Runs after the collider and crown reset, so the crowns it turns on for finished days
        // stay visible.
        SetHistogram();

        pdian.transform.parent = pPanel.transform;

        // BrainTween fills the brain sprite and, once it is full, starts OnSlide, so swipes are
        // ignored while the fill is animating.
        StartCoroutine(BrainTween());
        // Checked after four seconds instead of at once.
        Invoke("NewBadgeTip", 4f);
    }

    void NewBadgeTip()
    {
        // Shows the achievement panel and fades its alpha to zero over five seconds. The print
        // only logs the query string.
        if (GameKey.isGetNewBadge)
        {
            panelAchievement.SetActive(true);
            TweenAlpha.Begin(panelAchievement, 5f, 0f);
            print("?uid=" + PlayerPrefs.GetString("uid") + "&game_id=" + GameKey.game_id);
        }
    }

    /// <summary>
    /// Raises the fill by 0.01 each frame, about 100 frames in all. The step that passes 1 is
    /// clamped to exactly 1 and ends the loop without yielding.
    /// </summary>
    IEnumerator BrainTween()
    {
        float fill = 0;
        while (fill < 1)
        {
            fill += 0.01f;
            if (fill > 1)
            {
                brainSprite.fillAmount = 1f;
                break;
            }
            else
            {
                brainSprite.fillAmount = fill;
                yield return null;
            }
        }
        // Started by name, so StopCoroutine("OnSlide") can stop it.
        StartCoroutine("OnSlide");
    }

    void BuyBL()
    {
        Application.OpenURL("http://www.elrorix.com/aspx/main/m_goods.aspx");
    }

    /// <summary>
    /// Turns back on the Animator that GradesUp disables, then tells Messenger listeners about the
    /// "GradesBack" event.
    /// </summary>
    void GradesBack()
    {
        if (gameObject.GetComponent<Animator>() != null)
        {
            gameObject.GetComponent<Animator>().enabled = true;
        }
        Messenger.Broadcast("GradesBack");
    }

    /// <summary>
    /// 初始化页面
    /// </summary>
    void Init()
    {
        // x = 1 starts the sideways scroll in LateUpdate, and y = 0 starts the goal fill empty.
        uvAnimationRate = new Vector2(1.0f, 0);
        isStart = true;
        eegSlider.SetTextureOffset("_MainTex", uvAnimationRate);
        // Cleared before refilling so that the seven-record copy below does not append to earlier
        // entries.
        date1.Clear();

        // Keeps at most seven entries, the newest ones, one for each of the seven bar slots in
        // days. Every loop over date1 indexes days with the same index.
        List<garden_practice> practices = xmlManager.GetDate1();
        if (practices.Count > 7)
        {
            for (int i = 0; i < 7; i++)
            {
                // Copies the last seven records. For example, with 10 records, i = 0..6 reads
                // indices 3..9.
                date1.Add(practices[practices.Count - 7 + i]);
            }
        }
        else
        {
            date1 = practices;
        }
        // Builds the share URL from the date1 just chosen. The else branch below clears it again
        // when the newest record is not today.
        GetUrlToShare();
        todayLable.text = System.DateTime.Now.Date.ToString("yyyy-MM-dd");
        if (Localization.language == "Chinese")
        {
            // DayOfWeek.ToString("d") gives the numeric value "0".."6", which is parsed back into
            // an int to index the name array.
            weekLable.text = weekdayNames[System.Convert.ToInt32(System.DateTime.Now.DayOfWeek.ToString("d"))].ToString();
        }
        else
        {
            weekLable.text = weekdayNamesEn[System.Convert.ToInt32(System.DateTime.Now.DayOfWeek.ToString("d"))].ToString();
        }

        if (date1 != null)
        {
           
            // When the newest record is today, only p4 is hidden. Otherwise the share URL is
            // dropped, p1 is hidden and the page collider is disabled.
            if (System.DateTime.Now.Date ==  date1[date1.Count - 1].practice_date.Date)
            {
                p4.SetActive(false);
            }
            else
            {
                url = null;
                p1.SetActive(false);
                page.enabled = false;
            }
            // Pie slices: deep meditation, meditation minus deep, and other time, all read from
            // PlayerPrefs.
            PG.sliceValues[0] = PlayerPrefs.GetInt("train_deepMedTime");
            PG.sliceValues[1] = PlayerPrefs.GetInt("train_medtotalTime") - PlayerPrefs.GetInt("train_deepMedTime");
            PG.sliceValues[2] = PlayerPrefs.GetInt("train_other");
        }

        else
        {
            p1.SetActive(false);
            page.enabled = false;
        }
        StartCoroutine("StartInit");
    }

    void CancelTip() 
    {
        if(tip != null)
        {
            Destroy(tip);
        }    
    }

    /// <summary>
    /// Moves the offset by rate.x × deltaTime × 0.5, which is 0.5 texture units per second at rate
    /// 1, and wraps back to 0 after passing 1. A negative rate would wrap at -1 instead. The
    /// vertical part always follows uvAnimationRate.y.
    /// </summary>
    void LateUpdate()
    {
        uvOffset.x += uvAnimationRate.x * Time.deltaTime*0.5f;
        if (uvAnimationRate.x > 0)
        {
            if (uvOffset.x > 1)
                uvOffset = new Vector2(0, uvOffset.y);
        }
        else
        {
            if (uvOffset.x < -1)
                uvOffset = new Vector2(0, uvOffset.y);
        }
        uvOffset.y = uvAnimationRate.y; 
        eegSlider.SetTextureOffset("_MainTex", -uvOffset);
        
    }
    IEnumerator StartInit()
    {
        // Target for the count-up of dabiaoLabel at the end of this coroutine.
        int dabiao = xmlManager.GetDaBiao();
        int shownDabiao = 0;
        int shownTask = 0;
        // Integer minutes. For example, 1500 seconds shows as 25.
        int taskMinutes = PlayerPrefs.GetInt("user_TaskMedTime") / 60;
        float shownMedMinutes = 0;
        // Goal for today, compared with medTimeToday below. Both are read in the same units, and
        // the crown appears once the goal is reached.
        float taskTimeTaday = xmlManager.GetTask();
        if (date1 != null)
        {
            if (System.DateTime.Now.Date == date1[date1.Count - 1].practice_date.Date)
            {
                totalTimeToday = date1[date1.Count - 1].practice_total;
                medTimeToday = date1[date1.Count - 1].practice_med;
            }


            // Fraction of today's goal already met. The fill is drawn at half that fraction, so
            // reaching the goal gives y = 0.5 and the label reads y × 200 = 100%.
            float eeg = (medTimeToday / taskTimeTaday);
            // Adds 0.003 to y each frame. For example, med 600 and goal 1200 give eeg 0.5, so y
            // climbs to 0.25 in about 84 frames and then shows "50%". Past the goal, the fill
            // stops at 0.5.
            while (uvAnimationRate.y*2 < eeg && uvAnimationRate.y < 0.5f)
            {
                uvAnimationRate = new Vector2(1, uvAnimationRate.y += 0.003f);
                if (uvAnimationRate.y * 2 > eeg)
                {
                    uvAnimationRate = new Vector2(1, eeg / 2);
                }
                if (uvAnimationRate.y > 0.5f)
                {
                    uvAnimationRate = new Vector2(1, 0.5f);
                }
                eegSlider.SetTextureOffset("_MainTex", -uvAnimationRate);
                eegLable.text = (uvAnimationRate.y*200).ToString("F0")+"%";
                yield return null;
            }
            if (medTimeToday >= taskTimeTaday)
            {
                crown.SetActive(true);
            }
          
            // Counts up one minute per frame. The step that overshoots is replaced by the exact
            // value rounded to one decimal. For example, 150 seconds shows 1, then 2, and the
            // third step (3 > 2.5) writes "2.5" and stops. When the newest record is not today,
            // medTimeToday is 0, so the first step shows "0".
            while (shownMedMinutes < date1[date1.Count - 1].practice_med / 60f)
            {
                shownMedMinutes++;
                if (shownMedMinutes > (medTimeToday / 60f))
                {
                    shownMedMinutes = medTimeToday / 60f;
                    // Formatting with "#0.0" and parsing back rounds the value to one decimal
                    // place.
                    shownMedMinutes = float.Parse(shownMedMinutes.ToString("#0.0"));
                    medTotalTimeLableM.text = shownMedMinutes.ToString();
                    break;
                }
                else
                {
                    shownMedMinutes = float.Parse(shownMedMinutes.ToString("#0.0"));
                    medTotalTimeLableM.text = shownMedMinutes.ToString();
                    yield return null;
                }
            }
            // Three per whole minute up to 8 minutes, then one more per minute after that. For
            // example, 5 minutes gives 15 and 10 minutes gives 24 + 2 = 26.
            if (shownMedMinutes < 8)
            {
                xiaoxie.text = (((int)shownMedMinutes) * 3).ToString();
            }
            else
            {
                xiaoxie.text =(24 + (int)shownMedMinutes - 8).ToString();
            }
        }
        // These two loops count the goal minutes and then the dabiao count up by one per frame.
        // Each starts only after the previous count has finished.
        while (shownTask < taskMinutes)
        {
            shownTask++;
            if (shownTask > taskMinutes)
            {
                shownTask = taskMinutes;
                taskLable.text = shownTask.ToString();
                break;
            }
            else
            {
                taskLable.text = shownTask.ToString();
                yield return null;
            }
        }
        while (shownDabiao < dabiao)
        {
            shownDabiao++;
            if (shownDabiao > dabiao)
            {
                shownDabiao = dabiao;
                dabiaoLabel.text = shownDabiao.ToString();
                break;
            }
            else
            {
                dabiaoLabel.text = shownDabiao.ToString();
                yield return null;
            }
        }
    }

    /// <summary>
    /// Animates eight numbers in a fixed order: total, old total, meditation without deep, its old
    /// value, deep, old deep, then the two zen times. Each pair is followed by a status sprite for
    /// that measure. Every counter finishes before the next one begins.
    /// </summary>
    IEnumerator StartInit1()
    {
        isp6 = true;
        int medTotalTime = 0;
        int deep = 0;
        int TotalTime = 0;
        int zentime = 0;

        int oldmedTotalTime = 0;
        int olddeep = 0;
        int oldTotalTime = 0;
        int oldzentime = 0;

        // Meditation time with deep meditation taken out, matching the middle pie slice set in
        // Init.
        int medTotalTime1 = PlayerPrefs.GetInt("train_medtotalTime") -PlayerPrefs.GetInt("train_deepMedTime");
        int deep1 = PlayerPrefs.GetInt("train_deepMedTime");
        int TotalTime1 = PlayerPrefs.GetInt("train_totalTime");
        int zentime1 = PlayerPrefs.GetInt("train_zenTime");

        int oldmedTotalTime1 = PlayerPrefs.GetInt("train_oldmedtotalTime") - PlayerPrefs.GetInt("train_olddeepMedTime");
        int olddeep1 = PlayerPrefs.GetInt("train_olddeepMedTime");
        int oldTotalTime1 = PlayerPrefs.GetInt("train_oldtotalTime");
        int oldzentime1 = PlayerPrefs.GetInt("train_oldzenTime");   

        while (TotalTime < TotalTime1)
        {
            // Steps of 50 per frame. The step that overshoots is set to the exact stored value.
            // For example, 120 shows 50, 100, then 120.
            TotalTime += 50;
            if (TotalTime > TotalTime1)
            {
                TotalTime = TotalTime1;
                totalLable.text = TotalTime.ToString();
                break;
            }
            else
            {
                totalLable.text = TotalTime.ToString();
                yield return null;
            }
        }

        while (oldTotalTime < oldTotalTime1)
        {
            oldTotalTime += 50;
            if (oldTotalTime > oldTotalTime1)
            {
                oldTotalTime = oldTotalTime1;
                oldtotalLable.text = oldTotalTime.ToString();
                break;
            }
            else
            {
                oldtotalLable.text = oldTotalTime.ToString();
                yield return null;
            }
        }
        // The difference must be strictly positive to get "jiantshang". An equal value gets
        // "jiantxia".
        if (TotalTime1 - oldTotalTime1 > 0)
        {
            status1.spriteName = "jiantshang";
        }
        else
        {
            status1.spriteName = "jiantxia";
        }

        while (medTotalTime < medTotalTime1)
        {
            medTotalTime += 50;
            if (medTotalTime > medTotalTime1)
            {
                medTotalTime = medTotalTime1;
                medLable.text = medTotalTime.ToString();
                break;
            }
            else
            {
                medLable.text = medTotalTime.ToString();
                yield return null;
            }
        }

        while (oldmedTotalTime < oldmedTotalTime1)
        {
            oldmedTotalTime += 50;
            if (oldmedTotalTime > oldmedTotalTime1)
            {
                oldmedTotalTime = oldmedTotalTime1;
                oldmedLable.text = oldmedTotalTime.ToString();
                break;
            }
            else
            {
                oldmedLable.text = oldmedTotalTime.ToString();
                yield return null;
            }
        }
        if (medTotalTime1 - oldmedTotalTime1 > 0)
        {
            status2.spriteName = "jiantshang";
        }
        else
        {
            status2.spriteName = "jiantxia";
        }


        while (deep < deep1)
        {
            deep += 50;
            if (deep > deep1)
            {
                deep = deep1;
                deepLable.text = deep.ToString();
                break;
            }
            else
            {
                deepLable.text = deep.ToString();
                yield return null;
            }
        }

        while (olddeep < olddeep1)
        {
            olddeep += 50;
            if (olddeep > olddeep1)
            {
                olddeep = olddeep1;
                olddeepLable.text = olddeep.ToString();
                break;
            }
            else
            {
                olddeepLable.text = olddeep.ToString();
                yield return null;
            }
        }
        if (deep1 - olddeep1 > 0)
        {
            status3.spriteName = "jiantshang";
        }
        else
        {
            status3.spriteName = "jiantxia";
        }

        while (zentime < zentime1)
        {
            // Zen times count up by 1 per frame instead of 50.
            zentime++;
            if (zentime > zentime1)
            {
                zentime = zentime1;
                zentimeLabel.text = zentime.ToString();
                break;
            }
            else
            {
                zentimeLabel.text = zentime.ToString();
                yield return null;
            }
        }

        while (oldzentime < oldzentime1)
        {
            oldzentime++;
            if (oldzentime > oldzentime1)
            {
                oldzentime = oldzentime1;
                oldzentimeLabel.text = oldzentime.ToString();
                break;
            }
            else
            {
                oldzentimeLabel.text = oldzentime.ToString();
                yield return null;
            }
        }
        if (zentime1 - oldzentime1 >= 0)
        {
            if (zentime1 != 0 && oldzentime1 == 0)
            {
                status4.spriteName = "jiantshang";
            }
            else
            {
                status4.spriteName = "jiantxia";
            }
        }
        else
        {
            if (zentime1 == 0)
            {
                status4.spriteName = "jiantxia";
            }
            else
            {
                status4.spriteName = "jiantshang";
            }
        }
    }

    void SetHistogram()
    {
        // Today's meditation share plus 0.02 for each meditated minute. For example, total 1200 s
        // and med 600 s give 0.5 + 10 × 0.02 = 0.7. If both are 0 the result is NaN, every
        // comparison below is false, and the last icon set is used.
        float gameValue = (medTimeToday / totalTimeToday + ((medTimeToday / 60f) * 0.02f));
        if (isStart && date1 != null)
        {
            int max = 0;
            // Only slots that have a record become clickable. Slots past date1.Count keep the
            // colliders Start disabled.
            for (int i = 0; i < date1.Count; i++)
            {
                days[i].GetComponent<BoxCollider>().enabled = true;
            }
            // Finds the largest total, which scales all bars, and labels each slot with "MM-dd" by
            // cutting the "yyyy-" prefix.
            for (int i = 0; i < date1.Count; i++)
            {
                if (date1[i].practice_total > max)
                {
                    max = date1[i].practice_total;
                }
                days[i].transform.FindChild("label").GetComponent<UILabel>().text = date1[i].practice_date.ToString("yyyy-MM-dd").Substring(5);
            }
            // Only the newest slot is relabelled, and only when its date is today.
            if (System.DateTime.Now.Date == date1[date1.Count - 1].practice_date.Date)
            {
                if (Localization.language == "Chinese")
                {
                    days[date1.Count - 1].transform.FindChild("label").GetComponent<UILabel>().text = "今天";
                }
                else
                {
                    days[date1.Count - 1].transform.FindChild("label").GetComponent<UILabel>().text = "Today";
                }
            }
            float[] time = new float[date1.Count];
            float[] med = new float[date1.Count];
            float[] deep = new float[date1.Count];
            
            for (int i = 0; i < date1.Count; i++)
            {
                // Every bar uses the same max, so the longest total reaches a y-scale of 200 and
                // the med and deep bars stay comparable. For example, max 1800 and med 900 give
                // 100.
                time[i] = (float)date1[i].practice_total / (float)max * 200;
                med[i] = (float)date1[i].practice_med / (float)max * 200;
                deep[i] = (float)date1[i].practice_med_deep / (float)max * 200;
                
                // Shows this day's crown when its practice_finished value is at least 1.
                if (date1[i].practice_finished >= 1)
                {
                    days[i].transform.FindChild("crown").gameObject.SetActive(true);
                }

                // Width stays fixed at 2.4624. Only the height is tweened, over 0.5 s.
                TweenScale.Begin(days[i].transform.FindChild("time").gameObject, 0.5f, new Vector3(2.4624f, time[i], 1f));
                TweenScale.Begin(days[i].transform.FindChild("med").gameObject, 0.5f, new Vector3(2.4624f, med[i], 1f));
                TweenScale.Begin(days[i].transform.FindChild("deep").gameObject, 0.5f, new Vector3(2.4624f, deep[i], 1f));
            }
            // Stops a later call from rebuilding the bars.
            isStart = false;
        }
        else if (date1 == null)
        {
            for (int i = 0; i < days.Length; i++)
            {
                days[i].transform.FindChild("xian").gameObject.SetActive(false);
            }
        }
        // Chinese picks one of three icon sets by gameValue (above 0.6, above 0.3, else). English
        // always gets the last set. Both hide games[1]. Japanese hides games[0] and games[2],
        // leaving only games[1]. Any other language keeps the existing sprites.
        if (Localization.language != "Japanese")
        {
            Debug.Log("sssss ==== " + gameValue);
            if (Localization.language == "Chinese")
            {
                if (gameValue > 0.6f)
                {
                    games[0].spriteName = "zhukuxing";
                    games[1].spriteName = "yinianyiwu";
                    games[2].spriteName = "tafang";
                    games[1].gameObject.SetActive(false);
                }
                else if (gameValue > 0.3f)
                {
                    games[0].spriteName = "mayi";
                    games[1].spriteName = "mayi";
                    games[2].spriteName = "naoborizhi";
                    games[1].gameObject.SetActive(false);
                }
                else
                {
                    games[0].spriteName = "8分钟";
                    games[1].spriteName = "lingfeiqi";
                    games[2].spriteName = "BL";
                    games[1].gameObject.SetActive(false);
                }
            }
            else if (Localization.language == "English")
            {
                games[0].spriteName = "8分钟";
                games[1].spriteName = "lingfeiqi";
                games[2].spriteName = "BL";
                games[1].gameObject.SetActive(false);
            }
        }
        else
        {
            games[0].spriteName = "8分钟";
            games[1].spriteName = "BL";
            games[2].spriteName = "BL";
            games[0].gameObject.SetActive(false);
            games[2].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The sprite names set in SetHistogram double as switch keys. A name with no case, or a
    /// language with an empty branch, opens nothing.
    /// </summary>
    void ClickGame()
    {
        // NGUI's current touch gives the object that was tapped, so this handler only works when
        // called from a touch on one of the game sprites.
        string name = UICamera.currentTouch.current.GetComponent<UISprite>().spriteName;
        switch (name)
        {
            case "zhukuxing":
                {
                    if (Localization.language == "Chinese")
                    {
                        Application.OpenURL("http://a.app.qq.com/o/simple.jsp?pkgname=com.swatow.test001");
                    }
                    else if(Localization.language == "English")
                    {
                        
                    }
                    else if (Localization.language == "Japanese")
                    { 
                    
                    }
                }
                break;
            case "yinianyiwu":
                {
                    if (Localization.language == "Chinese")
                    {

                    }
                    else if(Localization.language == "English")
                    {
                        
                    }
                    else if (Localization.language == "Japanese")
                    { 
                    
                    }
                }
                break;
            case "tafang":
                {
                    if (Localization.language == "Chinese")
                    {
                        Application.OpenURL("http://a.app.qq.com/o/simple.jsp?pkgname=com.elrorix.mindtd");
                    }
                    else if(Localization.language == "English")
                    {
                        
                    }
                    else if (Localization.language == "Japanese")
                    { 
                    
                    }
                }
                break;
            case "zhashuiguo":
                {
                    if (Localization.language == "Chinese")
                    {

                    }
                    else if(Localization.language == "English")
                    {
                        
                    }
                    else if (Localization.language == "Japanese")
                    { 
                    
                    }

                }
                break;
            case "mayi":
                {
                    if (Localization.language == "Chinese")
                    {
                        Application.OpenURL("http://a.app.qq.com/o/simple.jsp?pkgname=com.elrorix.mindtyant");
                    }
                    else if(Localization.language == "English")
                    {
                        
                    }
                    else if (Localization.language == "Japanese")
                    { 
                    
                    }

                }
                break;
            case "naoborizhi":
                {
                    if (Localization.language == "Chinese")
                    {
                        Application.OpenURL("http://a.app.qq.com/o/simple.jsp?pkgname=com.elrorix.minddiary");
                    }
                    else if(Localization.language == "English")
                    {
                        
                    }
                    else if (Localization.language == "Japanese")
                    { 
                    
                    }

                }
                break;
            case "8分钟":
                {
                    if (Localization.language == "Chinese")
                    {
                        Application.OpenURL("http://a.app.qq.com/o/simple.jsp?pkgname=com.elrorix.meditation");
                    }
                    else if (Localization.language == "English")
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.elrorix.meditation");
                    }
                    else if (Localization.language == "Japanese")
                    {

                    }
                }
                break;
            case "lingfeiqi":
                {
                    if (Localization.language == "Chinese")
                    {
                        Application.OpenURL("http://a.app.qq.com/o/simple.jsp?pkgname=com.elrorix.MindEnvironment");
                    }
                    else if(Localization.language == "English")
                    {
                        
                    }
                    else if(Localization.language == "Japanese")
                    { 
                    
                    }

                }
                break;
            case "BL":
                {
                    if (Localization.language == "Chinese")
                    {
                        Application.OpenURL("http://a.app.qq.com/o/simple.jsp?pkgname=com.elrorix.brainlinks");
                    }
                    else if (Localization.language == "English")
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.elrorix.brainlinks");
                    }
                    else if (Localization.language == "Japanese")
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.elrorix.brainlinks");
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Hides the previous slot's "xian" highlight, reads the new slot number from the fourth
    /// character of the object's name ("day3" gives 3), shows its highlight, and fills the tooltip
    /// from date1[slot - 1]. This relies on single-digit names that match the slot order.
    /// </summary>
    public void HistogramClick(GameObject g)
    {
            (transform.FindChild("Camera/Anchor/Panel1/p5/day" + dayCount).FindChild("xian").GetComponent<UISprite>()).enabled = false;
            dayCount = int.Parse(g.name.Substring(3,1));
            (g.transform.FindChild("xian").GetComponent<UISprite>()).enabled = true;

            histogramTip.SetActive(true);

            // Total minutes by integer division. For example, 1250 s shows "20".
            histogramTipTime1.text = (date1[int.Parse(g.name.Substring(3, 1)) - 1].practice_total / 60).ToString();
            histogramTipTime2.text = (date1[int.Parse(g.name.Substring(3, 1)) - 1].practice_med / 60f).ToString("#0.0");
            // Meditation as a whole percent of total, truncated. For example, 500 of 1250 gives
            // "40%".
            histogramTipTime3.text = (int)(((float)date1[int.Parse(g.name.Substring(3, 1)) - 1].practice_med / (float)date1[int.Parse(g.name.Substring(3, 1)) - 1].practice_total) * 100) + "%";
            histogramTipTime4.text = (date1[int.Parse(g.name.Substring(3, 1)) - 1].practice_med_deep / 60f).ToString("#0.0");
    }

    public void HistogramOver(GameObject g)
    {
    }

    void BackBuyTip()
    {
        buyTip.SetActive(false);
    }

    void Elrorix()
    {
        Application.OpenURL("http://www.elrorix.com");
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so r is 1..99. The three ranges
    /// 1–33, 34–66 and 67–99 each get a third of the draws.
    /// </summary>
    void TianMao()
    {
        int r = UnityEngine.Random.Range(1, 100);
        if (r>0 && r < 34)
        {
            Application.OpenURL("http://detail.tmall.com/item.htm?spm=a220m.1000858.1000725.1.tWGN6e&id=39069603557&areaId=440300&cat_id=53392005&rn=5a2e843d7b120041c947a77c68b5e9a7&user_id=2101596049&is_b=1");
        }
        else if (r > 33 && r < 67)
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
        // r is 1..99. The first three ranges have 25 values each, and the last, 76–99, has 24.
        int r = UnityEngine.Random.Range(1, 100);
        if (r>0 && r < 26)
        {
            Application.OpenURL("http://item.jd.com/1013253.html");
        }
        else if (r > 25 && r < 51)
        {
            Application.OpenURL("http://item.jd.com/1138790620.html");
        }
        else if (r > 50 && r < 76)
        {
            Application.OpenURL("http://item.jd.com/1153003426.html");
        }
        else
        {
            Application.OpenURL("http://item.jd.com/1034418913.html");
        }
    }
    /// <summary>
    /// gameCount picks the page. Cases 0 and 1 open the same address, and case 2 also depends on
    /// the language.
    /// </summary>
    void ClickGame2()
    {
        switch (gameCount)
        {
            case 0:
                Application.OpenURL("http://www.elrorix.com/app/download?typeid=0");
                break;
            case 1:
                Application.OpenURL("http://www.elrorix.com/app/download?typeid=0");
                break;
            case 2:
                if (Localization.language == "Chinese")
                {
                    Application.OpenURL("http://www.elrorix.com/app/download?typeid=0");
                }
                else
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.elrorix.brainlinks");
                }
                break;
        }
    }

    void ClickGame3()
    {
        switch (gameCount)
        {
            case 0:
                Application.OpenURL("http://www.elrorix.com/app/download?typeid=0");
                break;
            case 1:
                Application.OpenURL("http://www.elrorix.com/app/download?typeid=0");
                break;
            case 2:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.elrorix.brainlinks");
                break;
        }
    }
    int clickCount;
    /// <summary>
    /// The counter goes 1, 2, 0, so the first click shows p2, the second p6, and the third goes
    /// back to p1 and p3.
    /// </summary>
    public void OnClick()
    {
        clickCount++;
        if (clickCount > 2)
        {
            clickCount = 0;
        }
        switch (clickCount)
        {
            case 0:
                p1.SetActive(true);
                p3.SetActive(true);
                p6.SetActive(false);
                break;
            case 1:
                p1.SetActive(false);
                p3.SetActive(false);
                p2.SetActive(true);
                if (PlayerPrefs.GetInt("train_deepMedTime") != 0)
                {
                    // Peaks at 100% when deep time is 1800 and drops by the squared distance from
                    // 1800 divided by 32400. For example, 1620 gives 99.0% and 900 gives 75.0%. A
                    // deep time of 0 leaves the label unchanged.
                    exceedYim.text = (100 - Math.Pow(PlayerPrefs.GetInt("train_deepMedTime") - 1800, 2) / 32400f).ToString("0.0") + "%";
                }
                break;
            case 2:
                p2.SetActive(false);
                p6.SetActive(true);
                // StartInit1 sets isp6 before its first yield, so later clicks don't start it
                // again.
                if (!isp6)
                {
                    StartCoroutine("StartInit1");
                }
                break;
        }
    }

    bool isInstal;
    public GameObject instals;
    /// <summary>
    /// Each call slides instals between y = -335 and y = -170 over 0.5 s.
    /// </summary>
    void Instal()
    {
        if (!isInstal)
        {
            isInstal = true;
            TweenPosition.Begin(instals, 0.5f, new Vector3(0, -335f, 0));
        }
        else
        {
            isInstal = false;
            TweenPosition.Begin(instals, 0.5f, new Vector3(0, -170, 0));
        }
    }
    int gradesUpCount;
    /// <summary>
    /// Polls the first touch every fixed step and never ends. An upward swipe of more than 80
    /// pixels raises the panel only while gradesUpCount is 0, and a downward one of more than 80
    /// lowers it only while it is 1, so each gesture can cause at most one toggle.
    /// </summary>
    IEnumerator OnSlide()
    {
        float touchBegin_y = 0f;
      
        while (true)
        {
            if (Input.touchCount > 0)
            {                
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // The start height is only reset when a new touch begins. A release is always
                    // measured against the last recorded start.
                    touchBegin_y = Input.GetTouch(0).position.y;
                }
                
            }
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    if ((Input.GetTouch(0).position.y - touchBegin_y) > 80)
                    {
                        if (gradesUpCount == 0)
                        {
                            GradesUp();
                        }
                    }

                    if ((Input.GetTouch(0).position.y - touchBegin_y) < -80)
                    {
                        if (gradesUpCount == 1)
                        {
                            GradesUp();
                        }                       
                    }
                }
            }
            yield return new WaitForFixedUpdate();
        }        
    }

    /// <summary>
    /// Toggles gradesUpCount between 0 and 1. Opening drives p5's Animator, flips its background
    /// 180°, and preselects the newest day in the tooltip. Closing clears every highlight and flips
    /// the background back.
    /// </summary>
    void GradesUp()
    {
        if (gameObject.GetComponent<Animator>() != null)
        {
            // Turned off so that this object's own Animator does not override the panel;
            // GradesBack turns it back on.
            gameObject.GetComponent<Animator>().enabled = false;
        }           
        gradesUpCount++;
        if (gradesUpCount > 1)
        {
            gradesUpCount = 0;
        }
        if (gradesUpCount == 1)
        {
            p5.GetComponent<Animator>().SetBool("isClick", true);
            p5.GetComponent<Animator>().SetBool("up", false);
            p5.transform.FindChild("Back/Background").transform.Rotate(Vector3.forward*180);
            if (date1 !=null && date1.Count!=0)
            {
                // Keeps dayCount on the highlighted slot, so HistogramClick's next call hides the
                // correct highlight.
                dayCount = date1.Count;
                histogramTipTime1.text = (date1[date1.Count-1].practice_total / 60).ToString();
                histogramTipTime2.text = (date1[date1.Count-1].practice_med / 60f).ToString("#0.0");
                histogramTipTime3.text = (int)(((float)date1[date1.Count-1].practice_med / (float)date1[date1.Count-1].practice_total) * 100) + "%";
                histogramTipTime4.text = (date1[date1.Count-1].practice_med_deep / 60f).ToString("#0.0");
                (transform.FindChild("Camera/Anchor/Panel1/p5/day" + date1.Count).FindChild("xian").GetComponent<UISprite>()).enabled = true;
            }
        }
        else
        {
            p5.GetComponent<Animator>().SetBool("up", true);
            for (int i = 0; i < days.Length; i++)
            {
                (days[i].transform.FindChild("xian").GetComponent<UISprite>()).enabled = false;
            }
            p5.transform.FindChild("Back/Background").transform.Rotate(Vector3.forward * 180);
        }
    }

    public void MoveDown()
    {
    }

    public void OnSliderChange()
    {
        // Maps the bar value 0..1 to 1..30 by truncation. For example, 0.5 gives 14 + 1 = 15, and
        // 1 gives 30.
        int index = (int)(UIProgressBar.current.value*29) + 1;
        silderLabel.text = index.ToString();
    }
    public void SetTask()
    {

        Instantiate(Resources.Load("Prefabs/Questionnaire"));
    }
    void Center()
    {
        // Outside Japanese, the game-center object is created once and kept in gc. Japanese gets a
        // "noOpen" tip instead.
        if (Localization.language != "Japanese")
        {
            GameKey.openURL = true;
            if (gc == null)
            {
                gc = Instantiate(gameCenter) as GameObject;
            }
        }
        else 
        {
          GameController.instance.ShowTip(Localization.Get("noOpen"), WebTipMessage.tipType.type2); 
        }
        
    }
    void Rank()
    {
        if (Localization.language != "Japanese")
        {
            GameKey.openURL = true;
            // When not auto-logged-in, this goes to the game center like Center does. When logged
            // in, it needs a network connection before it shows the ranking.
            if (PlayerPrefs.GetString("isAutoLogin") != "true")//未登录
            {
                if (gc == null)
                {
                    gc = Instantiate(gameCenter) as GameObject;
                }
            }
            else //已经登录
            {
                if (GetNet() == 0)
                {
                    // Shows the no-network tip only when none is showing. If tip still exists,
                    // nothing happens.
                    if (tip == null)
                    {
                        tip = Instantiate(Resources.Load("GameCenter/Resources/Prefabs/WebTip")) as GameObject;
                        tip.GetComponent<WebTipMessage>().TipInfo(Localization.Get("getNet"), WebTipMessage.tipType.type2);
                        return;
                    }
                }
                else
                {
                    if (ranking == null)
                    {
                        ranking = Instantiate(rankingPrefab) as GameObject;
                        // Replaces the ranking's back-button handlers so that the button destroys
                        // this instance through DestroyRanking.
                        ranking.GetComponent<RankingManager>().backBt.onClick.Clear();
                        ranking.GetComponent<RankingManager>().backBt.onClick.Add(new EventDelegate(DestroyRanking));
                    }
                }
            }
        }
        else 
        {
            GameController.instance.ShowTip(Localization.Get("noOpen"), WebTipMessage.tipType.type2); 
        }
    }
    /// <summary>
    /// Returns 0 for no network, 1 for mobile data, and 2 for any other reachable connection.
    /// </summary>
    int GetNet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return 0;
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            return 1;
        return 2;
    }

    void DestroyRanking()
    {
            if (ranking != null)
            {
                // The immediate destroy makes ranking compare equal to null at once, so the next
                // Rank call can create a new one.
                DestroyImmediate(ranking);
            }
    }

    public GameObject histogramTip;
    public UILabel histogramTipTime1;
    public UILabel histogramTipTime2;
    public UILabel histogramTipTime3;
    public UILabel histogramTipTime4;

    void OnShare()
    {
        // Clears any tip left open before the screenshot coroutine runs.
        if (tip != null) Destroy(tip);
        
        StartCoroutine(GameController.instance.Sceenshot(GameController.ChooseCallback.callback));
    }

    void TipUrl()
    {
        GameObject go = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
        go.GetComponent<TipManager>().Init("shareTip1", "buttonOK", true);
    }

    public Texture2D picShare;
    string url;
    /// <summary>
    /// Packs date1 into JSON with five objects (lbAll, lbMed, lbDeep, lbTask, lbDate), each keyed
    /// "0", "1", … oldest first. It UTF-8 encodes the text, converts it to Base64 and appends that
    /// as the "grade" query value. With no records the URL stays null.
    /// </summary>
    void GetUrlToShare()
    {
        if (date1 == null || date1.Count==0)
        {
            url = null;
            return;
        }
        int c = date1.Count;
        Boomlagoon.JSON.JSONObject fx = new Boomlagoon.JSON.JSONObject();
        Boomlagoon.JSON.JSONObject lbAll = new Boomlagoon.JSON.JSONObject();
        Boomlagoon.JSON.JSONObject lbMed = new Boomlagoon.JSON.JSONObject();
        Boomlagoon.JSON.JSONObject lbDeep = new Boomlagoon.JSON.JSONObject();
        Boomlagoon.JSON.JSONObject lbTask = new Boomlagoon.JSON.JSONObject();
        Boomlagoon.JSON.JSONObject lbDate = new Boomlagoon.JSON.JSONObject();
        for (int i = 0;i < c;i++)
        {
            lbAll[i.ToString()] = new Boomlagoon.JSON.JSONValue(date1[i].practice_total);
            lbMed[i.ToString()] = new Boomlagoon.JSON.JSONValue(date1[i].practice_med);
            lbDeep[i.ToString()] = new Boomlagoon.JSON.JSONValue(date1[i].practice_med_deep);
            lbTask[i.ToString()] = new Boomlagoon.JSON.JSONValue(date1[i].practice_goal);
            lbDate[i.ToString()] = new Boomlagoon.JSON.JSONValue(date1[i].practice_date.ToString("yyyy-MM-dd"));
        }
        fx["lbAll"] = new Boomlagoon.JSON.JSONValue(lbAll);
        fx["lbMed"] = new Boomlagoon.JSON.JSONValue(lbMed);
        fx["lbDeep"] = new Boomlagoon.JSON.JSONValue(lbDeep);
        fx["lbTask"] = new Boomlagoon.JSON.JSONValue(lbTask);
        fx["lbDate"] = new Boomlagoon.JSON.JSONValue(lbDate);
        string base64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(fx.ToString()));
        url = GameKey.url_gardengrade + "?grade=" + base64;
    }

    public GameObject panelAchievement;

    /// <summary>
    /// Returns early when offline, when "uname" is empty, or when "uid" is empty. Otherwise it
    /// requests the achievement URL with uid and game_id, and shows the fading panel when the
    /// reply's "error" field parses to a number above 0. A failed request is only logged.
    /// </summary>
    IEnumerator GetAchievementToShow()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable || PlayerPrefs.GetString("uname") == string.Empty)
        {
            yield break;
        }

        string aurl = GameKey.url_achievement;
        if (PlayerPrefs.GetString("uid") == null || PlayerPrefs.GetString("uid") == string.Empty) yield break;
        aurl = aurl + "?uid=" + PlayerPrefs.GetString("uid") + "&game_id=" + GameKey.game_id;
        WWW www = new WWW(aurl);
        yield return www;
         Debug.Log(www.text);
        if (www.error == null)
        {
            Boomlagoon.JSON.JSONObject text = Boomlagoon.JSON.JSONObject.Parse(www.text);
            print("text: " + text);
            if (int.Parse(text["error"].ToString()) > 0)
            {
                panelAchievement.SetActive(true);
                TweenAlpha.Begin(panelAchievement, 5f, 0f);
                print("?uid=" + PlayerPrefs.GetString("uid") + "&game_id=" + GameKey.game_id);
            }
        }
        else
        {
            Debug.Log("www.error : " + www.error);
        }
    }

    static Dictionary<string, int> fx;
}
