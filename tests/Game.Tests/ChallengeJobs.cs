using System.Collections.Generic;
using System.Linq;
using Xunit;

// The challenge overview and level list, and a challenge lost and then won, played through the start program.
public class ChallengeJobs
{
    const string List = "Canvas/View/ChallengeOpenWnd2(Clone)";

    [Fact]
    public void OverviewShowsProgressAndTheListOffersTheCurrentLevel()
    {
        using (var run = new GameRun())
        {
            string t = run.Play("wait 0.5", "click ChallengeBtn", "wait 0.2", "dump Canvas/View/ChallengeOpenWnd(Clone)",
                "click ChanllengeBtn", "wait 0.2", "dump Canvas/View");
            string overview = GameRun.Part(t, "dump", 0), view = GameRun.Part(t, "dump");
            Assert.Contains("PCTTxt1 Text=\"0%\"", overview);
            Assert.Contains("PCTTxt2 Text=\"100%\"", overview);
            Assert.Contains("ImgSlider Image=none fill=0\n", overview);
            Assert.DoesNotContain("ChallengeOpenWnd(Clone)", view);
            Assert.Contains("SliderTxt Text=\"1/60\"", view);
            // Only level 1 has a box, and it is a button; the other 59 cells stay empty.
            Assert.Matches("AreaBox1\n *Box1\n *1 Image=mecha-1 Button\n *Box2\n", view);
            Assert.Single(view.Substring(view.IndexOf("ChallengeOpenWnd2")).Split('\n'), l => l.Contains("Image=mecha-"));
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }

    [Fact]
    public void ChallengeIsLostThenWonWithTheTouch()
    {
        using (var run = new GameRun())
        {
            var c = new List<string> { "wait 1", "dump Canvas/View/MainWnd(Clone)/MainPanel/GameMap", "click ChallengeBtn", "wait 0.2",
                // the finger is down left of the gun, a little above it, before the game opens, so no shot goes up; a touch
                // below the gun is ignored, so the box falls to the line
                "click ChanllengeBtn", "wait 0.2", "touch 0,310", "click 1", "wait 0.1", "touch 540,100", "wait 0.2", "dump Canvas/View", "wait 17",
                "dump Canvas/Window/TipsWnd(Clone)", "dump " + List, "click 1", "wait 0.2" };
            // Second try: the finger sweeps twice across the falling grid, so the gun hits the box wherever it is.
            for (int p = 0; p < 2; p++)
                for (int i = 0; i <= 25; i++) c.AddRange(new[] { "touch " + (p == 0 ? 60 + 40 * i : 1060 - 40 * i) + ",1900", "wait 0.15" });
            c.AddRange(new[] { "wait 1", "dump Canvas/Window/TipsWnd(Clone)", "dump " + List, "click 1", "click " + List + "/CloseBtn", "wait 3",
                "dump Canvas/View/MainWnd(Clone)/MainPanel/GameMap" });
            string t = run.Play(c.ToArray());

            // The normal map is cleared while the challenge runs and comes back after the list closes.
            Assert.Contains("HPTxt", GameRun.Part(t, "dump", 0));
            string game = GameRun.Part(t, "dump", 1);
            Assert.Contains("ChallengeGameWnd(Clone)", game);
            Assert.Contains("chanllageBox(Clone)", game);
            Assert.DoesNotContain("HPTxt", game.Substring(0, game.IndexOf("ChallengeGameWnd")));
            Assert.Contains("HPTxt", GameRun.Part(t, "dump"));

            Assert.Contains("TipsTxt Text=\"挑战失败\"", GameRun.Part(t, "dump", 2));
            string lost = GameRun.Part(t, "dump", 3);
            Assert.Contains("SliderTxt Text=\"1/60\"", lost);
            Assert.Contains("1 Image=mecha-1 Button", lost);

            Assert.Contains("TipsTxt Text=\"挑战成功！\"", GameRun.Part(t, "dump", 4));
            string won = GameRun.Part(t, "dump", 5);
            Assert.Contains("SliderTxt Text=\"2/60\"", won);
            Assert.Contains("ImgSilder Image=none fill=0.1", won);
            // Level 1 is now idle and level 2 waits for MaxLevel 2, so the list offers nothing to click.
            Assert.Contains("1 Image=mecha-1\n", won);
            Assert.Single(won.Split('\n'), l => l.Contains("Image=mecha-"));
            Assert.Contains("error: nothing to click at 1", t);
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }
}
