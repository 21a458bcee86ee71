using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The rules under the challenge mode: the progress labels, the MaxLevel gate on the level list, a challenge lost and
// won, the gun stopping with its window.
[Collection("game")]
public class ChallengeRules : IDisposable
{
    static WindowSys W => SingLeton<WindowSys>.Instance;

    static void Data(int progress, uint maxLevel)
    {
        PlayerData d = new PlayerData();
        d.ChallengeProgress = progress;
        d.MaxLevel = maxLevel;
        SingLeton<MainData>.Instance.GameData = d;
    }

    readonly GameObject canvas, cam;
    readonly object[] saved;
    readonly Sprite[] shots = SingLeton<MainData>.Instance.bulletSpr;
    static readonly FieldInfo[] state = new[] { "_allWnds", "dic_WindowIsShow", "Tools", "Window", "View", "MapContorl", "_canvasTransform" }
        .Select(n => typeof(WindowSys).GetField(n, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)).ToArray();

    // The start's canvas and camera, with the window layers on it.
    public ChallengeRules()
    {
        saved = state.Select(f => f.GetValue(W)).ToArray();
        canvas = Program.BuildCanvasAndCamera();
        cam = GameObject.Find("Main Camera");
        W.Init(canvas.transform);
    }

    public void Dispose()
    {
        MyFinger.Fingers[0].id = -1;
        ChallengeGameWnd game = W.GetWnd<ChallengeGameWnd>();
        if (game != null)
            EventCenter.RemoveListener(EGameEvet.Warning2, (EventCenter.CallBack)Delegate.CreateDelegate(typeof(EventCenter.CallBack), game, "PlayWarning"));
        Object.Destroy(canvas);
        Object.Destroy(cam);
        GameFixture.Frames(1);
        for (int i = 0; i < state.Length; i++) state[i].SetValue(W, saved[i]);
        Time.timeScale = 1;
        SingLeton<MainData>.Instance.GameData = new PlayerData();
        SingLeton<MainData>.Instance.bulletSpr = shots;
    }

    static Transform Wnd(string name) => W.View.Find(name + "(Clone)");

    static string Tip() => (Wnd("TipsWnd") ?? W.Window.Find("TipsWnd(Clone)")).Find("TipsTxt").GetComponent<Text>().text;

    // Reopens the list; the old boxes go at the end of the frame.
    static void List()
    {
        W.OpenWnd<ChallengeOpenWnd2>();
        GameFixture.Frames(1);
    }

    // Each cell of the list: '.' empty, 'I' a past level, 'B' the level to play; the box is named after its level.
    static string Boxes()
    {
        string s = "";
        for (int i = 1; i < 7; i++)
            for (int j = 1; j < 11; j++)
            {
                Transform cell = Wnd("ChallengeOpenWnd2").Find("MainPanel/Scroll View/Viewport/Content/AreaBox" + i + "/Box" + j);
                if (cell.childCount == 0) { s += "."; continue; }
                Assert.Equal((s.Length + 1).ToString(), cell.GetChild(0).name);
                s += cell.GetChild(0).GetComponent<BoxChallengeMono>() != null ? "B" : "I";
            }
        return s.TrimEnd('.');
    }

    [Fact]
    public void ProgressLabelsAndTheListGateOnMaxLevel()
    {
        Data(13, 20);
        W.OpenWnd<ChallengeOpenWnd>();
        Transform ov = Wnd("ChallengeOpenWnd");
        Assert.Equal("100%", ov.Find("PCTTxt1").GetComponent<Text>().text);
        Assert.Equal("200%", ov.Find("PCTTxt2").GetComponent<Text>().text);
        Assert.Equal(0.2f, ov.Find("ImgSlider").GetComponent<Image>().fillAmount, 3);
        ov.Find("ChanllengeBtn").GetComponent<Button>().onClick.Invoke();
        Assert.Null(Wnd("ChallengeOpenWnd"));
        Assert.Equal("13/60", Wnd("ChallengeOpenWnd2").Find("SliderTxt").GetComponent<Text>().text);
        Assert.Equal(new string('I', 12) + "B", Boxes());

        // Equal to MaxLevel still plays; above it the current box is missing.
        Data(13, 13);
        List();
        Assert.Equal(new string('I', 12) + "B", Boxes());
        Data(13, 12);
        List();
        Assert.Equal(new string('I', 12), Boxes());
    }

    // Runs up to 25 s of play while the challenge is open; aim gives the finger's screen point each frame (null: up).
    static void Play(Func<Vector2?> aim)
    {
        for (int i = 0; i < 750 && Wnd("ChallengeGameWnd") != null; i++)
        {
            Vector2? p = aim();
            MyFinger.Fingers[0].id = p == null ? -1 : 0;
            MyFinger.Fingers[0].touch.position = p ?? Vector2.zero;
            GameFixture.Frames(1, 1f / 30f);
        }
        Assert.Null(Wnd("ChallengeGameWnd"));
    }

    [Fact]
    public void LostKeepsTheProgressWonRaisesItAndTheGunStopsWithItsWindow()
    {
        MainData md = SingLeton<MainData>.Instance;
        // the shot images, which the main map's units load
        if (md.bulletSpr == null) md.bulletSpr = Resources.LoadAll<Sprite>("png/bullet");
        Data(3, 5);
        W.OpenWnd<ChallengeOpenWnd2>();
        Wnd("ChallengeOpenWnd2").Find("MainPanel/Scroll View/Viewport/Content/AreaBox1/Box3/3").GetComponent<Button>().onClick.Invoke();
        Assert.Null(Wnd("ChallengeOpenWnd2"));
        Assert.Equal(EGameEvet.StopMap, W.MapContorl);
        Transform grid = Wnd("ChallengeGameWnd").Find("MainPanel/GameMap");
        Assert.Equal(64, grid.childCount);
        Enemy[] targets = grid.GetComponentsInChildren<Enemy>();
        Assert.InRange(targets.Length, 1, 3);
        Assert.All(targets, e => Assert.Equal(100, (int)e.Hp));

        // Aimed just above flat left, the shots miss and the grid reaches the line: the list again, the progress kept.
        Play(() => new Vector2(0, 310));
        Assert.Equal(3, md.GameData.ChallengeProgress);
        Assert.False(grid.gameObject.activeSelf);
        Assert.Equal(LanguageSys.GetLanguage(170), Tip());
        Assert.NotNull(Wnd("ChallengeOpenWnd2"));

        // Aimed at each target in turn: every one takes five 20-point hits and the level is won.
        Wnd("ChallengeOpenWnd2").Find("MainPanel/Scroll View/Viewport/Content/AreaBox1/Box3/3").GetComponent<Button>().onClick.Invoke();
        Assert.True(grid.gameObject.activeSelf);
        Play(() =>
        {
            Enemy e = grid.GetComponentsInChildren<Enemy>().FirstOrDefault();
            if (e == null) return null;
            Vector3 w = e.transform.position;
            return new Vector2(540 + w.x * 117, (w.y + 10) * 117);
        });
        Assert.Equal(4, md.GameData.ChallengeProgress);
        Assert.Equal(LanguageSys.GetLanguage(169), Tip());
        Assert.Equal("4/60", Wnd("ChallengeOpenWnd2").Find("SliderTxt").GetComponent<Text>().text);
        Assert.Equal("IIIB", Boxes());
        // With the window gone its gun stops: the shots in flight leave the screen and no new ones come.
        Object.Destroy(canvas);
        GameFixture.Frames(60, 1f / 30f);
        Assert.Empty(Object.FindObjectsOfType<BulletMove>());
    }
}
