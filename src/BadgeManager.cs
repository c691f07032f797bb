/*
 * Shows the player's badges grouped by app. On Start it sends a token-signed request, parses the
 * JSON answer into badgeData, and hands off to InitBadge. InitBadge downloads each badge image in
 * turn and groups consecutive badges of the same app into one instantiated grid item. It fills
 * that item's texture slots and tip labels in the current language. A loading object is shown
 * during the request, and GameController's StartNoResponse is given Back; both are cleared when
 * the request ends, and every failure shows a tip that leads back through Back to the personal
 * center. ShowBadgeTip and OnGUI keep at most one badge tip panel open, and ChangeUITextureToGary
 * swaps a texture between a gray shader and its remembered original.
 */
using Boomlagoon.JSON;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class BadgeManager : MonoBehaviour {

    public UITexture a;

    /// <summary>
    /// Prefab for one app's badge group; it must carry a GetBadge component with a titleLabel,
    /// badgeTexture slots, and tipPanel entries of three labels per slot.
    /// </summary>
    public GameObject badgePrafab;
    GameObject badgeItem;

    public GameObject myGrid;
    /// <summary>
    /// Instantiated by Back when this screen closes.
    /// </summary>
    public GameObject personalCenter;
    /// <summary>
    /// Name of the app group currently being filled in InitBadge; each entry is compared to it to
    /// decide whether the badge joins the current item or starts a new one.
    /// </summary>
    public string AppName;
    public GameObject loadingPrefab;
    GameObject loading;
    /// <summary>
    /// Maps each grayed UITexture to the shader it had before it was first grayed.
    /// </summary>
    public Hashtable shaderTable = new Hashtable();

    public GameObject tipPrefab;
    GameObject tip;



    /// <summary>
    /// Filled from the server answer by GetBadgeInfo in the server's order; InitBadge relies on
    /// that order to group badges of one app.
    /// </summary>
    public List<DataType.BadgeData> badgeData = new List<DataType.BadgeData>();
    static DataType.BadgeData badgeItemData = new DataType.BadgeData();

    string badgeDataApp_Name;
    /// <summary>
    /// Index of the next free badge slot in the current grid item; it is reset to 0 when a new item
    /// is made.
    /// </summary>
    int badgeTextureNum;

    /// <summary>
    /// The tip panel currently open, so ShowBadgeTip and OnGUI can close it.
    /// </summary>
    GameObject forwardClicked;

    // Use this for initialization
    void Start()
    {
        OnGetBadge();
    }


    /// <summary>
    /// 获取勋章数据
    /// </summary>
    void OnGetBadge()
    {
        StartCoroutine(GetBadgeInfo());
    }

    /// <summary>
    /// 向服务端请求玩家勋章数据
    /// </summary>
    /// <returns></returns>
    IEnumerator GetBadgeInfo()
    {
        // Reuses an existing loading object so repeated calls do not stack them.
        if (loading == null)
        {
            loading = Instantiate(loadingPrefab) as GameObject;
        }
        // The no-response wait started here is stopped on each path out of this coroutine.
        GameController.instance.StartNoResponse(new EventDelegate(Back));
        string randomStr =  BackgroundFunction.CreateRandomString();
        string timestamp = BackgroundFunction.CreateTimestamp().ToString();
        // The signature is BackgroundFunction.Sha1 over the token, a fresh random string and the
        // timestamp; all three go in the query string with the token.
        string signature =   BackgroundFunction.Sha1(PlayerPrefs.GetString("Token"), randomStr, timestamp);
        var web = new WWW(GameKey.url_Badge + "token=" + PlayerPrefs.GetString("Token") + "&nonce=" + randomStr + "&timestamp=" + timestamp + "&signature=" + signature);

        // Suspends the coroutine until the request finishes.
        yield return web;

        if (web.error == null)
        {
            try
            {
                // Cleared before parsing so a repeated request does not duplicate entries.
                badgeData.Clear();
                JSONObject jd = JSONObject.Parse(GameController.instance.GetJson(web.text));
                // A nonzero code means the server refused, and its msg is shown with no badges
                // built. A code that int.Parse cannot read throws into the catch below.
                int error = int.Parse(jd["code"].ToString());
                string msg = jd["msg"].Str;
                if (error != 0)
                {
                    GameController.instance.StopNoResponse();
                    if (loading != null)
                    {
                        DestroyImmediate(loading);
                    }
                    GameController.instance.ShowTip(msg, WebTipMessage.tipType.type2, new EventDelegate(Back));
                }
                else
                {
                    GameController.instance.StopNoResponse();
                    // Each element supplies the Chinese and English variants of app name, badge
                    // name, description and time, plus the image address.
                    JSONArray ja = JSONArray.Parse(jd["data"].ToString());
                    for (int i = 0; i < ja.Length; i++)
                    {
                        JSONObject jd1 = JSONObject.Parse(jd["data"].Array[i].ToString());
                        JSONValue jj = ja[i];
                        badgeItemData.App_Name = jj.Obj["app_name"].Str;
                        badgeItemData.Badge_Img = jj.Obj["badge_img"].Str;
                        badgeItemData.Badge_Name = jj.Obj["badge_name"].Str;
                        badgeItemData.Badge_Description = jj.Obj["badge_description"].Str;
                        badgeItemData.AddTime = jj.Obj["addTime"].Str;

                        badgeItemData.En_App_Name = jj.Obj["en_app_name"].Str;
                        badgeItemData.En_Badge_Description = jj.Obj["en_badge_description"].Str;
                        badgeItemData.En_Badge_Name = jj.Obj["en_badge_name"].Str;
                        badgeItemData.En_AddTime = jj.Obj["en_addTime"].Str;

                        badgeData.Add(badgeItemData);
                    }

                    print("GameController.instance.GetJson(web.text) : "+GameController.instance.GetJson(web.text));

                    // The loading object stays up until InitBadge finishes building.
                    StartCoroutine(InitBadge());        //获取下载到的勋章数据
                }
            }
            catch (Exception e)
            {
                Debug.Log("error : " + e.Message);
                // An answer that cannot be read shows the error tip, as a failed request does.
                GameController.instance.StopNoResponse();
                if (loading != null)
                {
                    DestroyImmediate(loading);
                }
                GameController.instance.ShowTip(Localization.Get("webErrorTip"), WebTipMessage.tipType.type2, new EventDelegate(Back));
            }

        }
        else
        {
            if (loading != null)
            {
                DestroyImmediate(loading);
            }
            // A connection error whose text equals this fixed message is replaced by the localized
            // getNet tip; any other error text is shown as it is.
            if (web.error == "似乎已断开与互联网的连接。")
            {
                GameController.instance.ShowTip(Localization.Get("getNet"), WebTipMessage.tipType.type2, new EventDelegate(Back));
            }
            else{
                GameController.instance.ShowTip(web.error, WebTipMessage.tipType.type2, new EventDelegate(Back));
            }
            GameController.instance.StopNoResponse();
            StopCoroutine("GetBadgeInfo");
        }
    }

    IEnumerator InitBadge()
    {

        // The grid stays hidden while items are added and is shown only after Reposition at the
        // end.
        myGrid.SetActive(false);
        badgeTextureNum = 0;

        // Images are fetched one at a time, each after the previous finishes. Consecutive entries
        // with the same app name share one item, e.g. app names A, A, B give an item for A with
        // slots 0 and 1 and an item for B with slot 0. Entries of one app separated by another app
        // end up in separate items.
        for (int i = 0; i < badgeData.Count; i++)
        {
            // With no AppName set, the first entry creates the first item and becomes the current
            // group, so the check below then puts it in slot 0.
            if (AppName == null || AppName == string.Empty)
            {

                print("111");
                if (Localization.language == "Chinese")
                {
                    AppName = badgeData[i].App_Name;
                }
                else if (Localization.language == "English")
                {
                    AppName = badgeData[i].En_App_Name;
                }
                else if (Localization.language == "fan") { }

                badgeItem = Instantiate(badgePrafab) as GameObject;
                badgeItem.transform.parent = myGrid.transform;
                badgeItem.transform.localPosition = Vector3.zero;
                badgeItem.transform.localScale = Vector3.one;
                if (Localization.language == "Chinese")
                {
                    badgeItem.GetComponent<GetBadge>().titleLabel.text = badgeData[i].App_Name;      
                }
                else if (Localization.language == "English")
                {
                    badgeItem.GetComponent<GetBadge>().titleLabel.text = badgeData[i].En_App_Name;
                }
                else if (Localization.language == "fan") { }
            }

            WWW getBadgeTexture = new WWW(badgeData[i].Badge_Img);
            yield return getBadgeTexture;
            if (Localization.language == "Chinese")
            {
                badgeDataApp_Name = badgeData[i].App_Name;
            }
            else if (Localization.language == "English")
            {
                badgeDataApp_Name = badgeData[i].En_App_Name;  
            }
            else if (Localization.language == "fan") { }

            // Same app as the current item: the badge fills the next slot of that item.
            if (badgeDataApp_Name == AppName)
            {
                if (getBadgeTexture.error == null)
                {
                    badgeItem.GetComponent<GetBadge>().badgeTexture[badgeTextureNum].mainTexture = getBadgeTexture.texture;

                    badgeItem.GetComponent<GetBadge>().badgeTexture[badgeTextureNum].gameObject.SetActive(true);
                    if (Localization.language == "Chinese")
                    {
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][0].text = badgeData[i].Badge_Name;
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][1].text = badgeData[i].Badge_Description;
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][2].text = badgeData[i].AddTime;
                    }
                    else if (Localization.language == "English")
                    {
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][0].text = badgeData[i].En_Badge_Name;
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][1].text = badgeData[i].En_Badge_Description;
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][2].text = badgeData[i].En_AddTime;
                    }
                }
                else
                {
                    print(getBadgeTexture.error);
                }
                // The slot index advances even when the image download failed, leaving that slot
                // unfilled instead of reusing it.
                badgeTextureNum += 1;          

            }
            else
            {
                // A different app starts a new item at slot 0 and makes its name the current
                // group.
                badgeTextureNum = 0;

                if (Localization.language == "Chinese")
                {
                    AppName = badgeData[i].App_Name;
                }
                else if (Localization.language == "English")
                {
                    AppName = badgeData[i].En_App_Name;
                }
                else if (Localization.language == "fan") { }

                badgeItem = Instantiate(badgePrafab) as GameObject;
                badgeItem.transform.parent = myGrid.transform;
                badgeItem.transform.localPosition = Vector3.zero;
                badgeItem.transform.localScale = Vector3.one;
                if (Localization.language == "Chinese")
                {
                    badgeItem.GetComponent<GetBadge>().titleLabel.text = badgeData[i].App_Name;
                }
                else if(Localization.language == "English")
                {
                    badgeItem.GetComponent<GetBadge>().titleLabel.text = badgeData[i].En_App_Name;
                }
                else if (Localization.language == "fan") { }
                if (getBadgeTexture.error == null)
                {
                    badgeItem.GetComponent<GetBadge>().badgeTexture[badgeTextureNum].mainTexture = getBadgeTexture.texture;

                    badgeItem.GetComponent<GetBadge>().badgeTexture[badgeTextureNum].gameObject.SetActive(true);
                    if (Localization.language == "Chinese")
                    {
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][0].text = badgeData[i].Badge_Name;
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][1].text = badgeData[i].Badge_Description;
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][2].text = badgeData[i].AddTime;
                    }
                    else if(Localization.language == "English")
                    {
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][0].text = badgeData[i].En_Badge_Name;
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][1].text = badgeData[i].En_Badge_Description;
                        badgeItem.GetComponent<GetBadge>().tipPanel[badgeTextureNum][2].text = badgeData[i].En_AddTime;
                    }
                }
                else
                {
                    print(getBadgeTexture.error);
                }
                badgeTextureNum += 1;
            }
            // After the last entry, each filled slot of the last item keeps its x but has its
            // TipPanel moved to y 558 and its MarkTexture to y -440 with rotation cleared; earlier
            // items keep their prefab positions.
            if (i == badgeData.Count - 1)
            {
                for (int j = badgeTextureNum; j > 0; j--)
                {

                    Debug.Log("badgeIndex = " + badgeTextureNum + "      i == " + i + "      j= " + j);
                    float tipPanelX = badgeItem.GetComponent<GetBadge>().badgeTexture[j - 1].transform.FindChild("TipPanel").localPosition.x;
                    float markTextureX = badgeItem.GetComponent<GetBadge>().badgeTexture[j - 1].transform.FindChild("TipPanel/MarkTexture").localPosition.x;
                    badgeItem.GetComponent<GetBadge>().badgeTexture[j - 1].transform.FindChild("TipPanel").localPosition = new Vector3(tipPanelX, 558f, 0f);
                    badgeItem.GetComponent<GetBadge>().badgeTexture[j - 1].transform.FindChild("TipPanel/MarkTexture").localPosition = new Vector3(markTextureX, -440f, 0f);
                    badgeItem.GetComponent<GetBadge>().badgeTexture[j - 1].transform.FindChild("TipPanel/MarkTexture").localRotation = Quaternion.identity;
                }
            }
        }

        // Lays out all items at once, then shows the grid and removes the loading object.
        myGrid.GetComponent<UIGrid>().Reposition();
        myGrid.SetActive(true);
        if (loading != null)
        {
            DestroyImmediate(loading);
        }
    }

    void OnGUI()
    {
        // Input.anyKey is true while any key or mouse button is held, so any press closes the open
        // badge tip.
        if (Input.anyKey && forwardClicked != null && forwardClicked.activeSelf == true)
        {
            forwardClicked.SetActive(false);
        }
    }

    public void ShowTip(string message, WebTipMessage.tipType tp)
    {
        // Only one tip at a time: a call while the previous tip object still exists is ignored.
        if (tip == null)
        {
            tip = Instantiate(tipPrefab) as GameObject;
            tip.GetComponent<WebTipMessage>().TipInfo(message, tp);
        }
    }


    /// <summary>
    /// 修改Texture材质用于勋章的未获得和获得的切换
    /// </summary>
    /// <param name="texture">需要修改材质的UITexture</param>
    /// <param name="toGray">是否使用灰色材质（true：使用 false：不使用）</param>
    public void ChangeUITextureToGary(UITexture texture, bool toGray)
    {
        Shader preShader = null;
        if (toGray)
        {
            // The original shader is saved only on the first switch to gray, so graying twice does
            // not overwrite it with the gray shader.
            if (!shaderTable.ContainsKey(texture))
            {
                shaderTable[texture] = texture.shader;
            }
            preShader = Shader.Find("Unlit/GrayShader");
        }
        else
        {
            // Restores the saved shader if there is one, otherwise falls back to Unlit/Transparent
            // Colored. The saved entry is kept, so later restores still find it.
            if (shaderTable.ContainsKey(texture))
            {
                preShader = (Shader)shaderTable[texture];
            }
            else
            {
                preShader = Shader.Find("Unlit/Transparent Colored");
            }
        }
        texture.shader = preShader;
    }

    public void Openurl()
    {
    }

    public void OpenL()
    {
    }

    public void ShowBadgeTip()
    {
        // Closes the previously opened tip before opening the TipPanel under the badge just
        // touched, so only one is visible.
        if (forwardClicked != null)
        {
            forwardClicked.SetActive(false);
        }
        UICamera.currentTouch.current.transform.FindChild("TipPanel").gameObject.SetActive(true);
        forwardClicked = UICamera.currentTouch.current.transform.FindChild("TipPanel").gameObject;
    }

    public void Back()
    {
        // Given to every error tip and to the no-response wait; it returns to the personal center
        // and destroys this screen.
        GameController.instance.StopNoResponse();
        Instantiate(personalCenter);
        Destroy(this.gameObject);
    }
}
