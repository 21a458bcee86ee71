/*
 * Talks to a game server over Unity web requests and hands the replies to the rest of the game.
 * Each public method builds a WWWForm, usually with the stored login code, and starts a coroutine
 * that posts it to the URL DKWeChatUtils.GetServerURL gives for one action name. The reply then
 * goes through NetSysInfoChange and is matched against short status words before any JSON parsing.
 * Results flow out through fields (userInfo, coinCashInfo, isBeVersion), callbacks and EventCenter
 * broadcasts, and problems appear as tips through Tips_Net. The WeChat login section chains these
 * steps: log in, store the code, ReadData, then on refreshPlayData open the windows and call
 * Login, which ends by calling RedInfo.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Singleton MonoBehaviour whose Start marks its object DontDestroyOnLoad, so its coroutines keep
/// running across the scene reload in RefreshGameData.
/// </summary>
public class NetSys : MonoSingleton<NetSys>
{
    /// <summary>
    /// Login code from the WeChat handler, set in LoginStartGame or RefreshGameData and also saved
    /// as the usercode PlayerPref. Almost every request sends it as the code field, so it must be
    /// set before they run.
    /// </summary>
    public string code;


    /// <summary>
    /// 用户信息
    /// </summary>
    public NetUserInfo userInfo;

    /// <summary>
    /// Filled by WebLogin from the code with size 128, right after userInfo is parsed.
    /// </summary>
    public string QRPath;

    public Texture2D texture2;

    /// <summary>
    /// 提现数据结构
    /// </summary>
    public LoadCoinCashInfo coinCashInfo;

    /// <summary>
    /// Written only by the parameterless NetStatus when its reply arrives; until then it keeps its
    /// previous value, false on a fresh object. A failed request sets it true, while any server
    /// error word or a status other than "0" sets it false.
    /// </summary>
    public bool isBeVersion;

    /// <summary>
    /// Full path of the last screenshot PNG written by CaptureScreen.
    /// </summary>
    public string sspath;

    /// <summary>
    /// Handler currently subscribed to DKWeChatListener.WeChatLoginEvent: LoginNet or
    /// LoginStartGame, depending on which loader ran last.
    /// </summary>
    private DKWeChatListener.WeChatLoginHandler weChatLogin;

    #region 公用方法
    /// <summary>
    /// Drops login and cash data; isBeVersion, sspath and the login subscription are left as they
    /// are.
    /// </summary>
    public void ClearNetInfo()
    {
        code = null;
        userInfo = null;
        QRPath = null;
        texture2 = null;
        coinCashInfo = null;
    }

    public void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Checks the server with the app version. trueEvent runs only when the reply parses to status
    /// "0"; falseEvent runs for a failed request, an empty reply, illegal, dberror or any other
    /// status.
    /// </summary>
    public void NetStatus(CallBackNetDel trueEvent, CallBackNetDel falseEvent)
    {
        WWWForm formData = new WWWForm();
        formData.AddField("version", DKCommonUtils.GetAppVersion());
        StartCoroutine(NetStatus("status", formData, trueEvent, falseEvent));
    }
    IEnumerator NetStatus(string action, WWWForm formData, CallBackNetDel trueEvent, CallBackNetDel falseEvent)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
            falseEvent();
        }
        else
        {
            string result = NetSysInfoChange(webRequest.downloadHandler.text);
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    falseEvent();
                }
                else if (result == "dberror")
                {
                    falseEvent();
                }
                else
                {
                    Status statss = JsonMapper.ToObject<Status>(result);
                    if (statss.status == "0")
                    {
                        trueEvent();
                    }
                    else
                    {
                        falseEvent();
                    }
                }
            }
            else
            {
                falseEvent();
            }
        }
    }

    /// <summary>
    /// Same version check without callbacks; the outcome lands in isBeVersion once the reply
    /// arrives.
    /// </summary>
    public void NetStatus()
    {
        WWWForm formData = new WWWForm();
        formData.AddField("version", DKCommonUtils.GetAppVersion());
        StartCoroutine(NetStatus("status", formData));
    }
    IEnumerator NetStatus(string action, WWWForm formData)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
            // A transport failure counts as true here, whereas the callback version reports it
            // through falseEvent.
            isBeVersion = true;
        }
        else
        {
            string result = NetSysInfoChange(webRequest.downloadHandler.text);
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    isBeVersion = false;
                }
                else if (result == "dberror")
                {
                    isBeVersion = false;
                }
                else
                {
                    Status statss = JsonMapper.ToObject<Status>(result);
                    if (statss.status == "0")
                    {
                        isBeVersion = true;
                    }
                    else
                    {
                        isBeVersion = false;
                    }
                }
            }
            else
            {
                isBeVersion = false;
            }
        }
    }

    #endregion

    #region 登录相关
    /// <summary>
    /// Posts the code to the info action. The reply fills userInfo, so DmdGet and RedInfo depend on
    /// this having finished.
    /// </summary>
    public void Login()
    {
        WWWForm formData = new WWWForm();
        formData.AddField("code", code);
        StartCoroutine(WebLogin("info", formData));


    }
    IEnumerator WebLogin(string action, WWWForm formData)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            // Only this failure path also notifies DKWeChatListener; the server error words below
            // just show a tip.
            DKWeChatListener.OnWeChatLogin(false, "网络请求出现错误！");
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            // The reply passes NetSysInfoChange twice. For example, {"error":"illegal"} becomes
            // illegal on the first pass and stays illegal on the second, while a user-info JSON
            // without the word error passes both unchanged.
            string result = NetSysInfoChange(NetSysInfoChange(webRequest.downloadHandler.text));
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    Tips_Net("非法请求！");
                }
                else if (result == "dberror")
                {
                    Tips_Net("数据错误！");
                }
                else if (result == "code2sessionfail")
                {
                    Tips_Net("无效授权！");
                }
                else
                {
                    // userInfo is set before the Login broadcast and before RedInfo, because
                    // RedInfo checks it and listeners may read it.
                    userInfo = JsonMapper.ToObject<NetUserInfo>(result);
                    QRPath = DKWeChatUtils.GetQRCodeImagePath(code, 128);
                    EventCenter.Broadcast(EGameEvet.Login);
                    NetSys.Instance.RedInfo();
                }
            }
            else
            {
                Tips_Net("网络无效响应！");
            }
        }
    }
    #endregion

    #region 存档
    /// <summary>
    /// 存档
    /// </summary>
    /// <param name="datastr"></param>
    public void SaveData(string datastr)
    {
        // Sends the serialized save under data, together with the code. Any reply other than the
        // listed error words is accepted silently.
        WWWForm formData = new WWWForm();
        formData.AddField("code", code);
        formData.AddField("data", datastr);
        StartCoroutine(WebSaveData("setitem", formData));
    }
    IEnumerator WebSaveData(string action, WWWForm formData)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            string result = NetSysInfoChange(webRequest.downloadHandler.text);
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    Tips_Net("非法请求！");
                }
                else if (result == "dberror")
                {
                    Tips_Net("数据错误！");
                }
                else if (result == "dataerror")
                {
                    Tips_Net("传入的数据错误");
                }
            }
            else
            {
                Tips_Net("网络无效响应！");
            }
        }
    }
    #endregion

    #region 读档
    /// <summary>
    /// 读档
    /// </summary>
    public void ReadData()
    {
        // Asks getallitem for the whole save. On success DataSavaSys rebuilds the game data from
        // the raw reply and refreshPlayData is broadcast, which is the event GetPlayerNetData
        // waits on.
        WWWForm formData = new WWWForm();
        formData.AddField("code", code);
        StartCoroutine(WebReadData("getallitem", formData));
    }

    IEnumerator WebReadData(string action, WWWForm formData)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            string result = NetSysInfoChange(webRequest.downloadHandler.text);
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    Tips_Net("非法请求！");
                }
                else if (result == "dberror")
                {
                    Tips_Net("数据错误！");
                }
                else
                {
                    DataSavaSys.Instance.CreatGameData(true, result);
                    EventCenter.Broadcast(EGameEvet.refreshPlayData);
                }
            }
            else
            {
                Tips_Net("网络无效响应！");
            }
        }
    }
    #endregion


    #region 红包方法
    public void RedInfo()
    {
        // Without userInfo no request is sent; an empty NetInviteelist is broadcast instead, so
        // redinfo listeners still get an update.
        if (userInfo == null)
        {
            NetInviteelist info = new NetInviteelist();
            EventCenter.Broadcast(EGameEvet.redinfo, info);
            return;
        }
        WWWForm formData = new WWWForm();
        formData.AddField("code", code);
        // Range with two ints excludes the upper bound, so this sends a whole number from 0 to 6.
        formData.AddField("Random", UnityEngine.Random.Range(0,7));
        StartCoroutine(RedInfo("inviteelist", formData));
    }

    IEnumerator RedInfo(string action, WWWForm formData)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            string result = NetSysInfoChange(NetSysInfoChange(webRequest.downloadHandler.text));
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    Tips_Net("非法请求！");
                }
                else if (result == "dberror")
                {
                    Tips_Net("数据错误！");
                }
                else
                {
                    NetInviteelist info = JsonMapper.ToObject<NetInviteelist>(result);
                    EventCenter.Broadcast(EGameEvet.redinfo, info);
                }
            }
            else
            {
                Tips_Net("网络无效响应！");
            }
        }
    }

    /// <summary>
    /// Requests a red-packet withdrawal with the account fields. lack and did show tips; any other
    /// non-empty reply shows nothing.
    /// </summary>
    public void RedCash(string zfb, string name, string phone)
    {
        WWWForm formData = new WWWForm();
        formData.AddField("code", code);
        formData.AddField("zfb", zfb);
        formData.AddField("name", name);
        formData.AddField("phone", phone);
        StartCoroutine(RedCash("hbcash", formData));
    }

    IEnumerator RedCash(string action, WWWForm formData)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            string result = NetSysInfoChange(NetSysInfoChange(webRequest.downloadHandler.text));
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    Tips_Net("非法请求！");
                }
                else if (result == "dberror")
                {
                    Tips_Net("数据错误！");
                }
                else if (result == "lack")
                {
                    Tips_Net("红包不满100元！");
                }
                else if (result == "did")
                {
                    Tips_Net("已提交提现！");
                }
            }
            else
            {
                Tips_Net("网络无效响应！");
            }
        }
    }

    /// <summary>
    /// callBack gets the parsed status number, or 3 when the reply is no or the status is not
    /// numeric. For example, status "1" gives 1 and "x" gives 3. Failed requests and error words
    /// never call it.
    /// </summary>
    public void RedCashStatus(CallBackNetDel<int> callBack)
    {
        WWWForm formData = new WWWForm();
        formData.AddField("code", code);
        StartCoroutine(RedCashStatus("hbcashstatus", formData, callBack));
    }

    IEnumerator RedCashStatus(string action, WWWForm formData, CallBackNetDel<int> callBack)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            string result = NetSysInfoChange(NetSysInfoChange(webRequest.downloadHandler.text));
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    Tips_Net("网络非法请求！");
                }
                else if (result == "dberror")
                {
                    Tips_Net("数据错误！");
                }
                else if (result == "no")
                {
                    callBack(3);
                }
                else
                {
                    Status sta = JsonMapper.ToObject<Status>(result);

                    callBack(int.TryParse(sta.status, out int ir) ? ir : 3);
                    // Each parsed status, whatever its value, adds one to the E_Withdraw
                    // achievement.
                    UseTask.Instance.EventAchievement(AchievementType.E_Withdraw);
                }
            }
            else
            {
                Tips_Net("无效响应！");
            }
        }
    }
    #endregion

    #region 钻石方法
    /// <summary>
    /// 增加钻石
    /// </summary>
    /// <param name="amount"></param>
    public void DmdGet(float amount, Action e)
    {
        // float.ToString must give a whole number here, because DmdEarnCoin parses it back with
        // int.Parse. 50f gives "50" and then 50, while 2.5f gives "2.5" and int.Parse throws
        // before any request is sent.
        string coins = amount.ToString();
        // Needs userInfo, so Login must have finished first; otherwise this throws
        // NullReferenceException.
        string refreshday = userInfo.refreshday;
        // Format B yields a GUID in braces that is new on every call, so no two earn requests
        // carry the same rval.
        string rval = Guid.NewGuid().ToString("B");
        DmdEarnCoin(coins, refreshday, rval, e);
    }

    /// <summary>
    /// 增加一次性获取钻石数量
    /// </summary>
    /// <param name="coins"></param>
    /// <param name="refreshday"></param>
    /// <param name="rval"></param>
    private void DmdEarnCoin(string coins, string refreshday, string rval, Action e)
    {

        WWWForm formData = new WWWForm();
        formData.AddField("code", code);
        formData.AddField("coins", coins);
        formData.AddField("refreshday", refreshday);
        formData.AddField("rval", rval);

        // The parsed coin count travels to the coroutine for the E_Money achievement.
        StartCoroutine(DmdEarnCoin("earncoin", formData, int.Parse(coins), e));
    }

    IEnumerator DmdEarnCoin(string action, WWWForm formData, int coins, Action e)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误!");
        }
        else
        {
            string result = NetSysInfoChange(NetSysInfoChange(webRequest.downloadHandler.text));
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    Tips_Net("非法请求！");
                }
                else if (result == "dberror")
                {
                    Tips_Net("数据错误！");
                }
                else if (result == "full")
                {
                    Tips_Net("钻石已达每日上限");
                    // For full only MainData.IsFull is set; e is not invoked in this case or on
                    // any error.
                    SingLeton<MainData>.Instance.IsFull = true;
                }
                else
                {
                    // Any other non-empty reply counts as success: the caller's action runs first,
                    // then the coins are added to the money achievement.
                    e?.Invoke();
                    UseTask.Instance.EventAchievementMoney(coins);
                }
            }
            else
            {
                Tips_Net("网络无效响应！");
            }
        }
    }

    /// <summary>
    /// coinCashInfo is assigned before callBack runs, so the callback can read it. On any failure
    /// callBack is not called.
    /// </summary>
    public void DmdCashInfo(CallBackNetDel callBack)
    {
        WWWForm formData = new WWWForm();
        formData.AddField("code", code);
        StartCoroutine(DmdCashInfo("loadcoincashinfo", formData, callBack));
    }

    IEnumerator DmdCashInfo(string action, WWWForm formData, CallBackNetDel callBack)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            string result = NetSysInfoChange(webRequest.downloadHandler.text);
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    Tips_Net("非法请求！");
                }
                else if (result == "dberror")
                {
                    Tips_Net("数据错误！");
                }
                else
                {
                    coinCashInfo = JsonMapper.ToObject<LoadCoinCashInfo>(result);
                    callBack();
                }
            }
            else
            {
                Tips_Net("网络无效响应！");
            }
        }
    }

    /// <summary>
    /// Requests a diamond-to-money cash-out. Among the server words, only lack has its own tip.
    /// </summary>
    public void DmdCashCoin(string rmb, string zfb, string name, string phone)
    {
        WWWForm formData = new WWWForm();
        formData.AddField("code", code);
        formData.AddField("rmb", rmb);
        formData.AddField("zfb", zfb);
        formData.AddField("name", name);
        formData.AddField("phone", phone);
        StartCoroutine(DmdCashCoin("cashcoin", formData));
    }

    IEnumerator DmdCashCoin(string action, WWWForm formData)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            string result = NetSysInfoChange(webRequest.downloadHandler.text);
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    Tips_Net("非法请求！");
                }
                else if (result == "dberror")
                {
                    Tips_Net("数据错误！");
                }
                else if (result == "lack")
                {
                    Tips_Net("钻石不足");
                }
            }
            else
            {
                Tips_Net("网络无效响应！");
            }
        }
    }

    public void DmdCashRecord(CallBackNetDel<List<History>> callBack)
    {
        WWWForm formData = new WWWForm();
        formData.AddField("code", code);
        StartCoroutine(DmdCashRecord("loadcashrecord", formData, callBack));
    }

    IEnumerator DmdCashRecord(string action, WWWForm formData, CallBackNetDel<List<History>> callBack)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            string result = NetSysInfoChange(webRequest.downloadHandler.text);
            if (!string.IsNullOrEmpty(result))
            {
                if (result == "illegal")
                {
                    Tips_Net("非法请求！");
                }
                else if (result == "dberror")
                {
                    Tips_Net("数据错误！");
                }
                else
                {
                    // Each record's way, rmb and status strings go through int.Parse, so rmb "10"
                    // becomes 10. A non-numeric value throws, and then callBack is not called.
                    LoadCashRecordList info = JsonMapper.ToObject<LoadCashRecordList>(result);
                    List<History> list=new List<History>();
                    foreach (var item in info.list)
                    {
                        list.Add(new History(int.Parse(item.way), item.time, int.Parse(item.rmb),int.Parse(item.status),item.log));
                    }
                    callBack(list);
                }
            }
            else
            {
                Tips_Net("网络无效响应！");
            }
        }
    }

    #endregion

    #region 用户协议
    /// <summary>
    /// Loads the user agreement into txt. Whatever text comes back, including an error word, is
    /// shown as it is.
    /// </summary>
    public void GetTxtYHXY(Text txt)
    {
        WWWForm formData = new WWWForm();
        StartCoroutine(TxtYHXY("getuseragreement", formData, txt));
    }

    IEnumerator TxtYHXY(string action, WWWForm formData, Text text)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            string result = NetSysInfoChange(webRequest.downloadHandler.text);
            text.text = result;
        }
    }
    #endregion

    #region 隐私政策
    public void GetTxtPrivacypolicy(Text txt)
    {
        WWWForm formData = new WWWForm();
        StartCoroutine(TxtPrivacypolicy("getprivacypolicy", formData, txt));
    }

    IEnumerator TxtPrivacypolicy(string action, WWWForm formData, Text text)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            string result = NetSysInfoChange(webRequest.downloadHandler.text);
            text.text = result;
        }
    }
    #endregion

    /// <summary>
    /// Reuses the getprivacypolicy action as a reachability check: e runs only when the request
    /// succeeds at transport level, whatever the reply says.
    /// </summary>
    public void NetworkPing(Action e)
    {
        WWWForm formData = new WWWForm();
        StartCoroutine(NetworkPing("getprivacypolicy", formData, e));
    }
    IEnumerator NetworkPing(string action, WWWForm formData,Action e)
    {
        using UnityWebRequest webRequest =
            UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Tips_Net("网络请求出现错误！");
        }
        else
        {
            e();
        }
    }
    /// <summary>
    /// Every user-facing message in this class goes through WindowSys.OpenTips.
    /// </summary>
    private void Tips_Net(string str)
    {
        SingLeton<WindowSys>.Instance.OpenTips(str);
    }

    #region 上传图片玩游戏
    public void OnClickCapture()
    {
        StartCoroutine(CaptureScreen());
    }
    public IEnumerator CaptureScreen()
    {
        // Expects a Camera on the object at path Shara/ShareCamera; GameObject.Find returns null
        // if that object is missing or inactive.
        Camera mCamera = GameObject.Find("Shara/ShareCamera").GetComponent<Camera>();
        //创建临时rendertexture
        RenderTexture rt = new RenderTexture(1080,1920, 0);
        //临时设置相关相机的targetTexture为rt, 并手动渲染相关相机
        mCamera.targetTexture = rt;
        // Render draws one frame into rt immediately, before the file work and the short wait.
        mCamera.Render();
        string fileName = "lastss.png";
        //Application.persistentDataPath是Unity自动生成的沙盒路径
        sspath = Application.persistentDataPath + "/" + fileName;
        // Any earlier screenshot at the same path is deleted before the new one is written.
        if (File.Exists(sspath))
        {
            File.Delete(sspath);
            Debug.Log(fileName + " deleted first!");
        }
        // Waits in real time, so the wait still ends when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.1f);
        //激活rt为当前RenderTexture
        RenderTexture.active = rt;
        // ReadPixels copies from RenderTexture.active, which is why rt is made active just above;
        // the rect covers the full 1080x1920 target.
        Texture2D texture1 = new Texture2D(1080, 1920, TextureFormat.RGB24, false);
        byte[] bytes;
        try
        {
            //读写像素，从（0，0）点开始读取
            texture1.ReadPixels(new Rect(0, 0, 1080, 1920), 0, 0);
            texture1.Apply();
        }
        catch (Exception E)
        {
            // A failure only shows a tip; the code below still encodes texture1 and writes it.
            SingLeton<WindowSys>.Instance.OpenTips("错误:" + E.Message);
        }

        //还原相关RenderTexture和相机的状态
        mCamera.targetTexture = null;
        RenderTexture.active = null;
        // The camera and the active target are detached before rt is destroyed.
        Destroy(rt);
        yield return 0;
        //将PNG数据导出EncodeToPNG到文件
        bytes = texture1.EncodeToPNG();
        File.WriteAllBytes(sspath,bytes);
        Destroy(texture1);
        // The window opens only after the PNG is on disk at sspath.
        SingLeton<WindowSys>.Instance.OpenWnd<ShareWnd>();

    }
    #endregion

    /// <summary>
    /// 错误信息转换
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public string NetSysInfoChange(string text)
    {
        // A JSON reply whose text contains "error" is parsed as an Error JSON and replaced by its
        // error field; a bare code (the result of an earlier pass) is returned as it is.
        if (text.Contains("error") && text.StartsWith("{")) 
        {
            // Both conditions are needed: a bare word like dberror does not start with {, and a
            // JSON reply that lacks the word error passes through untouched.
            Error error = JsonMapper.ToObject<Error>(text);
            return error.error;
        }
        return text;
    }

    #region 微信登录模块
    //微信登录模块
    public void LoadGame()
    {
        // Shows the network loading view. LoginNet does not close it, whereas LoginStartGame
        // closes it whether login succeeds or not.
        GameControl.Instance.OpenNetLoading();
        // The handler is kept in a field so LoginOpenWnd can unsubscribe it once loading finishes;
        // the one of an earlier, failed login is dropped before the field is overwritten.
        DKWeChatListener.WeChatLoginEvent -= weChatLogin;
        weChatLogin = new DKWeChatListener.WeChatLoginHandler(LoginNet);
        DKWeChatListener.WeChatLoginEvent += weChatLogin;
        GetWeChatLogin();
    }
    public void LoadStartGame()
    {
        // Same login flow as LoadGame, but the result goes to LoginStartGame, which keeps the code
        // and loads the saved data.
        GameControl.Instance.OpenNetLoading();
        DKWeChatListener.WeChatLoginEvent -= weChatLogin;
        weChatLogin = new DKWeChatListener.WeChatLoginHandler(LoginStartGame);
        DKWeChatListener.WeChatLoginEvent += weChatLogin;
        GetWeChatLogin();
    }
    #region 登录
    private void GetWeChatLogin(object[] objs)
    {
        // The objs argument is ignored; both overloads just start the WeChat login.
        DKWeChatUtils.Login();
    }
    private void GetWeChatLogin()
    {
        DKWeChatUtils.Login();
    }

    private void LoginNet(bool isOK, string result)
    {
        // On success the whole game is torn down and restarted with the new code through
        // YKDLoadingWay; on failure the message is shown as a tip.
        if (isOK)
        {
            YKDLoadingWay(result);
        }
        else
        {
            SingLeton<WindowSys>.Instance.OpenTips(result);
        }
    }
    private void LoginStartGame(bool isOK, string result)
    {
        if (isOK)
        {
            // The code must be set before GetData2Load, because ReadData sends it.
            NetSys.Instance.code = result;
            PlayerPrefs.SetString("usercode", result);
            GetData2Load();
           
        }
        else
        {
            SingLeton<WindowSys>.Instance.OpenTips(result);
        }
        GameControl.Instance.CloseNetLoading(null);
    }

    //重新登录
    private void YKDLoadingWay(string result)
    {
        // Stops timers, coroutines on GlobalMonoMgr, event listeners, package objects, pooled
        // objects and enemies before the reload. Clearing the listeners also drops the
        // refreshPlayData listener, which GetPlayerNetData adds again.
        Timer.ClearTimeData();
        SingLeton<GlobalMonoMgr>.Instance.StopAllCoroutines();
        EventCenter.ClearAllListener();
        Package.ClearDestroy();
        GameObjectManager.CleanPool();
        Map.Instance.DestoryAllEnemy();
        // The coroutine runs on this object, which survives the scene change, so it finishes after
        // LoadScene.
        StartCoroutine(RefreshGameData(result));
    }
    IEnumerator RefreshGameData(string result)
    {

        // One real-time second passes before the reload.
        yield return new WaitForSecondsRealtime(1);
        // LoadScene takes effect on the next frame, so the lines below run while the old scene is
        // still loaded.
        SceneManager.LoadScene(0);
        Timer.ClearTimeData();
        SingLeton<MainData>.Instance.InitData();
        SingLeton<MusicMgr>.Instance.Init();
        SingLeton<WindowSys>.Instance.GetWnd<YKDLWnd>().Close();
        NetSys.Instance.code = result;
        // The reloaded scene's GameStart loads the saved usercode (GetData2Load), as at start.
        PlayerPrefs.SetString("usercode", result);
    }

    public void GetData2Load()
    {
        //载入用户信息
        GetPlayerNetData(LoginOpenWnd);
    }

    /// <summary>
    /// Runs when refreshPlayData arrives. Login is only called here, so userInfo and the red-packet
    /// info arrive after MainWnd and OffLineWnd are opened.
    /// </summary>
    private void LoginOpenWnd()
    {
        NetSys.Instance.Login();
        if (SingLeton<WindowSys>.Instance.IsonShowView(1))
        {
            SingLeton<WindowSys>.Instance.GetWnd<GameCreatWnd>().Close();
        }
        //创建其余的窗体
        SingLeton<WindowSys>.Instance.OpenWnd<MainWnd>();
        SingLeton<WindowSys>.Instance.OpenWnd<OffLineWnd>();
        Init();

        // Unsubscribes the current login handler now that the data has loaded; the refreshPlayData
        // listener stays registered.
        DKWeChatListener.WeChatLoginEvent -= weChatLogin;

    }

    public void Init()
    {
        // InitTask resets and reloads the task counters, so it must run after the save has been
        // read.
        UseTask.Instance.InitTask();  
        RedDotManager.Instance.Initilize();
        TouchSys.Instance.OnInit();
    }

    /// <summary>
    /// 登陆是获取这台手机对应openid的数据库存档
    /// </summary>
    /// <returns></returns>
    private void GetPlayerNetData(EventCenter.CallBack callBack)
    {
        // The listener is added before ReadData starts, so the broadcast at the end of WebReadData
        // reaches it.
        EventCenter.AddListener(EGameEvet.refreshPlayData, callBack);
        NetSys.Instance.ReadData();
    }
    #endregion
    #endregion
}
/// <summary>
/// Plain holder for three string values named coin, rmb and usercoins.
/// </summary>
public class CashCoin {
    public string coin;
    public string rmb;
    public string usercoins;
}
