/*
 * Drives the box column through the Play host. Each test adds a chest to ReadChestManage, flies or
 * clones its icon into the column, opens it by tapping the first box clone, and checks the popup
 * text that Run returns against gold, diamonds, missile pieces and the chest list. The static
 * properties at the top read the game's singletons anew on every access, so each read sees the
 * instances current at that moment. Every test runs "wait 9" after building a Play before it adds
 * or taps anything. The restart tests build a second Play from the first one's Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class BoxesTests
{
    /// <summary>
    /// Inside this class the bare name MainWindow_UI means this property, so global:: is needed to
    /// reach the type's static field.
    /// </summary>
    private static MainWindow_UI MainWindow_UI { get { return global::MainWindow_UI._MainWindow_UI; } }
    /// <summary>
    /// The live chest list. An empty list is how the tests tell that a box was used up rather than
    /// only closed.
    /// </summary>
    private static List<ChestData> Chests { get { return ReadChestManage._instance.GetALlChestData(); } }
    /// <summary>
    /// Sums Piece over every missile record, so a revealed fragment shows up here whichever missile
    /// it belongs to. Tests compare it with reward_list.Count, which expects each card to add
    /// exactly one piece.
    /// </summary>
    private static int Pieces { get { return UnlockDFManager._instance.GetAllDFData().Sum(d => d.Piece); } }

    /// <summary>
    /// A JSON key/value fragment for NewSave. Ten diamonds cover the 8 that box 1033 costs, the 10
    /// for the second missile upgrade, and exactly the 10 that DebrisBox takes.
    /// </summary>
    private const string TenDiamonds = "\"DiamondNumber\":\"10\"";

    /// <summary>
    /// Tapping the first clone under BoxParent opens whatever chest comes first. Callers append
    /// further script lines after a "\n", and the popup assertions read the text that the final
    /// "show PopUp" prints.
    /// </summary>
    private const string OpenFirstBox = "tap BoxParent/BoxCloneObj(Clone)\nwait 0.5\nshow PopUp";

    /// <summary>A game in the main scene, 10 diamonds owned, with a chest of <paramref name="id"/> added and flown into the box column as a kill does.</summary>
    private static Play WithBox(int id, out ChestData chest)
    {
        // The save starts with ten diamonds. The 9-second wait comes before AddCommonChest, so the
        // chest joins a running main scene.
        Play p = new Play(NewSave(TenDiamonds));
        p.Run("wait 9");
        // The out parameter is the same ChestData that Drop returns, so the test can read its
        // reward_number, reward_list and target_time, and change target_time later.
        chest = Drop(p, ReadChestManage._instance.AddCommonChest(id));
        return p;
    }

    private static ChestData Drop(Play p, ChestData chest)
    {
        // Starts the fly-in coroutine from the origin. The 2-second wait lets the flight end, so a
        // BoxList icon exists before any tap. The chest comes back unchanged so calls can be
        // chained.
        MainWindow_UI.StartCoroutine(MainWindow_UI.MoveBoxBegin(Vector3.zero, chest));
        p.Run("wait 2");
        return chest;
    }

    private static int BoxIcons(Play p)
    {
        // GetComponentsInChildren without includeInactive skips inactive objects, so a hidden icon
        // counts as gone just as a destroyed one does.
        return UIScene._instence.BoxParent.GetComponentsInChildren<BoxList>().Length;
    }

    [Fact]
    public void AGoldBoxDoubledByAnAdPaysTwiceItsGoldAndLeavesTheColumn()
    {
        // Gold and reward are read before any tap, so later equality checks measure only this box.
        Play p = WithBox(1021, out ChestData chest);
        long gold = Player.GoldCoin, reward = chest.reward_number;
        Assert.Equal(1, BoxIcons(p));
        Assert.Contains("CoinPlane/CoinNumber: " + reward, p.Run(OpenFirstBox));

        string shown = p.Run("tap Coin_Double_Button\nwait 2\nshow PopUp");
        Assert.Contains("CoinPlane/CoinNumber: " + 2 * reward, shown);
        Assert.Contains("Coin_SureAD_Button", shown);
        Assert.Equal(gold, Player.GoldCoin);

        // Confirming the ad pays the doubled sum once. With a reward of 100, gold rises by 200,
        // and both the chest and its icon are gone.
        Assert.Contains("nothing shown: CoinPlane", p.Run("tap Coin_SureAD_Button\nwait 1\nshow CoinPlane"));
        Assert.Equal(gold + 2 * reward, Player.GoldCoin);
        Assert.Empty(Chests);
        Assert.Equal(0, BoxIcons(p));
    }

    [Fact]
    public void AFailedAdShowsItsNoticeUntilTappedOnceItHasPlayedAndPaysNothing()
    {
        Play p = WithBox(1021, out ChestData chest);
        long gold = Player.GoldCoin;
        p.Run(OpenFirstBox);
        // The failure path is driven by hand: ADLoad runs first, then the ad callback is fed code
        // 2 with type "DoubleGold", which is the call this test expects to raise AD_Failed.
        MainWindow_UI.ADLoad();
        UIScene._instence.CoinPlane.GetComponent<BoxPlaneList>().VedioCallBack(2, "DoubleGold");
        Assert.True(MainWindow_UI.AD_Failed.activeInHierarchy);
        // A tap one second in leaves the notice up. Only after another 0.5 s does a second tap
        // close the mask.
        p.Run("tap AD_Mask\nwait 1");
        Assert.True(MainWindow_UI.AD_Failed.activeInHierarchy);
        p.Run("wait 0.5\ntap AD_Mask\nwait 1");
        Assert.False(MainWindow_UI.AD_Mask.activeSelf);
        // The popup still shows the plain reward, and gold is unchanged, so the failed ad neither
        // doubled nor paid anything.
        Assert.Contains("CoinPlane/CoinNumber: " + chest.reward_number, p.Run("show PopUp"));
        Assert.Equal(gold, Player.GoldCoin);
    }

    [Fact]
    public void ADiamondBoxPaysOnlyOnceOpenedByAnAdAndDiscardingPaysNothing()
    {
        Play p = WithBox(1023, out ChestData kept);
        int diamonds = Player.Diamond;
        // Before opening, the popup shows the 5~10 range rather than the drawn amount. Closing it
        // keeps the chest, as the single-item check after Diamond_Close confirms.
        Assert.Contains("DiamondPlane/DiamondNumber: 5~10", p.Run(OpenFirstBox));
        p.Run("tap Diamond_Close\nwait 1");
        Assert.Single(Chests);

        // Opening by ad reveals the drawn reward_number. The Box_Mask tap then pays exactly that
        // amount and removes the chest.
        p.Run(OpenFirstBox + "\ntap Diamond_OpenAD_Button\nwait 2");
        Assert.Contains("DiamondPlane/DiamondNumber: " + kept.reward_number, p.Run("show PopUp"));
        p.Run("tap Box_Mask\nwait 1");
        Assert.Equal(diamonds + kept.reward_number, Player.Diamond);
        Assert.Empty(Chests);

        // A second chest of the same id, this time discarded, leaves the diamond total as it was
        // after the first one.
        Drop(p, ReadChestManage._instance.AddCommonChest(1023));
        p.Run(OpenFirstBox + "\ntap Diamond_Discarded_Button\nwait 1");
        Assert.Equal(diamonds + kept.reward_number, Player.Diamond);
        Assert.Empty(Chests);
        Assert.Equal(0, BoxIcons(p));
    }

    [Fact]
    public void AFragmentBoxOpenedNowForDiamondsRevealsItsCardsOneTapAtATimeAndAddsThePieces()
    {
        Play p = WithBox(1033, out ChestData chest);
        int diamonds = Player.Diamond;
        string shown = p.Run(OpenFirstBox);
        // The card count shown equals the chest's reward_list length, and opening now costs 8
        // diamonds.
        Assert.Contains("DaodanCar/CarNumber: " + chest.reward_list.Count, shown);
        Assert.Contains("Car_UseDiamond_Open/Cost: 8", shown);

        // Paying adds every piece at once, yet only one card is shown. Each further bt_open tap
        // adds one card, so a chest of 5 fragments needs 4 taps to show all 5.
        p.Run("tap Car_UseDiamond_Open\nwait 0.5");
        Assert.Equal(diamonds - 8, Player.Diamond);
        Assert.Equal(chest.reward_list.Count, Pieces);
        Transform cards = BoxesUI.CarPlane.GetComponent<OpenBox>()._parent.transform;
        Assert.Equal(1, cards.childCount);
        Spine.Unity.SkeletonGraphic box = BoxSpineController._instance.SkeletonGraphic_Middle;
        Assert.True(box.gameObject.activeInHierarchy);
        for (int i = 1; i < chest.reward_list.Count; i++) p.Run("tap bt_open");
        Assert.Equal(chest.reward_list.Count, cards.childCount);
        string last = "TreasureBox_UI/Missile/" + chest.reward_list.Last();
        // The last card's image sprite and the Spine box's "wupin" slot both name the last
        // fragment's texture "TreasureBox_UI/Missile/" plus its id.
        Assert.Equal(last, cards.GetChild(cards.childCount - 1).Find("图片").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(last, ((Spine.AtlasRegion)((Spine.RegionAttachment)box.Skeleton.FindSlot("wupin").Attachment).RendererObject).page.name);

        // One more tap after all cards are shown closes CarPlane, empties the card parent and
        // removes the chest.
        p.Run("tap bt_open\nwait 1");
        Assert.False(BoxesUI.CarPlane.activeSelf);
        Assert.Equal(0, cards.childCount);
        Assert.Empty(Chests);
    }

    [Fact]
    public void AFragmentBoxWhoseTimeIsUpOpensForFree()
    {
        Play p = WithBox(1032, out ChestData chest);
        // A target time one second in the past, written with DateTime.ToString, makes the box
        // count as ready. Car_Free_Open then costs no diamonds but still adds every piece.
        chest.target_time = DateTime.Now.AddSeconds(-1).ToString();
        int diamonds = Player.Diamond;
        p.Run(OpenFirstBox + "\ntap Car_Free_Open\nwait 0.5");
        Assert.Equal(diamonds, Player.Diamond);
        Assert.Equal(chest.reward_list.Count, Pieces);
        Assert.True(BoxesUI.CarPlane.activeSelf);
    }

    [Theory]
    [InlineData(1051, 2)]
    [InlineData(1052, 3)]
    public void AGoldTimeBoxMultipliesThePlanetsGoldWhileItLastsThenLeavesTheColumn(int id, int times)
    {
        Play p = new Play();
        p.Run("wait 9");
        long gold = Player.GoldCoin;
        // The gold from one identical UpdateBloodNum call with no box active is the baseline that
        // the multiplied payout is checked against.
        PlanetView._Instance.UpdateBloodNum(1, 2, Vector3.zero);
        long plain = Player.GoldCoin - gold;

        ChestData chest = ReadChestManage._instance.AddGoldChest(id);
        // CloneBox places the icon without a flight, so 0.5 s is enough before tapping.
        MainWindow_UI.CloneBox(chest, false);
        string shown = p.Run("wait 0.5\n" + OpenFirstBox);
        // "Dobule" is spelled as in the game's object names. The pattern accepts 00:04:5x or
        // 00:05:00, which is a five-minute timer that has just started.
        Assert.Matches((times == 2 ? "Dobule" : "Triple") + "RemainingTime: 00:0(4:5\\d|5:00)", shown);
        p.Run(times == 2 ? "tap Dobule_Sure\nwait 1" : "tap Triple_Sure\nwait 1");
        // While the timer runs, the chest stays in the list.
        Assert.Single(Chests);
        gold = Player.GoldCoin;
        PlanetView._Instance.UpdateBloodNum(1, 2, Vector3.zero);
        // The same call now pays the baseline times the multiplier: a baseline of 10 gives 20 for
        // box 1051 and 30 for box 1052.
        Assert.Equal(plain * times, Player.GoldCoin - gold);

        // Once the chest's time is pushed into the past, one second of play removes both the chest
        // and its icon.
        chest.target_time = DateTime.Now.AddSeconds(-1).ToString();
        p.Run("wait 1");
        Assert.Empty(Chests);
        Assert.Equal(0, BoxIcons(p));
    }

    [Fact]
    public void AHandbookBoxShowsTheNewPlanetOrShipAndLeavesOnConfirm()
    {
        Play p = new Play();
        p.Run("wait 9");
        Drop(p, ReadChestManage._instance.AddHandbookChest(2, 3));
        string shown = p.Run(OpenFirstBox);
        Assert.Contains("PicturePlane/Atlas_Name: " + ReadTextConfig._instance.GetText("Planent", "name_3"), shown);
        p.Run("tap Atlas_Sure\nwait 1");
        Assert.Empty(Chests);

        Drop(p, ReadChestManage._instance.AddHandbookChest(3, 2101));
        shown = p.Run(OpenFirstBox);
        Assert.Contains("PicturePlane/Atlas_Name: " + ReadTextConfig._instance.GetText("Airship", "name_2101"), shown);
        // Box_Mask removes the chest just as Atlas_Sure does.
        p.Run("tap Box_Mask\nwait 1");
        Assert.Empty(Chests);
        Assert.Equal(0, BoxIcons(p));
    }

    [Fact]
    public void AMissileBoxUnlocksItsMissileFreeThenUpgradesItForDiamonds()
    {
        Play p = new Play(NewSave(TenDiamonds));
        p.Run("wait 9");
        Drop(p, ReadChestManage._instance.AddLevelChest(1001));
        string shown = p.Run(OpenFirstBox);
        Assert.Contains("DongFengDaodan/MissileLevel: L0", shown);
        // The first upgrade's cost label reads the "free" text from the UI table.
        Assert.Contains("Missile_UpAd_Button/Cost: " + ReadTextConfig._instance.GetText("UI", "free"), shown);
        // Diamonds are read after the free upgrade, so the later check counts only the 10 that the
        // second upgrade costs.
        int diamonds = Player.Diamond;
        // The level rises to 1 on the upgrade tap itself, before Missile_SureButton is pressed.
        Assert.Contains("DongFengDaodan/MissileLevel: L1", p.Run("tap Missile_UpAd_Button\nshow PopUp"));
        Assert.Equal(1, UnlockDFManager._instance.GetDFData("1001").CurrentLevel);
        p.Run("tap Missile_SureButton\nwait 1");
        Assert.Empty(Chests);

        Drop(p, ReadChestManage._instance.AddLevelChest(1001));
        Assert.Contains("Missile_UpAd_Button/Cost: 10", p.Run(OpenFirstBox));
        // Missile_Close after a paid upgrade keeps the level 2 and still removes the chest.
        p.Run("tap Missile_UpAd_Button\ntap Missile_Close\nwait 1");
        Assert.Equal(2, UnlockDFManager._instance.GetDFData("1001").CurrentLevel);
        Assert.Equal(diamonds - 10, Player.Diamond);
        Assert.Empty(Chests);
        Assert.Equal(0, BoxIcons(p));
    }

    [Fact]
    public void TheFragmentBoxTakesItsDiamondsAndRevealsItsFragmentsAndIsGreyedWhenUnaffordable()
    {
        Play p = new Play(NewSave(TenDiamonds));
        p.Run("wait 9");
        int diamonds = Player.Diamond;
        // The scene's DebrisBox button is bought directly, with no chest. It takes all 10 diamonds
        // and reveals 8 to 12 fragments on the larger Spine box.
        p.Run("tap DebrisBox\nwait 0.5");
        Assert.Equal(diamonds - 10, Player.Diamond);
        OpenBox open = BoxesUI.CarPlane.GetComponent<OpenBox>();
        Assert.InRange(open.ID.Count, 8, 12);
        Assert.Equal(open.ID.Count, Pieces);
        Assert.True(BoxSpineController._instance.SkeletonGraphic_Max.gameObject.activeInHierarchy);
        // Count taps: the first Count minus 1 reveal the remaining cards and the last one closes
        // the panel.
        for (int i = 1; i <= open.ID.Count; i++) p.Run("tap bt_open");
        p.Run("wait 1");
        Assert.False(BoxesUI.CarPlane.activeSelf);

        // ChangeDiamond takes a delta, so 9 minus the current balance sets it to 9, one short of
        // the cost. The tap then greys the button and takes nothing.
        Player.ChangeDiamond(9 - Player.Diamond);
        p.Run("wait 0.1\ntap DebrisBox\nwait 0.5");
        Assert.Equal("GreyBase", GameObject.Find("DebrisBox").GetComponent<DebrisBox>().Replace_Obj.sprite.name);
        Assert.Equal(9, Player.Diamond);
        Assert.False(BoxesUI.CarPlane.activeSelf);
    }

    [Fact]
    public void ABoxComesBackAfterARestart()
    {
        Play p = WithBox(1022, out ChestData chest);
        // Only the save carries over. The new Play rebuilds the column from it.
        p = new Play(p.Save);
        p.Run("wait 9");
        Assert.Equal(1, BoxIcons(p));
        // The restored popup shows the reward formatted by UnitConversion.
        Assert.Contains("CoinPlane/CoinNumber: " + UIManagerData.UnitConversion(chest.reward_number), p.Run(OpenFirstBox));
    }

    [Fact]
    public void StartingAgainAfterFiveMinutesAwayPaysTheOfflineGoldDoubledByAnAd()
    {
        Play p = new Play();
        p.Run("wait 9");
        // The missile upgrade and the save come first. The offline time is then written to
        // PlayerPrefs before the restart that reads it.
        UnlockDFManager._instance.UpDFLevel("1001");
        PlayerPrefs.SetString("OfflineTime", DateTime.Now.AddMinutes(-4).ToString());
        p = new Play(p.Save);
        Assert.Contains("nothing shown: OfflinePlane", p.Run("wait 9\nshow OfflinePlane"));

        PlayerPrefs.SetString("OfflineTime", DateTime.Now.AddMinutes(-10).ToString());
        p = new Play(p.Save);
        p.Run("wait 9");
        long offline = UIScene._instence.OfflinePlane.GetComponent<BoxPlaneList>().Offline_Number;
        Assert.True(offline > 0);
        Assert.Contains("OfflinePlane/Offline_revenue: G" + UIManagerData.UnitConversion(offline), p.Run("show OfflinePlane"));
        // The ad doubles the displayed revenue. Gold is only checked after the confirm click.
        Assert.Contains("OfflinePlane/Offline_revenue: G" + UIManagerData.UnitConversion(2 * offline), p.Run("tap Offline_AD\nwait 2\nshow OfflinePlane"));
        long gold = Player.GoldCoin;
        // The confirm button's click alone: in a frame the auto missile's hits may pay too.
        GameObject.Find("Offline_Sure").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal(gold + 2 * offline, Player.GoldCoin);
        Assert.Contains("nothing shown: OfflinePlane", p.Run("wait 1\nshow OfflinePlane"));
    }

    [Fact]
    public void LeavingTheGameStopsTheOfflineClockAndComingBackPaysTheTimeAway()
    {
        Play p = new Play();
        p.Run("wait 9");
        UnlockDFManager._instance.UpDFLevel("1001");
        UIManagerData.Instence.gameObject.SendMessage("OnApplicationPause", true);
        Player.offline_time = DateTime.Now.AddMinutes(-10).ToString();
        Assert.Contains("nothing shown: OfflinePlane", p.Run("wait 6\nshow OfflinePlane"));
        UIManagerData.Instence.gameObject.SendMessage("OnApplicationPause", false);
        Assert.Contains("OfflinePlane/Offline_revenue: G", p.Run("wait 3\nshow OfflinePlane"));
    }
}
