/*
 * Drives the main game screen. Initial() wires every button and subscribes to view-update, warning
 * and login events. UpdataView() then redraws the currency, rank, withdrawal and mecha labels,
 * along with the effect markers for the timed boosts. Most buttons open another window through
 * WindowSys, while the buy-mecha button hands a purchase action to the By_Coin event. SetWindow()
 * and SetView() reparent the screen, reset timeScale, and switch the map control state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainWnd : BaseWnd
{
    /// <summary>
    /// Parent of the invite shortcut. Clicking the shortcut hides it, and the 60-interval timer
    /// shows it again.
    /// </summary>
    public GameObject homeredparent;
    public override void Initial()
    {
        MonoSingleton<GameControl>.Instance.CloseNetLoading(null);
        if (homeredparent == null)
        {
            homeredparent = GetControl<Button>("homeRed").transform.parent.gameObject;
        }
        EventCenter.AddListener(EGameEvet.View_Updata, UpdataView);
        EventCenter.AddListener(EGameEvet.Warning, PlayWarning);
        OnClickAddListener();
        MonoSingleton<GameControl>.Instance.InitGift();
        MonoSingleton<RedTest>.Instance.Init();

        Timer.CallBackOfIntervalTimer(60, (objs) => homeredparent.SetActive(true));

    }
    void OnClickAddListener()
    {
        // The diamond-balance button can only be clicked when NetSys reports isBeVersion and
        // WeChat is available.
        GetControl<Button>("dmdBGBtn").interactable = MonoSingleton<NetSys>.Instance.isBeVersion && DKWeChatUtils.Available();



        GetControl<Button>("game-menu-top").onClick.AddListener(() => AniSideEdge(true));
        GetControl<Button>("game-menu").onClick.AddListener(() => AniSideEdge(false));
        GetControl<Button>("game-menu-setting").onClick.AddListener(OnClickSetting);
        GetControl<Button>("game-menu-sign").onClick.AddListener(OnClickSign);
        GetControl<Button>("game-menu-lucky").onClick.AddListener(OnCliCkLucky);
        GetControl<Button>("game-menu-task").onClick.AddListener(OnClickTask);
        GetControl<Button>("game-menu-bank").onClick.AddListener(OnClickBank);
        GetControl<Button>("game-menu-invite").onClick.AddListener(OnClickInvite);
        GetControl<Button>("homeRed").onClick.AddListener(() =>
        {
            homeredparent.SetActive(false);
            OnClickInvite();
        });


        GetControl<Button>("ChallengeBtn").onClick.AddListener(OnClickChallengeBtn);
        GetControl<Button>("RankBtn").onClick.AddListener(OnClickRankBtn);
        GetControl<Button>("dmdBGBtn").onClick.AddListener(OnClickBank);
        GetControl<Button>("GetMnyBG").onClick.AddListener(OnClickBank);
        GetControl<Button>("game-bottom-btn3").onClick.AddListener(OnClickPyMecha);
        GetControl<Button>("BtnSpeed").onClick.AddListener(OnClickBtnSpeed);
        GetControl<Button>("ShopBtn").onClick.AddListener(OnClickShopBtn);
        GetControl<Button>("BG2Btn").onClick.AddListener(() => SingLeton<WindowSys>.Instance.OpenWnd<AutomaticWnd>());
        GetControl<Button>("HandBtn").onClick.AddListener(OnClickHandBtn);
        // On login, the nickname and avatar are refreshed.
        EventCenter.AddListener(EGameEvet.Login, InitView);
    }
    public override void InitModel()
    {
        UpdataView();
        SingLeton<WindowSys>.Instance.PlayAD();
        // The banner is shown one frame later, and DownArea is raised by the banner's height so
        // the banner does not cover the bottom buttons.
        SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(ShowAD());

    }
    IEnumerator ShowAD()
    {
        yield return null;
        DKAdUtils.BannerShow();
        Down4AD(DKAdUtils.GetBannerHeight());
    }
    void AniSideEdge(bool isview)
    {
        // The menu slides between two fixed local positions: shown at 570, hidden at 1077.
        var rightArea = SelfTransform.Find("MainPanel/RightArea");
        (isview ? rightArea.GetComponent<RectTransform>().DOLocalMoveX(570, 0.3f, true) :
        rightArea.GetComponent<RectTransform>().DOLocalMoveX(1077, 0.3f, true)).SetUpdate(true);

    }

    #region UpPrint
    void OnClickSetting()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<MusicSetWnd>();
    }

    void OnClickSign()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<SignWnd>();
    }

    void OnCliCkLucky()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<DialWnd>();
    }

    void OnClickTask()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<TaskWnd>();

    }
    void OnClickBank()
    {
        if (LanguageSys.isChineseVersion)
        {
            // The Chinese version goes through StateOpenWnd to a withdrawal window, and other
            // languages open the gold exchange window.
            MonoSingleton<GameControl>.Instance.StateOpenWnd(() => SingLeton<WindowSys>.Instance.OpenWnd<WithdrawaWnd>(), 2);
        }
        else
        {
            SingLeton<WindowSys>.Instance.OpenWnd<GoldExchangeWnd>();
        }
    }

    void OnClickInvite()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<RedEnvelopeWnd>();

    }
    #endregion

    #region DownPrint

    void OnClickChallengeBtn()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<ChallengeOpenWnd>();
        MonoSingleton<RedTest>.Instance.OnClickChanllenge(false);

    }
    void OnClickRankBtn()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<ShengYaWnd>();
    }

    void OnClickPyMecha()
    {

        var weapolevel = DataSys.MacheLevel();
        var action = new UnityEngine.Events.UnityAction(() =>
        {
            // Range with int bounds returns 1 to 14, so there is a 1 in 14 chance of offering
            // FreeUpWnd instead of adding the fighter and counting the purchase.
            if (UnityEngine.Random.Range(1, 15) == 2)
            {
                SingLeton<WindowSys>.Instance.OpenWnd<FreeUpWnd>();
                SingLeton<WindowSys>.Instance.GetWnd<FreeUpWnd>().GetLevel((uint)weapolevel);
            }
            else
            {
                MonoSingleton<GameControl>.Instance.AddFighter((uint)weapolevel);
                SingLeton<MainData>.Instance.GameData.byTimes[weapolevel]++;
            }

        });

        // The action is only passed to the By_Coin listener, together with the robot's cost, when
        // the package has an empty slot. Otherwise the click just refreshes the view.
        if (MonoSingleton<Package>.Instance.IsHavnullTrans4Package())
        {
            EventCenter.Broadcast<EBy_Glod, UnityEngine.Events.UnityAction, System.Numerics.BigInteger>(EGameEvet.By_Coin, EBy_Glod.E_ByMache, action, DataSys.GetRobot((uint)weapolevel).Spend);
        }

        UpdataView();
    }
    void OnClickBtnSpeed()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<TimeSpeedWnd>();

    }

    void OnClickShopBtn()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<ShopWnd>();
        MonoSingleton<UseTask>.Instance.BtnOnClick(TastType.E_DoubleSpeedTast);
    }
    void OnClickHandBtn()
    {

        MonoSingleton<GameControl>.Instance.StateOpenWnd(() => SingLeton<WindowSys>.Instance.OpenWnd<LogOutWnd>(), 2);
    }


    #endregion






    void UpdataView()
    {
        GetControl<Text>("dmdCoinTxt").text = BigIntegers.GetStr(new System.Numerics.BigInteger(SingLeton<MainData>.Instance.PlayerDataDmdCoin));
        GetControl<Text>("TxtCoin").text = BigIntegers.GetStr(SingLeton<MainData>.Instance.GameData.Glod);
        DataSys.GetRankSprite(GetControl<Text>("RankTxt"), GetControl<Image>("careericon"), GetControl<Text>("TxtCareer"));
        try
        {
            // Shows diamonds multiplied by the server's cash ratio, parsed culture-independently
            // and formatted to two decimals. For example, 150 diamonds at "0.01" gives 1.50.
            GetControl<Text>("MnyTxt").text = "可提现" + (SingLeton<MainData>.Instance.PlayerDataDmdCoin * float.Parse(MonoSingleton<NetSys>.Instance.userInfo.coincashratio, System.Globalization.CultureInfo.InvariantCulture)).ToString("f2") + "元";
        }
        catch (Exception e)
        {
            // Only a NullReferenceException, for example when userInfo is null, resets the label
            // to zero. Any other exception, such as a malformed ratio, leaves the previous text.
            if (e is NullReferenceException)
            {
                GetControl<Text>("MnyTxt").text = "可提现0.00元";
            }
        }
       
        uint weapode = (uint)DataSys.MacheLevel();
        // Reloads the icon only when the mecha level has changed since the last refresh.
        if (weapode != equipment)
        {
            equipment = weapode;
            GetControl<Image>("macheIcon").sprite = UnityEngine.Resources.Load<Sprite>("png/mecha-" + equipment);
        }

        GetControl<Text>("macheCoinTxt").text = BigIntegers.GetStr(DataSys.GetRobot(weapode).Spend);
        ShowAUTO();
        ShowSpeed();
    }

 

    /// <summary>
    /// Last mecha level whose icon was loaded. It starts at 0, so a first level of 0 keeps the
    /// prefab's sprite.
    /// </summary>
    uint equipment = 0;

    Transform _EffectAuto;

    Transform _EffectSpeed;

    void ShowAUTO()
    {
        if (_EffectAuto == null)
            _EffectAuto = SelfTransform.Find("MainPanel/DownArea/game-bottom-bg/AutoBtn/MainWndLight_BtnAUTO");
        // The effect shows while the end time from TimeSys.GetTime(2) is still in the future.
        // ShowSpeed applies the same test to GetTime(1).
        TimeSpan time = TimeSys.GetTime(2) - DateTime.Now;
        _EffectAuto.gameObject.SetActive(!(time <= TimeSpan.Zero));
    }

    void ShowSpeed()
    {
        if (_EffectSpeed == null)
            _EffectSpeed = SelfTransform.Find("MainPanel/DownArea/game-bottom-bg/BtnSpeed/MainWndLight_BtnSpeed");
        TimeSpan time = TimeSys.GetTime(1) - DateTime.Now;
        _EffectSpeed.gameObject.SetActive(!(time <= TimeSpan.Zero));
    }
    void InitView()
    {
     
        if (MonoSingleton<NetSys>.Instance.userInfo != null)
        {
            GetControl<Text>("lgTxt148").text = MonoSingleton<NetSys>.Instance.userInfo.nickname;
        }
        else
        {
         
            // Without user info, the localized string 148 is used instead of a nickname.
            GetControl<Text>("lgTxt148").text = LanguageSys.GetLanguage(148);
        }
        if (MonoSingleton<NetSys>.Instance.userInfo != null)
        {
            SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(MonoSingleton<NetTool>.Instance.GetImage(MonoSingleton<NetSys>.Instance.userInfo.avatarurl, GetControl<Image>("HandBtnNode")));
        }

    }
    void PlayWarning()
    {
        GetControl<Image>("Warning").transform.GetComponent<Animation>().Play();
    }
    public void Down4AD(float height)
    {
        this.GetControl<Image>("DownArea").gameObject.GetComponent<RectTransform>()
                         .anchoredPosition = new UnityEngine.Vector2(0, height);
    }

    protected override void SetWindow()
    {
        SelfTransform.SetParent(SingLeton<WindowSys>.Instance.Window);
        Time.timeScale = 1;
        var oldstate = SingLeton<WindowSys>.Instance.MapContorl;
        // Broadcasts only when the state actually changes. If it was already Event_Down, the map
        // is unlocked directly instead.
        SingLeton<WindowSys>.Instance.MapContorl = EGameEvet.Event_Down;

        if (oldstate != SingLeton<WindowSys>.Instance.MapContorl)
        {
            EventCenter.Broadcast(SingLeton<WindowSys>.Instance.MapContorl);
        }
        else
        {
            MonoSingleton<TestMap>.Instance.OpenLock();
        }
    }
    public override void SetView()
    {
        // Same timeScale reset as SetWindow, but parented under the View root and with no change
        // to map state.
        SelfTransform.SetParent(SingLeton<WindowSys>.Instance.View);
        Time.timeScale = 1;
    }










}
