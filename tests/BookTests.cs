using System.Linq;
using UnityEngine;
using Xunit;

public class BookTests
{
    [Fact]
    public void SignInPaysTheDayOnceAndOffersTheNextDayAfterADateChange()
    {
        Play p = new Play();
        PlayerPrefs.SetString("guide", "19");   // a player past the tutorial
        p.Run("wait 9\ntap sevenButton");
        long gold = PlayerDataManager._instance.GoldCoin;
        p.Run("tap SevenDayLayer/layer/receive\nwait 2");
        Assert.Equal(gold + 500, PlayerDataManager._instance.GoldCoin);
        Assert.Equal("1", PlayerPrefs.GetString("Receive"));

        Play same = new Play(p.Save);
        string again = same.Run("wait 9\ntap sevenButton\nshow SevenDayLayer/layer/Day1\ntap SevenDayLayer/layer/receive");
        Assert.Contains("Day1/tx_day: Day 1", again);
        Assert.True(SevenDayLayer._instence.GetListView()[0].receiveIco.activeSelf);
        Assert.Contains("no button to tap: SevenDayLayer/layer/receive", again);
        Assert.Equal(gold + 500, PlayerDataManager._instance.GoldCoin);

        PlayerPrefs.SetString("SignDayTime", (int.Parse(PlayerPrefs.GetString("SignDayTime")) - 1).ToString());
        Play next = new Play(p.Save);
        next.Run("wait 9\ntap sevenButton");
        Assert.False(SevenDayLayer._instence.GetListView()[1].receiveIco.activeSelf);
        int diamonds = PlayerDataManager._instance.Diamond;
        next.Run("tap SevenDayLayer/layer/receive\nwait 2");
        Assert.Equal(diamonds + 10, PlayerDataManager._instance.Diamond);
        Assert.Equal("2", PlayerPrefs.GetString("Receive"));
        Assert.True(SevenDayLayer._instence.GetListView()[1].receiveIco.activeSelf);
    }

    [Fact]
    public void SignInChestDayRevealsItsFragmentsAndKeepsThemOverARestart()
    {
        Play p = new Play();
        PlayerPrefs.SetString("guide", "19");
        PlayerPrefs.SetString("SignDay", "3");
        PlayerPrefs.SetString("Receive", "3");
        PlayerPrefs.SetString("SignDayTime", "1");
        p.Run("wait 9\ntap sevenButton\ntap SevenDayLayer/layer/receive");
        OpenBox chest = SevenDayLayer._instence.CarPlane.GetComponent<OpenBox>();
        Assert.True(chest.gameObject.activeSelf);
        Assert.Equal(1032, chest.type_ID);
        int pieces = chest.ID.Count;
        Assert.InRange(pieces, 2, 4);
        Assert.Equal(1, chest.i);

        new Play(p.Save).Run("wait 9");
        Assert.Equal(pieces, UnlockDFManager._instance.dFJsonDataStructs.Sum(d => d.Piece));
    }

    [Fact]
    public void TutorialLeadsANewPlayerThroughTheUpgradesWindowStepByStep()
    {
        Play p = new Play();
        Assert.Contains("sp_descirb/describe_2: Tap here to upgrade", p.Run("wait 9\nshow sp_descirb"));
        Assert.Equal("6", PlayerPrefs.GetString("guide"));

        p.Run("tap bt_upGradeLayer");
        Assert.Equal(7, Guide._instence.step);
        Assert.True(Guide._instence.guideHand_1.activeSelf);
        Assert.False(Guide._instence.sp_descirb.gameObject.activeSelf);

        p.Run("tap OverLordRow/button");
        Assert.Equal(8, Guide._instence.step);

        string after = p.Run("tap SkillsLayer/bt_close\nwait 1\nshow sp_descirb\nshow describe_1");
        Assert.Equal("10", PlayerPrefs.GetString("guide"));
        Assert.Contains("describe_2: Conquer planets to collect constellation fragments", after);
        Assert.Contains("describe_1: Hold the screen to charge a volley", after);
    }
}
