using Xunit;

// J1-J5, J42, J43: start, main screen, popups, red dots, tips, settings, language, played through the start program.
public class MainScreenJobs
{
    [Fact]
    public void J1_BootsToTheMainScreen()
    {
        using (var run = new GameRun())
        {
            string dump = GameRun.Part(run.Play("wait 1", "dump"), "dump");
            Assert.Contains("MainWnd(Clone)", dump);
            Assert.Contains("TxtCoin Text=\"10.0k\"", dump);
            Assert.Contains("RankTxt Text=\"新兵Ⅰ\"", dump);
            Assert.DoesNotContain("Exception", run.Errors);
        }
    }
}
