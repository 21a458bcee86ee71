/*
 * Bootstraps the game once at scene start. Awake checks the network, sets the language,
 * initialises data, starts background music and prepares the window system on the "Canvas" object.
 * Start then chooses the first windows. When the language check and WeChat availability both pass,
 * NetStatus receives two callbacks: one resumes from a saved "usercode" or opens the creation
 * window, the other opens the offline windows. The object survives scene loads.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameStart : MonoBehaviour
{
    Transform _canvastrans;

    void Awake()
    {
        MonoSingleton<NetSys>.Instance.NetStatus();

        LanguageSys.CheckAndSetUserLanguageBool();
        SingLeton<MainData>.Instance.InitData();
        SingLeton<MusicMgr>.Instance.PlayBkMusic(MusicStr.BK_bgm);
        //初始化
        SingLeton<MusicMgr>.Instance.Init();
        // StartGame runs inside Awake so WindowSys has its canvas before Start opens any window.
        StartGame();
    }


    void Start()
    {
        if (LanguageSys.CheckAndSetUserLanguageBool() && DKWeChatUtils.Available())
        {
            MonoSingleton<NetSys>.Instance.NetStatus(OpenGameCreatWnd, NoGameCreatWnd);
        }
        else
        {
            SingLeton<WindowSys>.Instance.OpenWnd<MainWnd>();
            SingLeton<WindowSys>.Instance.OpenWnd<OffLineWnd>();
            MonoSingleton<NetSys>.Instance.Init();
        }
        // Keeps this bootstrap object, and the callbacks handed to NetSys, alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);
    }
    void OpenGameCreatWnd()
    {

        // A stored "usercode" skips creation: the code goes to NetSys before GetData2Load so the
        // load uses it.
        if (PlayerPrefs.HasKey("usercode"))
        {
            MonoSingleton<NetSys>.Instance.code = PlayerPrefs.GetString("usercode");
            MonoSingleton<NetSys>.Instance.GetData2Load();
        }
        else
            SingLeton<WindowSys>.Instance.OpenWnd<GameCreatWnd>();
    }
    void NoGameCreatWnd()
    {
        SingLeton<WindowSys>.Instance.OpenWnd<MainWnd>();
        SingLeton<WindowSys>.Instance.OpenWnd<OffLineWnd>();
        MonoSingleton<NetSys>.Instance.Init();
    }
    void StartLoadGame()
    {
        if (PlayerPrefs.HasKey("usercode"))
        {
            MonoSingleton<NetSys>.Instance.code = PlayerPrefs.GetString("usercode");
            MonoSingleton<NetSys>.Instance.GetData2Load();
        }
    }



    //开始游戏
    public void StartGame()
    {
        if (_canvastrans == null)
        {
            _canvastrans = GameObject.Find("Canvas").transform;
        }
        SingLeton<WindowSys>.Instance.Init(_canvastrans);
        Timer.Init();
        // Keeps the game running when unfocused and stops the screen from dimming during play.
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DKVideoAds.Load();
    }
}
