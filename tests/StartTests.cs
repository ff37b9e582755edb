using Xunit;

public class StartTests
{
    [Fact]
    public void TheLoadingScreenLeadsToTheMainSceneHud()
    {
        Play p = new Play();
        string loading = p.Run("wait 3\nshow Loading");
        Assert.Contains("Canvas/Loading/loadtext: Loading", loading);
        Assert.Contains("Canvas/Loading/loadtext2: ", loading);

        string hud = p.Run("wait 6\nshow Canvas");
        Assert.DoesNotContain("Loading/loadtext", hud);
        Assert.Contains("Canvas/CoinText: 888.8M", hud);
        Assert.Contains("Canvas/DiamondText: 888.8M", hud);
        Assert.Contains("Canvas/StartsNumberText: 40", hud);
        Assert.Contains("Canvas/tx_Level: L", hud);

        p.Run("touch 360 640\nwait 2");
        string people = UIScene._instence.StartsNumberText.text;
        Assert.NotEqual("40", people);
        Play again = new Play(p.Save);
        Assert.Contains("Canvas/StartsNumberText: " + people, again.Run("wait 9\nshow Canvas"));
    }
}
