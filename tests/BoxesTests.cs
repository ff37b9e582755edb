using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoxesTests
{
    private static PlayerDataManager Player { get { return PlayerDataManager._instance; } }
    private static List<ChestData> Chests { get { return ReadChestManage._instance.GetALlChestData(); } }
    private static int Pieces { get { return UnlockDFManager._instance.GetAllDFData().Sum(d => d.Piece); } }

    private const string OpenFirstBox = "tap BoxParent/BoxCloneObj(Clone)\nwait 0.5\nshow PopUp";

    /// <summary>A game in the main scene with a chest of <paramref name="id"/> added and flown into the box column as a kill does.</summary>
    private static Play WithBox(int id, out ChestData chest)
    {
        Play p = new Play();
        p.Run("wait 9");
        chest = Drop(p, ReadChestManage._instance.AddCommonChest(id));
        return p;
    }

    private static ChestData Drop(Play p, ChestData chest)
    {
        MainWindow_UI._MainWindow_UI.StartCoroutine(MainWindow_UI._MainWindow_UI.MoveBoxBegin(Vector3.zero, chest));
        p.Run("wait 2");
        return chest;
    }

    private static int BoxIcons(Play p)
    {
        return UIScene._instence.BoxParent.GetComponentsInChildren<BoxList>().Length;
    }

    [Fact]
    public void AGoldBoxDoubledByAnAdPaysTwiceItsGoldAndLeavesTheColumn()
    {
        Play p = WithBox(1021, out ChestData chest);
        long gold = Player.GoldCoin;
        Assert.Equal(1, BoxIcons(p));
        Assert.Contains("CoinPlane/CoinNumber: " + chest.reward_number, p.Run(OpenFirstBox));

        string shown = p.Run("tap Coin_Double_Button\nwait 2\nshow PopUp");
        Assert.Contains("CoinPlane/CoinNumber: " + chest.reward_number, shown);
        Assert.Contains("Coin_SureAD_Button", shown);
        Assert.Equal(gold, Player.GoldCoin);

        Assert.Contains("nothing shown: CoinPlane", p.Run("tap Coin_SureAD_Button\nwait 1\nshow CoinPlane"));
        Assert.Equal(gold + chest.reward_number, Player.GoldCoin);
        Assert.Empty(Chests);
        Assert.Equal(0, BoxIcons(p));
    }

    [Fact]
    public void ADiamondBoxPaysOnlyOnceOpenedByAnAdAndDiscardingPaysNothing()
    {
        Play p = WithBox(1023, out ChestData kept);
        int diamonds = Player.Diamond;
        Assert.Contains("DiamondPlane/DiamondNumber: 5~10", p.Run(OpenFirstBox));
        p.Run("tap Diamond_Close\nwait 1");
        Assert.Single(Chests);

        p.Run(OpenFirstBox + "\ntap Diamond_OpenAD_Button\nwait 2");
        Assert.Contains("DiamondPlane/DiamondNumber: " + kept.reward_number, p.Run("show PopUp"));
        p.Run("tap Box_Mask\nwait 1");
        Assert.Equal(diamonds + kept.reward_number, Player.Diamond);
        Assert.Empty(Chests);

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
        Assert.Contains("DaodanCar/CarNumber: " + chest.reward_list.Count, shown);
        Assert.Contains("Car_UseDiamond_Open/Cost: 8", shown);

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
        Assert.Equal(last, cards.GetChild(cards.childCount - 1).Find("图片").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(last, ((Spine.AtlasRegion)((Spine.RegionAttachment)box.Skeleton.FindSlot("wupin").Attachment).RendererObject).page.name);

        p.Run("tap bt_open\nwait 1");
        Assert.False(BoxesUI.CarPlane.activeSelf);
        Assert.Equal(0, cards.childCount);
        Assert.Empty(Chests);
    }

    [Fact]
    public void AFragmentBoxWhoseTimeIsUpOpensForFree()
    {
        Play p = WithBox(1032, out ChestData chest);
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
        PlanetView._Instance.UpdateBloodNum(1, 2, Vector3.zero);
        long plain = Player.GoldCoin - gold;

        ChestData chest = ReadChestManage._instance.AddGoldChest(id);
        MainWindow_UI._MainWindow_UI.CloneBox(chest, false);
        string shown = p.Run("wait 0.5\n" + OpenFirstBox);
        Assert.Contains(times == 2 ? "DobuleRemainingTime: 00:04:5" : "TripleRemainingTime: 00:04:5", shown);
        p.Run(times == 2 ? "tap Dobule_Sure\nwait 1" : "tap Triple_Sure\nwait 1");
        Assert.Single(Chests);
        gold = Player.GoldCoin;
        PlanetView._Instance.UpdateBloodNum(1, 2, Vector3.zero);
        Assert.Equal(plain * times, Player.GoldCoin - gold);

        chest.target_time = DateTime.Now.AddSeconds(-1).ToString();
        p.Run("wait 1");
        Assert.Empty(Chests);
        Assert.Equal(0, BoxIcons(p));
    }
}
