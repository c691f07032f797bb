/*
 * Shows two leaderboards, plant credits and deep relax time. Each is fetched with a signed web
 * request, parsed from JSON into a list, and drawn into grid rows created from a prefab once the
 * row images have been downloaded. Each board runs as a chain: a fetch coroutine parses the data
 * and creates the rows, a second coroutine downloads images one at a time into arrays indexed like
 * the list, and a final method fills the rows and removes the loading overlay. The plant board
 * loads in Start, and the relax board loads on the first click of its tab. Both chains share the
 * loading object, the currentRank label and the GameController no-response guard. A rejected or
 * failed ranking request shows a tip whose callback, Back, closes this screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// Lives on the leaderboard screen object, which Back destroys. The two tab buttons switch which
/// scroll view is active and which cached rank the shared currentRank label shows.
/// </summary>
public class RankingManager : MonoBehaviour
{

    /// <summary>
    /// Tab buttons whose colors and "jiantou" child are swapped by ClickPlantBt and ClickRelaxBt to
    /// mark the active tab.
    /// </summary>
    public UITexture plantBt;
    public UITexture RelaxBt;

    /// <summary>
    /// Fallback for any avatar whose URL is empty or whose download fails or is not PNG/JPEG.
    /// </summary>
    public Texture2D defaultAvatar;
    public Texture2D defaultNationality;

    /// <summary>
    /// Column headers, relabelled with localization keys when the tab changes.
    /// </summary>
    public UILabel menuLabel1;
    public UILabel menuLabel2;

    //种树排行榜
    public GameObject myGrid_plantCredits;
    public GameObject myScrollView_plantCredits;
    public GameObject plantCreditsItem_plantCredits;
    /// <summary>
    /// Row objects, one per entry of plantCreditsRaking at the same index. SetPlantData reads them
    /// by index, so it must run after GetRank has built this array.
    /// </summary>
    private GameObject[] plantItem;

    //冥想排行榜
    public GameObject myGrid_deepRelax;
    public GameObject myScrollView_deepRelax;
    public GameObject plantCreditsItem_deepRelax;
    /// <summary>
    /// Row objects for the relax board, indexed like DeepRelaxTimeRaking.
    /// </summary>
    private GameObject[] relaxItem;
    /// <summary>
    /// Filled by PlantCreditsInstance and read by SetPlantData at the same index as plantItem and
    /// plantCreditsRaking.
    /// </summary>
    private Texture2D[] avtar_plantCredits;
    private Texture2D[] avtar_deepRelax;
    /// <summary>
    /// Country images for the relax rows, filled after all relax avatars. defaultNationality is
    /// used when the URL is empty or the download fails.
    /// </summary>
    private Texture2D[] nationality_deepRelax;

    public UILabel UserName;
    public UILabel UserAccount;

    /// <summary>
    /// One label shared by both tabs. Each tab click rewrites it from that tab's cached rank
    /// string.
    /// </summary>
    public UILabel currentRank;
    /// <summary>
    /// Holds the server's "ranked" value as text, or empty when it is missing or blank. "0" is
    /// shown as "500+".
    /// </summary>
    private string currentRank_plantCredits;  //当前种植用户的排名
    private string currentRank_deepRelax;    //当前深度排名的ID
    private string avatarUrl;
    public UITexture userAvater;  //用户头像

    //个人中心预制体
    public GameObject personalCenterPrefab;
    /// <summary>
    /// Created at most once by Back, so repeated Back calls do not stack personal-center screens.
    /// </summary>
    private GameObject personalCenter;

    //提示信息预制体
    public GameObject tipPrefab;
    /// <summary>
    /// The second ShowTip overload creates a tip only while this is null. The first overload always
    /// replaces it.
    /// </summary>
    private GameObject tip;

    //loading预制体
    public GameObject loadingPrefab;
    /// <summary>
    /// One overlay shared by both boards. Each fetch creates it only if absent, and success, error
    /// and Back paths destroy it.
    /// </summary>
    private GameObject loading;

    private bool isLogin;

    //返回按钮
    public UIButton backBt;

    #region 种树排行
    /// <summary>
    /// Scratch entry filled field by field for each JSON row in GetRank, then added to
    /// plantCreditsRaking.
    /// </summary>
    private static DataType.PlantCreditsRanking plantCredits = default(DataType.PlantCreditsRanking);
    //植树奖杯
    private Texture2D topThreeTexture_plant;
    /// <summary>
    /// Set for ranks 1 to 3 only and passed with the matching medal texture to the row.
    /// </summary>
    private Texture2D topThreeBG_plant;
    //植树数据
    public List<DataType.PlantCreditsRanking> plantCreditsRaking = new List<DataType.PlantCreditsRanking>();
    #endregion

    #region 冥想排行
    /// <summary>
    /// Scratch entry reused for each relax row in GetRelaxRank before it is added to
    /// DeepRelaxTimeRaking.
    /// </summary>
    private static DataType.DeepRelaxTimeRanking DeepRelaxTime = default(DataType.DeepRelaxTimeRanking);
    //冥想奖杯
    private Texture2D topThreeTexture_Relax;
    private Texture2D topThreeBG_Relax;
    //冥想数据
    public List<DataType.DeepRelaxTimeRanking> DeepRelaxTimeRaking = new List<DataType.DeepRelaxTimeRanking>();
    #endregion
    /// <summary>
    /// Puts the UI into the plant-tab state, the same as ClickPlantBt, then starts the plant fetch,
    /// so the plant board is the one loaded on open.
    /// </summary>
    void Start()
    {
        // The first color marks the active tab and the second the inactive one. ClickRelaxBt swaps
        // them.
        plantBt.color = new Color(148 / 255.0f, 225 / 255.0f, 2 / 255.0f);
        RelaxBt.color = new Color(112 / 255.0f, 151 / 255.0f, 146 / 255.0f);

        plantBt.gameObject.transform.FindChild("jiantou").gameObject.SetActive(true);
        RelaxBt.gameObject.transform.FindChild("jiantou").gameObject.SetActive(false);

        menuLabel1.text = Localization.Get("integral");
        menuLabel2.text = Localization.Get("plantNum");
        myScrollView_plantCredits.SetActive(true);
        myScrollView_deepRelax.SetActive(false);

        // Only the plant board is requested here. The relax board waits for ClickRelaxBt.
        PlantCreditsRank();
    }

    /// <summary>
    /// Downloads the image at url into userAvater and falls back to defaultAvatar on a WWW error or
    /// a null texture.
    /// </summary>
    IEnumerator SetUserAvatar(string url)
    {
        WWW w = new WWW(url);
        yield return w;
        if (w.error == null && w.texture != null)
        {
            userAvater.mainTexture = w.texture;
        }
        else
        {
            print("给个默认头像");
            userAvater.mainTexture = defaultAvatar;
        }
    }

    #region 种树排行榜
    /// <summary>
    /// Public entry point for the plant fetch chain: GetRank, then PlantCreditsInstance, then
    /// SetPlantData.
    /// </summary>
    public void PlantCreditsRank()
    {
        StartCoroutine(GetRank());
    }

    /// <summary>
    /// Requests the plant ranking, fills the header from the top-level fields, parses "data" into
    /// plantCreditsRaking and creates one row per entry. It then hands off to PlantCreditsInstance,
    /// and the grid stays hidden until SetPlantData finishes.
    /// </summary>
    IEnumerator GetRank()
    {
        // Reuses an existing overlay so a repeated fetch does not stack two.
        if (loading == null)
        {
            loading = Instantiate(loadingPrefab) as GameObject;
        }

        // Hidden so rows are not seen before their images and text are set. SetPlantData shows it
        // again.
        myGrid_plantCredits.SetActive(false);

        //下载排名数据
        string randomStr = BackgroundFunction.CreateRandomString();

        long timestamp = BackgroundFunction.CreateTimestamp();

        // The token from PlayerPrefs, the random nonce and the timestamp are hashed together. The
        // same three values go in the query string so the server can check the signature.
        string signature = BackgroundFunction.Sha1(PlayerPrefs.GetString("Token"), randomStr, timestamp.ToString());

        // The request starts here, and the yield below waits for it to complete.
        WWW web = new WWW(GameKey.url_PlantCreditsRank + "token=" + PlayerPrefs.GetString("Token") + "&nonce=" + randomStr + "&timestamp=" + timestamp + "&signature=" + signature);

        // Starts the no-response guard with Back as its callback. Every exit of this chain calls
        // StopNoResponse.
        GameController.instance.StartNoResponse(new EventDelegate(Back));

        yield return web;

        // The log line masks the token and shows the other query parts.
        print("url = " + GameKey.url_PlantCreditsRank + "token=***" + "&nonce=" + randomStr + "&timestamp=" + timestamp + "&signature=" + signature);

        print("plantCredits ranking web text = " + web.text);

        if (web.error == null)
        {
            try
            {
                // GetJson first turns quoted nested objects into real ones, so jd["data"] and the
                // entries below can be read as JSON.
                JSONObject jd = JSONObject.Parse(GetJson(web.text));
                // A non-numeric or missing "code" throws here and ends in the catch below.
                int errorIndex = int.Parse(jd["code"].ToString());
                string msg = jd["msg"].ToString();

                // Code 0 means success. Any other code is shown through the localization key
                // "code" plus the number, for example 3 gives "code3".
                if (errorIndex == 0)
                {
                    //检查JSON 解析数据
                    //当前种植用户的信息：0：用户未上榜
                    if (jd["ranked"] != null)
                    {
                        // A missing or blank "ranked" is stored as empty, so the label shows empty
                        // text rather than "500+".
                        if (!string.IsNullOrEmpty(jd["ranked"].ToString()))
                        {
                            currentRank_plantCredits = jd["ranked"].ToString();
                        }
                        else
                        {
                            currentRank_plantCredits = string.Empty;
                        }
                    }
                    else
                    {
                        currentRank_plantCredits = string.Empty;
                    }

                    //解析数据
                    if (jd["nick_name"] != null)
                    {
                        // A missing or empty nickname shows the localized "elrorix" text instead.
                        if (string.IsNullOrEmpty(jd["nick_name"].Str))
                        {
                            UserName.text = Localization.Get("elrorix");
                        }
                        else
                        {
                            UserName.text = jd["nick_name"].Str;
                        }
                    }
                    else
                    {
                        UserName.text = Localization.Get("elrorix");
                    }
                    // The server sends "0" for a user outside the ranking. For example, "0" shows
                    // "500+" and "17" shows "17".
                    if (currentRank_plantCredits != "0")
                    {
                        currentRank.text = currentRank_plantCredits;
                    }
                    else { currentRank.text = "500+"; }
                    // An empty avatarUrl is still passed to SetAvatar below, which receives the
                    // target texture and decides what to show.
                    if (jd["avatar"] != null)
                    {
                        if (string.IsNullOrEmpty(jd["avatar"].Str))
                        {
                            avatarUrl = string.Empty;
                        }
                        else {
                        avatarUrl = jd["avatar"].Str;
                        }
                    }
                    else
                    {
                        avatarUrl = string.Empty;
                    }
                    // Runs as its own coroutine, so the header avatar loads alongside the row
                    // avatars.
                    StartCoroutine(GameController.instance.SetAvatar(avatarUrl, userAvater));

                    //已排名用户种植数据
                    JSONArray ja = JSONArray.Parse(jd["data"].ToString());
                    // Cleared before refilling so a repeated fetch does not append to old entries.
                    plantCreditsRaking.Clear();
                    for (int i = 0; i < ja.Length; i++)
                    {
                        //解析种树详细数据
                        JSONValue jj = ja[i];
                        // Same fallback as the header: a missing or empty nickname becomes
                        // "elrorix", and a missing avatar becomes empty so PlantCreditsInstance
                        // uses defaultAvatar.
                        if (jj.Obj["nick_name"] != null)
                        {
                            if (string.IsNullOrEmpty(jj.Obj["nick_name"].Str))
                            {
                                plantCredits.NickName = Localization.Get("elrorix");
                            }
                            else
                            {
                                plantCredits.NickName = jj.Obj["nick_name"].Str;
                            }
                        }
                        else
                        {
                            plantCredits.NickName = Localization.Get("elrorix");
                        }
                        if (jj.Obj["avatar"] != null)
                        {
                            if (string.IsNullOrEmpty(jj.Obj["avatar"].Str))
                            {
                                plantCredits.Avatar = string.Empty;
                            }
                            else
                            {
                                plantCredits.Avatar = jj.Obj["avatar"].Str;
                            }
                        }
                        else
                        {
                            plantCredits.Avatar = string.Empty;
                        }
                        // These four fields are read without a null check. A missing key throws,
                        // and the catch below shows the error tip.
                        plantCredits.ID = jj.Obj["id"].ToString();
                        plantCredits.User_Id = jj.Obj["user_id"].ToString();
                        plantCredits.Plant_Count = jj.Obj["plant_count"].ToString();
                        plantCredits.Plant_Credits = jj.Obj["plant_credits"].ToString();
                        // Entries keep the server's order, which SetPlantData reads as rank order.
                        plantCreditsRaking.Add(plantCredits);
                    }

                    print("plantCredits Data download complete");

                    //生成用户信息item	
                    print("生成（plantCreditsRaking.Count）的用户信息item");
                    // One row per entry, created before any image download so SetPlantData can
                    // fill rows by the same index.
                    plantItem = new GameObject[plantCreditsRaking.Count];
                    for (int i = 0; i < plantCreditsRaking.Count; i++)
                    {
                        plantItem[i] = Instantiate(plantCreditsItem_plantCredits) as GameObject;
                        // Parented under the grid with zero position and unit scale.
                        // UIGrid.Reposition then lays them out.
                        plantItem[i].transform.parent = myGrid_plantCredits.transform;
                        plantItem[i].transform.localPosition = Vector3.zero;
                        plantItem[i].transform.localScale = Vector3.one;
                    }
                    // Lays the rows out while the grid is still hidden. SetPlantData only
                    // activates it.
                    myGrid_plantCredits.GetComponent<UIGrid>().Reposition();


                    // Image downloads run in a new coroutine. This one ends here, with the overlay
                    // and no-response guard still active.
                    StartCoroutine(PlantCreditsInstance());
                }
                else
                {
                    // The server rejected the request. The overlay and guard are cleared and the
                    // coded tip offers Back.
                    if (loading != null)
                    {
                        Destroy(loading);
                    }
                    GameController.instance.StopNoResponse();
                    print(msg);
                    GameController.instance.ShowTip(Localization.Get("code" + errorIndex), WebTipMessage.tipType.type2, new EventDelegate(Back));
                }
            }
            catch (Exception ex)
            {
                // Any parse or missing-key error ends here. DestroyImmediate removes the overlay
                // at once rather than at the end of the frame.
                print("plantCreditsRaking Exception : " + ex.Message);
                if (loading != null)
                {
                    DestroyImmediate(loading);
                }
                GameController.instance.StopNoResponse();
                GameController.instance.ShowTip(Localization.Get("webErrorTip"), WebTipMessage.tipType.type2, new EventDelegate(Back));
            }
        }
        else
        {
            // Network failure. One fixed error text is replaced by the localized "getNet" tip, and
            // any other error text is shown as it is.
            print("web has error : " + web.error);
            if (loading != null)
            {
                DestroyImmediate(loading);
            }
            //提交失败
            if (web.error == "似乎已断开与互联网的连接。")
            {
                GameController.instance.ShowTip(Localization.Get("getNet"), WebTipMessage.tipType.type2, new EventDelegate(Back));
            }
            else
            {
                GameController.instance.ShowTip(web.error, WebTipMessage.tipType.type2, new EventDelegate(Back));
            }
            // Stops the guard so its callback does not fire in addition to the tip.
            GameController.instance.StopNoResponse();
            StopCoroutine("GetRelaxRank");
            StopCoroutine("GetRank");
        }
    }

    /// <summary>
    /// Fills avtar_plantCredits in list order, waiting for each download before starting the next,
    /// then calls SetPlantData. The total wait is the sum of all downloads.
    /// </summary>
    private IEnumerator PlantCreditsInstance()
    {
        // Sized from the list so index i matches plantItem[i] and plantCreditsRaking[i].
        avtar_plantCredits = new Texture2D[plantCreditsRaking.Count];

        for (int i = 0; i < plantCreditsRaking.Count; i++)
        {
            // A null or empty URL skips the download and uses defaultAvatar.
            if (plantCreditsRaking[i].Avatar == null || plantCreditsRaking[i].Avatar == string.Empty)
            {
                avtar_plantCredits[i] = defaultAvatar;
            }
            else
            {
                WWW www = new WWW(plantCreditsRaking[i].Avatar);
                yield return www;
                if (www.error == null)
                {
                    // Splits the Content-Type header. For example, "image/png" gives
                    // ["image","png"] and is kept, while "image/gif" falls to defaultAvatar.
                    string contentType = www.responseHeaders["CONTENT-TYPE"];
                    string[] contents = contentType.Split('/');
                    if (contents[0] == "image")
                    {
                        if (contents[1].ToLower() == "png" || contents[1].ToLower() == "jpeg")
                        {
                            avtar_plantCredits[i] = www.texture;
                        }
                        else
                        {
                            avtar_plantCredits[i] = defaultAvatar;
                        }
                    }
                    else
                    {
                        avtar_plantCredits[i] = defaultAvatar;
                    }
                }
                else
                {
                    avtar_plantCredits[i] = defaultAvatar;
                }
            }
        }

        print("PlantCredits avatar download complete!");

        // Called only after every index has a texture, so SetPlantData can read all of them.
        SetPlantData();
    }

    /// <summary>
    /// Fills each row in rank order. Ranks 1 to 3 get a medal and a background taken from that
    /// row's own PlantCreditsItem, and later rows get their rank number as text. It then shows the
    /// grid and clears the guard and overlay.
    /// </summary>
    public void SetPlantData()
    {
        for (int i = 0; i < plantCreditsRaking.Count; i++)
        {
            // The medal and background for rank 1 come from row 0's own component, rank 2 from row
            // 1 and rank 3 from row 2.
            if (i == 0)
            {
                topThreeTexture_plant = plantItem[0].GetComponent<PlantCreditsItem>().firstTexture;
                topThreeBG_plant = plantItem[0].GetComponent<PlantCreditsItem>().firstTextureBg;
            }

            if (i == 1)
            {
                topThreeTexture_plant = plantItem[1].GetComponent<PlantCreditsItem>().secondTexture;
                topThreeBG_plant = plantItem[1].GetComponent<PlantCreditsItem>().secondTextureBg;
            }

            if (i == 2)
            {
                topThreeTexture_plant = plantItem[2].GetComponent<PlantCreditsItem>().thirdTexture;
                topThreeBG_plant = plantItem[2].GetComponent<PlantCreditsItem>().thirdTextureBg;
            }
                                 
            // Rows 0 to 2 use the medal overload, and the rest use the ranked-text overload.
            if (i < 3)
            {
                PlantCreditsRecord(plantItem[i], topThreeTexture_plant, avtar_plantCredits[i], plantCreditsRaking[i].NickName, plantCreditsRaking[i].Plant_Credits,
                                   plantCreditsRaking[i].Plant_Count, topThreeBG_plant);
            }
            else
            {
                // The rank text is the index plus one. For example, row 3 shows "4".
                PlantCreditsRecord(plantItem[i], avtar_plantCredits[i], plantCreditsRaking[i].NickName, plantCreditsRaking[i].Plant_Credits,
                                   plantCreditsRaking[i].Plant_Count, (i + 1).ToString());
            }
        }

        // This is the success end of the plant chain, so the guard and overlay started in GetRank
        // are cleared here.
        GameController.instance.StopNoResponse();
        myGrid_plantCredits.SetActive(true);
        if (loading != null)
        {
            DestroyImmediate(loading);
        }
    }

    /// <summary>
    /// Top-three overload: medal and background textures instead of a rank number.
    /// </summary>
    private void PlantCreditsRecord(GameObject item, Texture2D medal, Texture2D avtarTexture, string nickName, string credits, string count, Texture2D bg)
    {
        item.GetComponent<PlantCreditsItem>().Init(medal, avtarTexture, nickName, credits, count, bg);
    }

    /// <summary>
    /// Rank 4 onward: the rank is passed as text.
    /// </summary>
    private void PlantCreditsRecord(GameObject item, Texture2D avtarTexture, string nickName, string credits, string count, string ranked)
    {
        item.GetComponent<PlantCreditsItem>().Init(avtarTexture, nickName, credits, count, ranked);
    }
    #endregion

    #region 深度冥想
    /// <summary>
    /// Top-three relax row: medal, background and country image.
    /// </summary>
    private void DeepRelaxRecord(GameObject item, Texture2D medal, Texture2D avtarTexture, string nickName, string relaxTime, Texture2D national, Texture2D bg)
    {
        item.GetComponent<DeepRelaxItem>().Init(medal, avtarTexture, nickName, relaxTime, national, bg);
    }

    /// <summary>
    /// Relax row from rank 4 on, with the rank as text.
    /// </summary>
    private void DeepRelaxRecord(GameObject item, Texture2D avtarTexture, string nickName, string relaxTime, Texture2D national, string ranked)
    {
        item.GetComponent<DeepRelaxItem>().Init(avtarTexture, nickName, relaxTime, national, ranked);
    }

    /// <summary>
    /// Public entry point for the relax chain: GetRelaxRank, then DeepRelaxInstance, then
    /// SetRelaxData. ClickRelaxBt calls it only once.
    /// </summary>
    public void RelaxRank()
    {
        StartCoroutine(GetRelaxRank());
    }

    /// <summary>
    /// Requests the relax ranking with the same signed query as GetRank, parses "data" into
    /// DeepRelaxTimeRaking and creates the rows. Unlike GetRank, it also stops early on an empty
    /// response body.
    /// </summary>
    IEnumerator GetRelaxRank()
    {

        if (loading == null)
        {
            loading = Instantiate(loadingPrefab) as GameObject;
        }

        // Kept hidden until SetRelaxData has filled every row.
        myGrid_deepRelax.SetActive(false);

        // The guard starts before the request here, while GetRank starts it after creating its
        // request.
        GameController.instance.StartNoResponse(new EventDelegate(Back));

        //下载排名数据
        string randomStr = BackgroundFunction.CreateRandomString();

        long timestamp = BackgroundFunction.CreateTimestamp();

        string signature = BackgroundFunction.Sha1(PlayerPrefs.GetString("Token"), randomStr, timestamp.ToString());

        print("randomStr = " + randomStr);
        print("timestamp = " + timestamp);
        print("signature = " + signature);

        print("rrrrrrrrrrrrrrrrrrr:   " + GameKey.url_RelaxRanking + "token=***" + "&nonce=" + randomStr + "&timestamp=" + timestamp + "&signature=" + signature);
        // The logged URL masks the token, but the request itself carries it.
        WWW web = new WWW(GameKey.url_RelaxRanking + "token=" + PlayerPrefs.GetString("Token") + "&nonce=" + randomStr + "&timestamp=" + timestamp + "&signature=" + signature);

        yield return web;

        print(web.text);
        if (web.error == null)
        {
            // An empty body with no WWW error is treated as a failure before parsing. The tip
            // offers Back and the coroutine ends.
            if (string.IsNullOrEmpty(web.text))
            {
                if (loading != null)
                {
                    DestroyImmediate(loading);
                }
                GameController.instance.ShowTip(Localization.Get("webErrorTip"), WebTipMessage.tipType.type2, new EventDelegate(Back));
                GameController.instance.StopNoResponse();
                yield break;
            }

            try
            {
                JSONObject jd = JSONObject.Parse(GetJson(web.text));

                int errorIndex = int.Parse(jd["code"].ToString());
                string msg = jd["msg"].ToString();
                print(msg);

                if (errorIndex == 0)
                {
                    // A missing or blank "user_ranked" leaves the label empty.
                    if (jd["user_ranked"] != null && !string.IsNullOrEmpty(jd["user_ranked"].ToString()))
                    {
                        currentRank_deepRelax = jd["user_ranked"].ToString();
                    }
                    else
                    {
                        currentRank_deepRelax = string.Empty;
                    }

                    // Unlike the plant board, "0" is shown as it is here. Later tab clicks apply
                    // ClickRelaxBt's own rule instead.
                    currentRank.text = currentRank_deepRelax;

                    JSONArray ja = JSONArray.Parse(jd["data"].ToString());
                    // Cleared so a repeated fetch replaces the old entries instead of adding to
                    // them.
                    DeepRelaxTimeRaking.Clear();
                    for (int i = 0; i < ja.Length; i++)
                    {
                        JSONValue jj = ja[i];
                        // Every field is checked for presence and emptiness. A missing nickname
                        // becomes "elrorix" and any other missing field becomes empty, so this
                        // loop does not throw on absent keys.
                        if (jj.Obj["nick_name"] != null && !string.IsNullOrEmpty(jj.Obj["nick_name"].Str))
                        {
                            DeepRelaxTime.NickName = jj.Obj["nick_name"].Str;
                        }
                        else
                        {
                            DeepRelaxTime.NickName = Localization.Get("elrorix");
                        }
                        if (jj.Obj["avatar"] != null && !string.IsNullOrEmpty(jj.Obj["avatar"].Str))
                        {
                            DeepRelaxTime.Avatar = jj.Obj["avatar"].Str;
                        }
                        else
                        {
                            DeepRelaxTime.Avatar = string.Empty;
                        }
                        if (jj.Obj["ranked"] != null && !string.IsNullOrEmpty(jj.Obj["ranked"].ToString()))
                        {
                            DeepRelaxTime.Ranked = jj.Obj["ranked"].ToString();
                        }
                        else
                        {
                            DeepRelaxTime.Ranked = string.Empty;
                        }
                        if (jj.Obj["user_id"] != null && !string.IsNullOrEmpty(jj.Obj["user_id"].ToString()))
                        {
                            DeepRelaxTime.User_Id = jj.Obj["user_id"].ToString();
                        }
                        else
                        {
                            DeepRelaxTime.User_Id = string.Empty;
                        }
                        // Relax time shown in the row's time column, kept as the raw JSON text.
                        if (jj.Obj["exercise_single_deep"] != null && !string.IsNullOrEmpty(jj.Obj["exercise_single_deep"].ToString()))
                        {
                            DeepRelaxTime.Exercise_Single_Deep = jj.Obj["exercise_single_deep"].ToString();
                        }
                        else
                        {
                            DeepRelaxTime.Exercise_Single_Deep = string.Empty;
                        }
                        // Country image URL. An empty value makes DeepRelaxInstance use
                        // defaultNationality.
                        if (jj.Obj["country_img"] != null && !string.IsNullOrEmpty(jj.Obj["country_img"].Str))
                        {
                            DeepRelaxTime.Nationality = jj.Obj["country_img"].Str;
                        }
                        else
                        {
                            DeepRelaxTime.Nationality = string.Empty;
                        }
                        DeepRelaxTimeRaking.Add(DeepRelaxTime);
                    }
                    print("deepRelaxData is down!");

                    // One row per entry, in the same order as DeepRelaxTimeRaking.
                    relaxItem = new GameObject[DeepRelaxTimeRaking.Count];
                    for (int i = 0; i < DeepRelaxTimeRaking.Count; i++)
                    {
                        relaxItem[i] = Instantiate(plantCreditsItem_deepRelax) as GameObject;
                        relaxItem[i].transform.parent = myGrid_deepRelax.transform;
                        relaxItem[i].transform.localPosition = Vector3.zero;
                        relaxItem[i].transform.localScale = Vector3.one;
                    }

                    //排行tab回到起始位置
                    Vector3 scrollviewStartPos = new Vector3(myScrollView_deepRelax.transform.localPosition.x, 579f, myScrollView_deepRelax.transform.localPosition.z);
                    // Springs the grid's parent panel to local y 579, keeping the scroll view's x
                    // and z, so a repeated load starts at the top of the list.
                    SpringPanel.Begin(myGrid_deepRelax.transform.parent.GetComponent<UIPanel>().gameObject, scrollviewStartPos, 13f).strength = 8;

                    // Image loading continues in a new coroutine, with the overlay and guard still
                    // active.
                    StartCoroutine(DeepRelaxInstance());
                }
                else
                {
                    if (loading != null)
                    {
                        Destroy(loading);
                    }
                    GameController.instance.StopNoResponse();
                    print(msg);
                    GameController.instance.ShowTip(Localization.Get("code" + errorIndex), WebTipMessage.tipType.type2, new EventDelegate(Back));
                }
            }
            catch (Exception ex)
            {
                print("error : " + ex.Message);
                if (loading != null)
                {
                    DestroyImmediate(loading);
                }
                GameController.instance.StopNoResponse();
                GameController.instance.ShowTip(Localization.Get("webErrorTip"), WebTipMessage.tipType.type2, new EventDelegate(Back));
            }
        }
        else
        {
            print("web has error : " + web.error);
            if (loading != null)
            {
                DestroyImmediate(loading);
            }
            //提交失败
            if (web.error == "似乎已断开与互联网的连接。")
            {
                GameController.instance.ShowTip(Localization.Get("getNet"), WebTipMessage.tipType.type2, new EventDelegate(Back));
            }
            else
            {
                GameController.instance.ShowTip(web.error, WebTipMessage.tipType.type2, new EventDelegate(Back));
            }

            StopCoroutine("GetRelaxRank");
            GameController.instance.StopNoResponse();
        }
    }

    /// <summary>
    /// Downloads every relax avatar in order, then every country image, one request at a time. It
    /// then calls SetRelaxData, so no row is filled until both arrays are complete.
    /// </summary>
    private IEnumerator DeepRelaxInstance()
    {
        avtar_deepRelax = new Texture2D[DeepRelaxTimeRaking.Count];
        print("获取深度放松排名用户的头像");
        // Avatars pass only as PNG or JPEG by Content-Type, the same check as
        // PlantCreditsInstance. They also need a non-null texture here.
        for (int i = 0; i < DeepRelaxTimeRaking.Count; i++)
        {
            if (string.IsNullOrEmpty(DeepRelaxTimeRaking[i].Avatar))
            {
                avtar_deepRelax[i] = defaultAvatar;
                print("nothing texture");
            }
            else
            {
                WWW www = new WWW(DeepRelaxTimeRaking[i].Avatar);
                yield return www;
                // A WWW error or a null texture gives defaultAvatar without reading the headers.
                if (www.error == null && www.texture != null)
                {
                    string contentType = www.responseHeaders["CONTENT-TYPE"];
                    string[] contents = contentType.Split('/');
                    if (contents[0] == "image")
                    {
                        if (contents[1].ToLower() == "png" || contents[1].ToLower() == "jpeg")
                        {
                            avtar_deepRelax[i] = www.texture;
                        }
                        else
                        {
                            avtar_deepRelax[i] = defaultAvatar;
                        }
                    }
                    else
                    {
                        print("avatar format is support gif format !");
                        avtar_deepRelax[i] = defaultAvatar;
                    }
                }
                else
                {
                    avtar_deepRelax[i] = defaultAvatar;
                }
            }
        }
        // Country images need no content-type check: any non-null texture is used.
        nationality_deepRelax = new Texture2D[DeepRelaxTimeRaking.Count];
        print("获取深度放松排名用户的国家图片");
        for (int i = 0; i < DeepRelaxTimeRaking.Count; i++)
        {
            if (string.IsNullOrEmpty(DeepRelaxTimeRaking[i].Nationality))
            {
                nationality_deepRelax[i] = defaultNationality;
            }
            else
            {
                WWW www = new WWW(DeepRelaxTimeRaking[i].Nationality);
                yield return www;
                if (www.error == null && www.texture != null)
                {
                    nationality_deepRelax[i] = www.texture;
                }
                else
                {
                    nationality_deepRelax[i] = defaultNationality;
                }
            }
        }
        print(" deepRelax avatar and nationality image avatar download complete!");
        // Both arrays are complete at this point, indexed like relaxItem.
        SetRelaxData();
    }

    /// <summary>
    /// Fills relax rows like SetPlantData: rows 0 to 2 take their medal and background from their
    /// own DeepRelaxItem, and later rows show their rank as text. It then shows the grid, lays it
    /// out and clears the guard and overlay.
    /// </summary>
    public void SetRelaxData()
    {
        for (int i = 0; i < DeepRelaxTimeRaking.Count; i++)
        {
            if (i == 0)
            {
                topThreeTexture_Relax = relaxItem[0].GetComponent<DeepRelaxItem>().firstTexture;
                topThreeBG_Relax = relaxItem[0].GetComponent<DeepRelaxItem>().firstTextureBG;
            }

            if (i == 1)
            {
                topThreeTexture_Relax = relaxItem[1].GetComponent<DeepRelaxItem>().secondTexture;
                topThreeBG_Relax = relaxItem[1].GetComponent<DeepRelaxItem>().secondTextureBG;
            }

            if (i == 2)
            {
                topThreeTexture_Relax = relaxItem[2].GetComponent<DeepRelaxItem>().thirdTexture;
                topThreeBG_Relax = relaxItem[2].GetComponent<DeepRelaxItem>().thirdTextureBG;
            }

            // For example, row 0 uses firstTexture and firstTextureBG from relaxItem[0], and row 5
            // shows "6".
            if (i < 3)
            {
                DeepRelaxRecord(relaxItem[i], topThreeTexture_Relax, avtar_deepRelax[i], DeepRelaxTimeRaking[i].NickName, DeepRelaxTimeRaking[i].Exercise_Single_Deep, nationality_deepRelax[i], topThreeBG_Relax);
            }
            else
            {
                DeepRelaxRecord(relaxItem[i], avtar_deepRelax[i], DeepRelaxTimeRaking[i].NickName, DeepRelaxTimeRaking[i].Exercise_Single_Deep, nationality_deepRelax[i], (i + 1).ToString());
            }
        }

        GameController.instance.StopNoResponse();
        // The grid is activated before Reposition here, the reverse of the plant board's order.
        myGrid_deepRelax.SetActive(true);
        myGrid_deepRelax.GetComponent<UIGrid>().Reposition();
        if (loading != null)
        {
            DestroyImmediate(loading);
        }
    }

    /// <summary>
    /// False until the relax tab is first opened. After that, clicks reuse the loaded rows instead
    /// of fetching again.
    /// </summary>
    bool firstClickRelaxBt;
    /// <summary>
    /// Switches the UI to the relax tab. On the first click it fetches the relax board; on later
    /// clicks it only restores the cached relax rank to the shared label.
    /// </summary>
    public void ClickRelaxBt()
    {
        plantBt.color = new Color(112 / 255.0f, 151 / 255.0f, 146 / 255.0f);
        RelaxBt.color = new Color(148 / 255.0f, 225 / 255.0f, 2 / 255.0f);

        plantBt.gameObject.transform.FindChild("jiantou").gameObject.SetActive(false);
        RelaxBt.gameObject.transform.FindChild("jiantou").gameObject.SetActive(true);

        menuLabel1.text = Localization.Get("nationality");
        menuLabel2.text = Localization.Get("time");
        myScrollView_plantCredits.SetActive(false);
        myScrollView_deepRelax.SetActive(true);

        // The flag is set right after the fetch starts, even if that fetch later fails.
        if (!firstClickRelaxBt)
        {
            RelaxRank();
            firstClickRelaxBt = true;
        }
        else
        {
            int rank;
            // Shows the cached rank only if it is a non-zero whole number. For example, "12" is
            // shown, while "0", "" and non-numeric text give an empty label.
            if (int.TryParse(currentRank_deepRelax, out rank) && rank != 0)
            {
                currentRank.text = currentRank_deepRelax;
            }
            else
            {
                currentRank.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Switches back to the plant tab without fetching again. The plant rows stay as loaded and
    /// only the shared label is restored.
    /// </summary>
    public void ClickPlantBt()
    {
        plantBt.color = new Color(148 / 255.0f, 225 / 255.0f, 2 / 255.0f);
        RelaxBt.color = new Color(112 / 255.0f, 151 / 255.0f, 146 / 255.0f);

        plantBt.gameObject.transform.FindChild("jiantou").gameObject.SetActive(true);
        RelaxBt.gameObject.transform.FindChild("jiantou").gameObject.SetActive(false);

        menuLabel1.text = Localization.Get("integral");
        menuLabel2.text = Localization.Get("plantNum");
        myScrollView_plantCredits.SetActive(true);
        myScrollView_deepRelax.SetActive(false);

        // Same rule as GetRank: "0" becomes "500+", and an empty cached rank shows empty.
        if (currentRank_plantCredits != "0")
        {
            currentRank.text = currentRank_plantCredits;
        }
        else
        {
            currentRank.text = "500+";
        }
    }
    #endregion

    #region 帮助和后退

    /// <summary>
    /// Always creates a new tip and assigns it to tip.
    /// </summary>
    public void ShowTip(string message)
    {
        tip = Instantiate(tipPrefab) as GameObject;
        tip.GetComponent<WebTipMessage>().TipInfo(message);
    }

    /// <summary>
    /// Creates a tip only when none exists, so repeated calls with a tip already showing are
    /// ignored.
    /// </summary>
    public void ShowTip(string message, WebTipMessage.tipType tp)
    {
        if (tip == null)
        {
            tip = Instantiate(tipPrefab) as GameObject;
            tip.GetComponent<WebTipMessage>().TipInfo(message, tp);
        }
    }
    
    /// <summary>
    /// Tip and no-response callback for this screen. It stops the guard, opens the personal center
    /// once, removes the overlay and destroys this screen object.
    /// </summary>
    public void Back()
    {
        GameController.instance.StopNoResponse();
        if (personalCenter == null)
        {
            personalCenter = Instantiate(personalCenterPrefab) as GameObject;
        }
        if (loading != null)
        {
            Destroy(loading);
        }
        // Destroying this object ends the coroutines it started, since they run on this
        // MonoBehaviour.
        Destroy(this.gameObject);
        
    }
    #endregion

    /// <summary>
    /// Unwraps quoted objects, the whole text too. For example, "data":"{...}" becomes
    /// "data":{...}, and ''{ becomes {. The text is read as JSON, so escapes in real string values
    /// (\" or \u4e2d) are kept. Only a text that is no JSON as it stands has every backslash
    /// stripped first, as before.
    /// </summary>
    public string GetJson(string js)
    {
        // "''{" is replaced first, and the text is wrapped in brackets so any single JSON value,
        // object or otherwise, parses as a one-element array.
        JSONArray body = JSONArray.Parse("[" + js.Replace("''{", "{") + "]");
        // A null result or anything other than exactly one value means the text is not valid JSON
        // as given.
        if (body == null || body.Length != 1)
        {
            // Fallback: strips all backslashes, then removes quotes around braces. For example,
            // "a":"{x}" becomes "a":{x}.
            return js.Replace("\\", string.Empty).Replace("\"{", "{").Replace("}\"", "}").Replace("''{", "{");
        }
        // Unwrap runs on the single parsed value, and ToString serializes it back for the caller
        // to parse again.
        return Unwrap(body[0]).ToString();
    }

    /// <summary>
    /// A string that holds a JSON object becomes that object, in objects and arrays at any depth.
    /// </summary>
    static JSONValue Unwrap(JSONValue v)
    {
        // Only strings starting with "{" are tried. If parsing fails, the value stays a string.
        if (v.Type == JSONValueType.String && v.Str.StartsWith("{"))
        {
            JSONObject inner = JSONObject.Parse(v.Str);
            if (inner != null)
            {
                v = inner;
            }
        }
        // Objects are rebuilt key by key, so nested string-held objects at any depth are unwrapped
        // too.
        if (v.Type == JSONValueType.Object)
        {
            JSONObject o = new JSONObject();
            foreach (KeyValuePair<string, JSONValue> pair in v.Obj)
            {
                o.Add(pair.Key, Unwrap(pair.Value));
            }
            v = o;
        }
        else if (v.Type == JSONValueType.Array)
        {
            // Arrays are updated in place, element by element.
            for (int i = 0; i < v.Array.Length; i++)
            {
                v.Array[i] = Unwrap(v.Array[i]);
            }
        }
        // Other values are returned unchanged.
        return v;
    }
}
