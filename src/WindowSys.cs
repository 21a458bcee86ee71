/*
 * Holds the window registry and the three canvas containers, Tools, Window and View, that BaseWnd
 * reparents windows between. Init or ClearAllWndData must run before OpenWnd, since both create
 * the dictionaries and containers. OpenWnd creates one instance per window class and reuses it
 * afterwards. The class also carries a banner-ad hookup that hands the banner height to MainWnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 窗口系统的作用
/// 各个窗口间的关系：多窗口管理
/// </summary>
public class WindowSys : SingLeton<WindowSys>
{
    public Transform gamestart;
    public Transform Tools;
    public Transform Window;
    public Transform View;

    /// <summary>
    /// Keyed by typeof(T).Name, so a window is registered under its class name.
    /// </summary>
    public Dictionary<string, BaseWnd> _allWnds;

    /// <summary>
    /// OpenWnd sets a window's entry to true and BaseWnd.Close sets it to false.
    /// </summary>
    public Dictionary<BaseWnd, bool> dic_WindowIsShow;

    /// <summary>
    /// BaseWnd.SetWindow compares against this value and broadcasts only when it changes.
    /// </summary>
    public EGameEvet MapContorl;

    private Transform _canvasTransform;

    /// <summary>
    /// "Canvas" is searched by name only when none is cached. Earlier containers and windows stay
    /// in the scene; only the references and dictionaries are replaced.
    /// </summary>
    public void ClearAllWndData() {
        if (_canvasTransform == null)
        {
            _canvasTransform = GameObject.Find("Canvas").transform;
        }
        _allWnds = new Dictionary<string, BaseWnd>();
        dic_WindowIsShow = new Dictionary<BaseWnd, bool>();
        GameObject tool = new GameObject();
        tool.name = "Tools";
        Tools = tool.transform;
        tool.transform.SetParent(_canvasTransform, false);

        GameObject window = new GameObject();
        window.name = "Window";
        Window = window.transform;
        window.transform.SetParent(_canvasTransform, false);

        // View is created last, so it is the last sibling and draws above Tools and Window.
        GameObject view = new GameObject();
        view.name = "View";

        view.transform.SetParent(_canvasTransform, false);
        View = view.transform;
      
    }

    /// <summary>
    /// Same setup as ClearAllWndData, but with a canvas passed in by the caller.
    /// </summary>
    public void Init(Transform canvasTransform)
    {
        _canvasTransform = canvasTransform;
        _allWnds = new Dictionary<string, BaseWnd>();
        dic_WindowIsShow = new Dictionary<BaseWnd, bool>();
		
		GameObject tool = new GameObject();
        tool.name = "Tools";
        Tools = tool.transform;
        tool.transform.SetParent(_canvasTransform,false);
        
        GameObject window = new GameObject();
        window.name = "Window";
        Window = window.transform;
        window.transform.SetParent(_canvasTransform, false);
        
        GameObject view = new GameObject();
        view.name = "View";
        view.transform.SetParent(_canvasTransform, false);
        View = view.transform;
    }

    public bool IsonShowView(int n) {
        if (View.childCount == n) {
            return true;
        }

        return false;
    }


    /// <summary>
    /// A new window goes through CreateWnd, which also places it in View and pauses time. It is
    /// then initialised, registered, and InitModel runs. An existing window is only reopened and
    /// refreshed.
    /// </summary>
    public void OpenWnd<T>() where T : BaseWnd, new()
    {
        string wndName = typeof(T).Name;
        if (_allWnds.ContainsKey(wndName))
        {
            _allWnds[wndName].Open();
            _allWnds[wndName].InitModel();
            SingLeton<WindowSys>.Instance.dic_WindowIsShow[_allWnds[wndName]] = true;
        }
        else
        {
            T wnd = new T();
            wnd.CreateWnd(wndName, _canvasTransform);
            wnd.InitContorl();
            wnd.Initial();
            _allWnds.Add(wndName, wnd);
            wnd.InitModel();
            if (!SingLeton<WindowSys>.Instance.dic_WindowIsShow.ContainsKey(wnd))
            {
                SingLeton<WindowSys>.Instance.dic_WindowIsShow.Add(wnd, true);
            }
            IsonShowView(1);
        }
    }

    /// <summary>
    /// Returns null for a window class that was never opened.
    /// </summary>
    public T GetWnd<T>() where T : BaseWnd
    {
        string wndName = typeof(T).Name;
        if (_allWnds.ContainsKey(wndName))
        {
            return _allWnds[wndName] as T;
        }
        return null;

    }

    /// <summary>
    /// OpenWnd runs first so that the TipsWnd exists before SetTips.
    /// </summary>
    public void OpenTips(string  Str) {
        SingLeton<WindowSys>.Instance.OpenWnd<TipsWnd>();
        SingLeton<WindowSys>.Instance.GetWnd<TipsWnd>().SetTips(Str);
    }
  
    public void OpenTips(TipsType tips)
    {
        SingLeton<WindowSys>.Instance.OpenWnd<TipsWnd>();
        SingLeton<WindowSys>.Instance.GetWnd<TipsWnd>().SetTips(tips);
    }

    public void PlayAD()
    {
        // Subscribes before the load so the received callback is not missed, dropping the handler
        // of an earlier call. The banner height is handed to the main window.
        DKListener.BannerReceivedEvent -= listener;
        listener = new DKListener.BannerReceivedHandler(ShowBannerAD);

        DKListener.BannerReceivedEvent += listener;

        DKAdUtils.BannerLoad(true, 0);
    }
    /// <summary>
    /// Kept so the next PlayAD can remove the previous subscription.
    /// </summary>
    DKListener.BannerReceivedHandler listener;
    /// <summary>
    /// Needs MainWnd to be already registered, since GetWnd returns null otherwise.
    /// </summary>
    void ShowBannerAD() {
        SingLeton<WindowSys>.Instance.GetWnd<MainWnd>().Down4AD(DKAdUtils.GetBannerHeight());
    }


    /// <summary>
    /// Forwards evt to GameControl.StateOpenWnd with the fixed argument 2.
    /// </summary>
    public void GetDmdButUserState(Action evt) {
        MonoSingleton<GameControl>.Instance.StateOpenWnd(evt,2);
    }

}
