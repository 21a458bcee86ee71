/*
 * Logs the player out and returns the game to its first scene. LogOut() first broadcasts the exit
 * from a challenge and then tears down shared state: timers, coroutines, event listeners, the
 * package, pooled objects, enemies and window data. After that, OpenGameStart() reloads the scene,
 * clears network, diamond and saved-login data, waits, and opens the creation window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogOutWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<UnityEngine.UI.Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<UnityEngine.UI.Button>("Btn").onClick.AddListener(LogOut);
    }
    public override void InitModel()
    {
    }
    void LogOut()
    {
        // Must come before ClearAllListener, or nothing would be subscribed to receive it.
        EventCenter.Broadcast(EGameEvet.OutChallengeGame);
        Timer.ClearTimeData();
        SingLeton<GlobalMonoMgr>.Instance.StopAllCoroutines();
        EventCenter.ClearAllListener();
        MonoSingleton<Package>.ClearDestroy();
        GameObjectManager.CleanPool();
        SingLeton<Map>.Instance.DestoryAllEnemy();
        SingLeton<WindowSys>.Instance.ClearAllWndData();
        // Starts on GlobalMonoMgr after StopAllCoroutines, so this coroutine is not stopped along
        // with the others.
        SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(OpenGameStart());
    }
    IEnumerator OpenGameStart()
    {

        SceneManager.LoadScene(0);
        Timer.ClearTimeData();
        MonoSingleton<NetSys>.Instance.ClearNetInfo();
        SingLeton<MainData>.Instance.ClearDataDmd();
        PlayerPrefs.DeleteKey("usercode");
        // The real-time wait spans the scene reload, which Unity finishes on a later frame, and it
        // still counts while timeScale is zero.
        yield return new WaitForSecondsRealtime(1);

        DKAdUtils.BannerHide();
        SingLeton<WindowSys>.Instance.OpenWnd<GameCreatWnd>();
    }
}
