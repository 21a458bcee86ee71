/*
 * Drives the task and achievement window: six tasks with goto and claim buttons, eight levelled
 * achievements, and a reward box for each list. Initial wires every button once; InitModel and
 * Achievement redraw all rows from taskProgress and achievemtps in GameData. Each claim handler
 * writes to GameData and then redraws, and each redraw adds or removes the box listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Toggle>("TglAchievement").onValueChanged.AddListener(ViewAchievement);
        GetControl<Toggle>("TglTask").onValueChanged.AddListener(ViewTask);
        sVTask = SelfTransform.Find("MainPanel/SVTask");
        sVAchievement = SelfTransform.Find("MainPanel/SVAchievement");
        //任务跳转
        GetControl<Button>("Btn2Goto1").onClick.AddListener(() => { Close(); SingLeton<WindowSys>.Instance.OpenWnd<SignWnd>(); });
        GetControl<Button>("Btn2Goto2").onClick.AddListener(() => { Close(); SingLeton<WindowSys>.Instance.OpenWnd<DialWnd>(); });
        GetControl<Button>("Btn2Goto3").onClick.AddListener(() => { Close(); SingLeton<WindowSys>.Instance.OpenWnd<RedEnvelopeWnd>(); });
        GetControl<Button>("Btn2Goto4").onClick.AddListener(() => { Close(); SingLeton<WindowSys>.Instance.OpenWnd<ShopWnd>(); });
        GetControl<Button>("Btn2Goto5").onClick.AddListener(() => { Close(); SingLeton<WindowSys>.Instance.OpenWnd<AutomaticWnd>(); });
        GetControl<Button>("Btn2Goto6").onClick.AddListener(() => { Close(); SingLeton<WindowSys>.Instance.OpenWnd<TimeSpeedWnd>(); });

        //成就
        for (int i = 1; i <= 8; i++)
        {
            // A copy of the loop variable, because a lambda capturing i would see the value i
            // holds after the loop, which is 9.
            int n = i;
            SetAchievementMax(i, true);
            SelfTransform.Find(achievementPath + i + "/Button").GetComponent<Button>().onClick.AddListener(()=> { EventAchievement(n); });
        }
        ViewAchievement(false);
        ViewTask(true);
        EventOnClick();
    }
    string achievementPath = "MainPanel/SVAchievement/Viewport/Content/Achievement";
    /// <summary>
    /// The second argument of each UpdataViewTask call is that task's target count; tasks 1 to 6
    /// need 1, 1, 1, 20, 3 and 3.
    /// </summary>
    public override void InitModel()
    {
        //任务
        UpdataViewTask(1, 1);
        UpdataViewTask(2, 1);
        UpdataViewTask(3, 1);
        UpdataViewTask(4, 20);
        UpdataViewTask(5, 3);
        UpdataViewTask(6, 3);
        TaskMaxSlider();
        //成就
        Achievement();
    }
    Transform sVTask;
    Transform sVAchievement;
    void ViewAchievement(bool ison)
    {
        sVAchievement.gameObject.SetActive(ison);
    }
    void ViewTask(bool ison)
    {
        sVTask.gameObject.SetActive(ison);
    }



    /// <summary>
    /// A taskProgress entry of -1 marks a claimed task; any other value is the count so far. Claim
    /// shows once current reaches progress, goto while 0 ≤ current &lt; progress, the done mark at
    /// -1. Example: task 4 with current 7 shows goto, slider 0.35 and text "7/20".
    /// </summary>
    void UpdataViewTask(int index, int progress)
    {
        //是否领取 进度
        int current = SingLeton<MainData>.Instance.GameData.taskProgress[index - 1];
        SetBtnGetAward(index, current >= progress);
        SetTaskGoto(index, (current < progress) && (current > -1));
        SetTrue2Dask(index, current == -1);
        // A claimed task shows a full slider and the target over itself, such as "3/3".
        if (current == -1)
        {
            GetControl<Slider>("Slider" + index).transform.Find("BackGroundTxt").GetComponent<Text>().text = progress + "/" + progress;
            GetControl<Slider>("Slider" + index).value = 1;
            return;
        }
        GetControl<Slider>("Slider" + index).value = (float)current / progress;
        GetControl<Slider>("Slider" + index).transform.Find("BackGroundTxt").GetComponent<Text>().text = current + "/" + progress; ;

    }
    /// <summary>
    /// Counts claimed tasks among the six; with 4 claimed the bar fills to 4/6 ≈ 0.67. The box only
    /// takes clicks and animates when all six are claimed and BoxIson is still false.
    /// </summary>
    void TaskMaxSlider()
    {
        int Max = 0;
        for (int i = 0; i < 6; i++)
        {
            if (SingLeton<MainData>.Instance.GameData.taskProgress[i] == -1)
                Max++;
        }

        GetControl<Image>("TaskSlider").fillAmount = Max / 6f;

        if (Max == 6 && SingLeton<MainData>.Instance.GameData.BoxIson == false)
        {
            // Removed first, so refreshing the window again does not stack the reward on one click.
            GetControl<Button>("TaskMaxBox").onClick.RemoveListener(OnClickEventGetMaxD);
            GetControl<Button>("TaskMaxBox").onClick.AddListener(OnClickEventGetMaxD);
            GetControl<Image>("TaskMaxBox").gameObject.GetComponent<Animator>().SetBool("PlayAni", true);
        }
        else
        {

            GetControl<Button>("TaskMaxBox").onClick.RemoveListener(OnClickEventGetMaxD);
            GetControl<Image>("TaskMaxBox").gameObject.GetComponent<Animator>().SetBool("PlayAni", false);

        }
    }

    /// <summary>
    /// Setting BoxIson before the redraw makes TaskMaxSlider take the else branch, which removes
    /// this listener and stops the animation, so further clicks on the box do nothing.
    /// </summary>
    void OnClickEventGetMaxD()
    {
        MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Dmd, SelfTransform, 500);
        SingLeton<MainData>.Instance.GameData.BoxIson = true;
        this.InitModel();
    }
    void EventOnClick()
    {
        for (int i = 1; i < 7; i++)
        {
            int n = i;
            GetControl<Button>("BtnGetAward" + i).onClick.AddListener(() => { GetDiamond(n); });

        }
    }
    /// <summary>
    /// Writing -1 marks task n claimed; the InitModel redraw then shows its done mark and counts it
    /// toward the box bar.
    /// </summary>
    void GetDiamond(int n)
    {
        MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Dmd, SelfTransform, 100);
        SingLeton<MainData>.Instance.GameData.taskProgress[n - 1] = -1;
        this.InitModel();
    }
    void SetTaskGoto(int index, bool ison)
    {
        GetControl<Button>("Btn2Goto" + index).gameObject.SetActive(ison);
    }
    void SetBtnGetAward(int index, bool ison)
    {
        GetControl<Button>("BtnGetAward" + index).gameObject.SetActive(ison);
    }
    void SetTrue2Dask(int index, bool ison)
    {
        GetControl<Image>("True2Dask" + index).gameObject.SetActive(ison);
    }

    /// <summary>
    /// true shows FalseArea and hides TrueArea; false does the reverse. Achievement passes true
    /// once a row's level is past its maxLevel.
    /// </summary>
    void SetAchievementMax(int index, bool ison)
    {
        GetControl<Image>("Achievement" + index).transform.Find("TrueArea").gameObject.SetActive(!ison);
        GetControl<Image>("Achievement" + index).transform.Find("FalseArea").gameObject.SetActive(ison);
    }
    /// <summary>
    /// ison shows the slider and hides the claim button, false the reverse; allfalse then hides
    /// both whatever ison was.
    /// </summary>
    void SetAchievementBtnAndSilder(int index, bool ison, bool allfalse = false)
    {
        SelfTransform.Find("MainPanel/SVAchievement/Viewport/Content/Achievement" + index + "/Slider").gameObject.SetActive(ison);
        SelfTransform.Find("MainPanel/SVAchievement/Viewport/Content/Achievement" + index + "/Button").gameObject.SetActive(!ison);
        if (allfalse)
        {
            SelfTransform.Find("MainPanel/SVAchievement/Viewport/Content/Achievement" + index + "/Slider").gameObject.SetActive(false);
            SelfTransform.Find("MainPanel/SVAchievement/Viewport/Content/Achievement" + index + "/Button").gameObject.SetActive(false);
        }
    }
    void SetAchievementStr(int index, string str)
    {
        GetControl<Text>("TaskTxt" + index).text = str;
    }
    /// <summary>
    /// Redraws each of the eight achievement rows from its achievemtps entry, using DataSys for the
    /// row text, the target Max, the highest level and the reward for the current level, then
    /// refreshes the box bar.
    /// </summary>
    void Achievement()
    {
        for (int i = 1; i < 9; i++)
        {

            Achievemt achievemtSole = SingLeton<MainData>.Instance.GameData.achievemtps[i - 1];
            SelfTransform.Find("MainPanel/SVAchievement/Viewport/Content/Achievement" + i + "/JBBG/TxtIndex").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("png/window-task-cup-" + achievemtSole.achilevel);//杯子图片
            int maxLevel;
            int diamond;
            int power;
            bool ack;
            string Strtask;
            int Max;
            Strtask = DataSys.SetAchievementsilder(i, achievemtSole.achilevel, out Max, out maxLevel, out ack);
            SetAchievementMax(i, maxLevel < achievemtSole.achilevel);
            DataSys.AchievenmtGetD(i, achievemtSole.achilevel, out diamond, out power);//奖励数量
            SelfTransform.Find("MainPanel/SVAchievement/Viewport/Content/Achievement" + i + "/TrueArea/CoinTxtGroup/CoinTxt").GetComponent<Text>().text = "x" + diamond.ToString();//完成奖励碎片数量钻石数量
            SelfTransform.Find("MainPanel/SVAchievement/Viewport/Content/Achievement" + i + "/TrueArea/SuperTxtGroup/SuperTxt").GetComponent<Text>().text = "x" + power.ToString();//完成奖励碎片数量钻石数量
            // A number of -1 never counts as unfinished, so such a row shows its claim button.
            // Example: number 3 with Max 10 is unfinished, so the slider shows 0.3 and "3/10";
            // number 10 hides the slider and shows the button.
            bool unfinished = achievemtSole.number < Max && !(achievemtSole.number == -1);//成就是否未完成
            SetAchievementBtnAndSilder(i, unfinished);//此处设定 成就未完成
            // Past the last level the row gets neither slider nor button.
            if (maxLevel < achievemtSole.achilevel)//成就全部完成
            {
                SetAchievementBtnAndSilder(i, true, true);
                SetAchievementStr(i, Strtask);
            }
            else
            {
                SetAchievementStr(i, Strtask);
            }
            SelfTransform.Find("MainPanel/SVAchievement/Viewport/Content/Achievement" + i + "/Slider").GetComponent<Slider>().value = (float)achievemtSole.number / Max;//Slidet 当前数值
            SelfTransform.Find("MainPanel/SVAchievement/Viewport/Content/Achievement" + i + "/Slider/AchievementNumber").GetComponent<Text>().text = achievemtSole.number.ToString() + "/" + Max.ToString();//Slidet UI
        }
        PowerSliderView();
    }
    /// <summary>
    /// The reward is read for the current level before the level is raised, so it pays for the
    /// level just finished. The row is redrawn at once with number reset to 0; power is added to
    /// PowerCoin only when the fly animation calls back, followed by another redraw.
    /// </summary>
    void EventAchievement(int n)
    {
        int power;
        int diamond;
        DataSys.AchievenmtGetD(n, SingLeton<MainData>.Instance.GameData.achievemtps[n - 1].achilevel, out diamond, out power);//奖励数量
        MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Dmd, SelfTransform, diamond);
        SingLeton<MainData>.Instance.GameData.achievemtps[n - 1].number = 0;
        SingLeton<MainData>.Instance.GameData.achievemtps[n - 1].achilevel = SingLeton<MainData>.Instance.GameData.achievemtps[n - 1].achilevel + 1;

        Achievement();
        // The animation flies from this row's power coin to a box found by an absolute scene path,
        // which only resolves while this window sits under Canvas/View with the name
        // TaskWnd(Clone).
        MonoSingleton<Package>.Instance.FlyCoinAni(SelfTransform.Find("MainPanel/SVAchievement/Viewport/Content/Achievement" + n + "/TrueArea/SuperTxtGroup/SuperTxt/CoinBG").transform,
                Resources.Load<GameObject>("Prefabs/UIObj/PowerIcon"),
                    "Canvas/View/TaskWnd(Clone)/MainPanel/SVAchievement/AchievementMaxSlider/AchievementMaxBox", 1, () =>
                     {
                         SingLeton<MainData>.Instance.GameData.PowerCoin = SingLeton<MainData>.Instance.GameData.PowerCoin + power;
                         Achievement();
                     });
    }
    /// <summary>
    /// DataSys supplies the bar fill; only a completely full bar, fill exactly 1, makes the box
    /// clickable and animated.
    /// </summary>
    void PowerSliderView()
    {
        float fill;
        int next;
        DataSys.AchievementNeedData(out fill, out next);
        GetControl<Image>("AchievementSlider").fillAmount = fill;
        if (fill == 1)
        {
            GetControl<Button>("AchievementMaxBox").onClick.RemoveListener(EventAchiBox);
            GetControl<Button>("AchievementMaxBox").onClick.AddListener(EventAchiBox);
            GetControl<Image>("AchievementMaxBox").gameObject.GetComponent<Animator>().SetBool("PlayAni", true);

        }

        else
        {
            // This clears every listener on the box, not just EventAchiBox.
            GetControl<Button>("AchievementMaxBox").onClick.RemoveAllListeners();
            GetControl<Image>("AchievementMaxBox").gameObject.GetComponent<Animator>().SetBool("PlayAni", false);
        }

    }

    /// <summary>
    /// DataSys.GetAchievementBox handles the box, and the redraws that follow pick up its result,
    /// including the bar fill that decides whether the box stays clickable.
    /// </summary>
    void EventAchiBox()
    {
        DataSys.GetAchievementBox();
        Achievement();
        InitModel();
    }
}
