/*
 * Windows are plain objects that each wrap an instance of a prefab loaded from Resources under
 * "Prefabs/UI/". A window is shown or hidden by moving it between the View, Window and Tools
 * containers that WindowSys keeps, and by shifting its anchored position. Entering View pauses the
 * game through Time.timeScale, and SetWindow restores the time scale on close. InitContorl gathers
 * the child UI components into a dictionary keyed by object name; GetControl and the language fill
 * read that dictionary. PlayAvdeo and PlayAD run a rewarded video and invoke the success action
 * only on a result of 0.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Subclasses supply Initial and InitModel. On a window's first open, WindowSys.OpenWnd calls
/// CreateWnd, InitContorl, Initial and then InitModel; on later opens it calls Open and then
/// InitModel.
/// </summary>
public abstract class BaseWnd
{
    public Transform SelfTransform { get; private set; }

    private UnityEngine.UI.Button Thisbutton;


    /// <summary>
    /// Each key holds a list because several components, such as a Button and an Image on one
    /// object, or several objects can share a name. FindControl fills it, DestoryBaseWnd empties it
    /// and Destroy sets it to null.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<UnityEngine.EventSystems.UIBehaviour>> controls = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<UnityEngine.EventSystems.UIBehaviour>>();

    /// <summary>
    /// Marker substring in a Text control's name; what is left after removing it is parsed as a
    /// language id.
    /// </summary>
    private string lgTxt = "lgTxt";

    /// <summary>
    /// Kept so PlayAD can unsubscribe the same delegate that PlayAvdeo subscribed.
    /// </summary>
    protected DKListener.VideoAdsCompletedHandler adCompletedHandler;

    protected System.Action adAction;

    /// <summary>
    /// If loading or instantiating fails, the error is logged and rethrown, so SetView never runs
    /// on a missing transform.
    /// </summary>
    public void CreateWnd(string wndName, Transform canvasTransform)
    {
        try
        {
            GameObject wndPrefanb = Resources.Load<GameObject>("Prefabs/UI/" + wndName);
            // Unity names the instance after the prefab with "(Clone)" appended, and SetWindow
            // relies on that when it looks for "MainWnd(Clone)".
            GameObject wnd = GameObject.Instantiate(wndPrefanb);

            SelfTransform = wnd.transform;

            SelfTransform.SetParent(canvasTransform, false);
            wndPrefanb.name = wndName;
        }
        catch (System.Exception ex)
        {
            Debug.LogError("不存在UI窗口预制体文件夹Prefabs/UI/");
            throw;
        }

        SetView();

    }

    /// <summary>
    /// Undoes the off-screen offset that Close applies, then moves the window back into View, which
    /// pauses time again.
    /// </summary>
    public void Open()
    {
        SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_OpenWnd, false);
        SelfTransform.gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        SetView();
    }
  
    /// <summary>
    /// The window stays active and only moves to (9999, 9999). It is marked as not shown, and
    /// SetWindow then reparents it and decides how time resumes.
    /// </summary>
    public virtual void Close()
    {
        SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_Close,false);
        SelfTransform.gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(9999, 9999);
        SingLeton<WindowSys>.Instance.dic_WindowIsShow[this]=false;
        SetWindow();
    }

    /// <summary>
    /// After this the instance has no transform and no controls.
    /// </summary>
    public void Destroy() {
        GameObject.Destroy(SelfTransform.gameObject);
        SelfTransform = null;
        controls = null;
    }

    public void ButtonSound() {
        SingLeton<MusicMgr>.Instance.PlaySound("U.I. Sound 19", false);
    }
    public void ToggleSound() {
        SingLeton<MusicMgr>.Instance.PlaySound("toggleon", false);
    }
    
    public void OnClickBtn() {
       
    }

    /// <summary>
    /// Looks up the named child through GlobalMonoMgr and wires call to its Button. Each call adds
    /// one more listener, so wiring the same control twice runs call twice per click. Thisbutton
    /// holds the most recently wired button.
    /// </summary>
    protected UnityEngine.UI.Button SetAddListenerContorl(string contorlName, UnityAction call)
    {
         Thisbutton = SingLeton<GlobalMonoMgr>.Instance.GetTransform(SelfTransform, contorlName).GetComponent<Button>();
        Thisbutton.onClick.AddListener(() =>
        {
          call();

        });

        return Thisbutton;
    }

    /// <summary>
    /// Finds the named child the same way and returns its component of type T.
    /// </summary>
    protected T FindClid<T>(string contorlName, T args)
    {
        return SingLeton<GlobalMonoMgr>.Instance.GetTransform(SelfTransform, contorlName).GetComponent<T>();


    }

    protected void InitTrans()
    {
        SelfTransform.localPosition = Vector3.zero;
        SelfTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// Moves the window out of View. When only the main window is left in View, play resumes.
    /// MapContorl becomes Event_Down, and it is broadcast only if it changed; otherwise the map is
    /// unlocked. While other windows remain, time goes back to what it was before this one opened.
    /// </summary>
    protected virtual void SetWindow()
    {
        SelfTransform.SetParent(SingLeton<WindowSys>.Instance.Window);

        Transform view = SingLeton<WindowSys>.Instance.View;
        // The reparent above runs first, so this window is no longer counted. With MainWnd and
        // ShopWnd in View, closing ShopWnd leaves a count of 1, and play resumes.
        if (view.childCount == 1 && view.GetChild(0).name == "MainWnd(Clone)")
        {


            Time.timeScale = 1;
            EGameEvet oldEvent = SingLeton<WindowSys>.Instance.MapContorl;
            SingLeton<WindowSys>.Instance.MapContorl = EGameEvet.Event_Down;
            if (oldEvent != SingLeton<WindowSys>.Instance.MapContorl)
            {

                EventCenter.Broadcast(SingLeton<WindowSys>.Instance.MapContorl);
            }
            else
            {
                MonoSingleton<TestMap>.Instance.OpenLock();
            }
        }
        else
        {
            // Other windows remain in View: time goes back to what it was when this window paused it.
            Time.timeScale = timeScaleBefore;
        }



    }
    /// <summary>
    /// The time scale this window found when it went into View.
    /// </summary>
    private float timeScaleBefore = 1;
    /// <summary>
    /// timeScaleBefore is recorded only when the window comes from outside View. A second SetView
    /// while it is already in View therefore keeps the earlier value, for example 1, instead of the
    /// 0 it set itself.
    /// </summary>
    public virtual void SetView() {
        if (SelfTransform.parent != SingLeton<WindowSys>.Instance.View)
            timeScaleBefore = Time.timeScale;
        SelfTransform.SetParent(SingLeton<WindowSys>.Instance.View);
        Time.timeScale = 0;

    }

    /// <summary>
    /// Reparents the window to Tools without touching Time.timeScale.
    /// </summary>
    public void SetTools()
    {
        SelfTransform.SetParent(SingLeton<WindowSys>.Instance.Tools);

    }


    public abstract void Initial();
    /// <summary>
    /// 初始化UI控件，各个控件类型都可以通过字典取了
    /// 一定要先调用父类方法把控件存进字典里面
    /// </summary>
    public virtual void InitContorl()
    {
        FindControl<Button>();
        FindControl<Image>();
        FindControl<Toggle>();
        FindControl<InputField>();
        FindControl<Text>();
        FindControl<ToggleGroup>();
        FindControl<Scrollbar>();
        FindControl<Slider>();

        SetLanguage();
    }
    /// <summary>
    /// Returns the first component under that name that is of type T. It returns null if the name
    /// is absent or no entry matches. An exception is logged and also yields null. Names are
    /// compared as they are now, so an object renamed after InitContorl no longer matches.
    /// </summary>
    public T GetControl<T>(string name) where T : UIBehaviour
    {
        T target=null;
        try
        {

            if (controls.ContainsKey(name))
            {
                for (int i = 0; i < controls[name].Count; i++)
                {
                    if (controls[name][i].gameObject.name == name && controls[name][i] is T)
                    {
                        target = controls[name][i] as T;
                        break;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
           Debug.Log(ex.Message);
        }
        return target;
    }
    //获取子transform里面的组件控件，完全可以获取所有控件
    private void FindControl<T>() where T : UIBehaviour
    {
        // This overload skips inactive children, so controls hidden at init time are not
        // registered.
        T[] controlsTemp = SelfTransform.GetComponentsInChildren<T>();
        for (int i = 0; i < controlsTemp.Length; i++)
        {
            if (!controls.ContainsKey(controlsTemp[i].gameObject.name))
            {
                controls.Add(controlsTemp[i].gameObject.name, new System.Collections.Generic.List<UIBehaviour> { controlsTemp[i] });
            }
            else
            {
                controls[controlsTemp[i].gameObject.name].Add(controlsTemp[i]);
            }
        }
    }
    /// <summary>
    /// The name test ignores case but Replace does not. "lgTxt12" becomes "12" and gets text id 12,
    /// while "LGTXT12" passes IndexOf, stays unchanged and fails TryParse, so it is skipped.
    /// </summary>
    private void SetLanguage()
    {
        foreach (var temp in controls)
        {
            int id;
            if ((temp.Key.IndexOf(lgTxt, System.StringComparison.OrdinalIgnoreCase)) >= 0 && int.TryParse(temp.Key.Replace(lgTxt, ""), out id))
            {
                GetControl<Text>(temp.Key).text = LanguageSys.GetLanguage(id);
            }
        }
    }
    /// <summary>
    /// Replaces the dictionary with an empty one so that a later InitContorl starts fresh.
    /// </summary>
    public void DestoryBaseWnd()
    {
        controls = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<UIBehaviour>>();
    }

    public abstract void InitModel();

    protected void PlayDmdAni() { 
    
    
    
    }

    protected void PlayCoinAni() {



    }

    protected void PlayTxtAni(string str) {





    }


    /// <summary>
    /// adAction is overwritten on each call. When no video is ready, a load starts, tip 176 is
    /// shown, falseAct runs and the listener is removed at once, so trueAct cannot run for this
    /// request.
    /// </summary>
    public virtual void PlayAvdeo(System.Action trueAct,System.Action falseAct=null) {

        adAction = trueAct;

        DKListener.VideoAdsCompletedHandler listener = new DKListener.VideoAdsCompletedHandler(PlayAD);

        // Subscribes before Show so the completion callback is not missed. The handler is kept in
        // adCompletedHandler so PlayAD can remove it.
        DKListener.VideoAdsCompletedEvent += listener;
        adCompletedHandler = listener;

        if (DKVideoAds.IsReady())
        {
            DKVideoAds.Show();
            listener = null;
        }
        else
        {
            DKVideoAds.Load();
            SingLeton<WindowSys>.Instance.OpenTips(LanguageSys.GetLanguage(176));
            if (falseAct != null)
            {
                falseAct();
            }
            DKListener.VideoAdsCompletedEvent -= listener;
            listener = null;
        }

    }

    /// <summary>
    /// The handler is removed in both branches, so one subscription serves one video. Only a result
    /// of 0 runs adAction; any other value only unsubscribes.
    /// </summary>
    private void PlayAD(int i) {
        if (i == 0)
        {
            DKListener.VideoAdsCompletedEvent -= adCompletedHandler;
            adAction();
        }
        else {
            DKListener.VideoAdsCompletedEvent -= adCompletedHandler;
        }
    }
}

/// <summary>
/// Minimal window with empty Initial and InitModel.
/// </summary>
public class TemplateWindow : BaseWnd {
    public override void Initial() {

    }

    public override void InitModel() {
    }

}
