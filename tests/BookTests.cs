/*
 * Drives Play sessions with scripts of wait, tap, touch and show commands and checks the text Run
 * returns, the scene singletons and PlayerPrefs, covering the seven-day sign-in popup, the
 * tutorial guide and the handbook. PlayerPrefs keys set before the first Run choose where a
 * session starts. A new Play built from p.Save stands for a restart, so several tests check that
 * progress is kept across one.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class BookTests
{
    [Fact]
    public void SignInPaysTheDayOnceAndOffersTheNextDayAfterADateChange()
    {
        Play p = new Play();
        PlayerPrefs.SetString("guide", "19");   // a player past the tutorial
        p.Run("wait 9\ntap sevenButton");
        // The gold balance is read after the popup is open, so the 500 checked below comes from
        // the receive tap alone.
        long gold = PlayerDataManager._instance.GoldCoin;
        p.Run("tap SevenDayLayer/layer/receive\nwait 2");
        Assert.Equal(gold + 500, PlayerDataManager._instance.GoldCoin);
        // Receive counts the claimed days, so one claim leaves it at "1".
        Assert.Equal("1", PlayerPrefs.GetString("Receive"));

        // A restart on the same day shows Day 1 as claimed and has no receive button to tap, so
        // gold stays at gold + 500.
        Play same = new Play(p.Save);
        string again = same.Run("wait 9\ntap sevenButton\nshow SevenDayLayer/layer/Day1\ntap SevenDayLayer/layer/receive");
        Assert.Contains("Day1/tx_day: Day 1", again);
        Assert.True(SevenDayLayer._instence.GetListView()[0].receiveIco.activeSelf);
        Assert.Contains("no button to tap: SevenDayLayer/layer/receive", again);
        Assert.Equal(gold + 500, PlayerDataManager._instance.GoldCoin);

        // Lowering the saved SignDayTime by one stands for a date change; the next restart offers
        // Day 2 (list index 1), worth 10 diamonds, and moves Receive to "2".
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
        // SignDay, Receive and SignDayTime are preset so that the receive tap claims a chest day,
        // whose OpenBox is type 1032 with 2 to 4 fragment IDs and i at 1.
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
        // After a restart the pieces summed over every dFJsonDataStructs entry equal the chest's
        // fragment count, so the reveal was saved.
        Assert.Equal(pieces, UnlockDFManager._instance.dFJsonDataStructs.Sum(d => d.Piece));
    }

    [Fact]
    public void ADayOfTwoRewardsShowsEachAmountBesideItsIcon()
    {
        new Play().Run("wait 9");
        // Day 6, shown by list index 5, gets two rewards: type 2 with Num 20 and type 3 with Num
        // 1032, whose label reads 1 rather than 1032.
        LoadLogInRewardData._instance.LogInRewardDataDic[6] = new DataStruct.LogInRewardStruct { Type = { 2, 3 }, Num = { 20, 1032 } };
        DayView day = SevenDayLayer._instence.GetListView()[5];
        day.SetData(6);
        Assert.Equal("20", day.number.text);
        Assert.Equal("1", day.number_1.text);
    }

    [Fact]
    public void AClickBeforeTheGuideIsSavedStartsItAndLeavesTheLaterHintsKey()
    {
        new Play().Run("wait 9");
        // An empty guide key stands for a click before the guide is saved; RecourdTime then sets
        // guide to "1" and leaves guide1 empty.
        PlayerPrefs.SetString("guide", "");
        Guide._instence.RecourdTime();
        Assert.Equal("1", PlayerPrefs.GetString("guide"));
        Assert.Equal("", PlayerPrefs.GetString("guide1"));
    }

    [Fact]
    public void TutorialLeadsANewPlayerThroughTheUpgradesWindowStepByStep()
    {
        // A new player has no gold: ten taps earn the first project's 100 gold, and the guide points at the upgrades.
        Play p = new Play();
        Assert.Contains("nothing shown: sp_descirb", p.Run("wait 9\nshow sp_descirb"));
        // Ten touches at 360,640 spaced 0.3 s apart, then 2 s of waiting, bring the guide key to 6
        // and the upgrade hint.
        Assert.Contains("sp_descirb/describe_2: Tap here to upgrade", p.Run(string.Concat(Enumerable.Repeat("touch 360 640\nwait 0.3\n", 10)) + "wait 2\nshow sp_descirb"));
        Assert.Equal("6", PlayerPrefs.GetString("guide"));

        // Each tap moves Guide.step on by one: the upgrades button to 7, with the hand shown and
        // the description hidden, then the row button to 8.
        p.Run("tap bt_upGradeLayer");
        Assert.Equal(7, Guide._instence.step);
        Assert.True(Guide._instence.guideHand_1.activeSelf);
        Assert.False(Guide._instence.sp_descirb.gameObject.activeSelf);

        p.Run("tap OverLordRow/button");
        Assert.Equal(8, Guide._instence.step);

        // Closing the skills layer sets guide to 10 and shows the next two hints.
        string after = p.Run("tap SkillsLayer/bt_close\nwait 1\nshow sp_descirb\nshow describe_1");
        Assert.Equal("10", PlayerPrefs.GetString("guide"));
        Assert.Contains("describe_2: Conquer planets to collect constellation fragments", after);
        Assert.Contains("describe_1: Hold the screen to charge a volley", after);
    }

    [Fact]
    public void TutorialsSkillStepsEndWithTheSevenDayPopup()
    {
        // Back on the third planet in the middle of the tutorial, two galaxy fragments found.
        Play p = new Play();
        // Guide "15" with two saved fragments starts the skill steps; setpSkill then counts 1, 2
        // and 3 over the upgrades button, the skills tab and the row button.
        PlayerPrefs.SetString("guide", "15");
        SaveFragments(p.Save, 2);
        p.Run("wait 9");
        Assert.True(Guide._instence.guideHand_1.activeSelf);
        p.Run("tap bt_upGradeLayer");
        Assert.Equal(1, Guide._instence.setpSkill);
        p.Run("tap bt_skills");
        Assert.Equal(2, Guide._instence.setpSkill);
        p.Run("tap SkillsRow/button");
        Assert.Equal(3, Guide._instence.setpSkill);
        Assert.False(Guide._instence.guideHand_1.activeSelf);
        p.Run("tap SkillsLayer/bt_close");
        Assert.Equal("18", PlayerPrefs.GetString("guide"));
        Assert.True(Guide._instence.guideHand_1.activeSelf);

        // Five seconds after the heavy bomb the popup is still hidden while guide is already 19
        // and the menu button shows; it opens 1.5 s later.
        Assert.Contains("nothing shown: SevenDayLayer/layer", p.Run("wait 1\ntap bt_heavyBomb\nwait 5\nshow SevenDayLayer/layer"));
        Assert.Equal("19", PlayerPrefs.GetString("guide"));
        Assert.True(UIScene._instence.bt_menu.gameObject.activeSelf);
        Assert.Contains("SevenDayLayer/layer/Day1/tx_day: Day 1", p.Run("wait 1.5\nshow SevenDayLayer/layer"));
        Assert.True(SevenDayLayer._instence.sevenButton.gameObject.activeSelf);
    }

    [Fact]
    public void HandbookShowsTheGalaxyPlanetsAndShipsThatPlayFound()
    {
        Play p = new Play();
        p.Run("wait 9");
        // Shoot at the ships in sight until one dies, then conquer the planet and fly on to the next.
        int killed = 0;
        // Bounded by 80 rounds and 15 shots; IsFindOrUnlockAriShip returning 2 marks the targeted
        // ship as killed.
        for (int i = 0, shots = 0; i < 80 && shots < 15 && killed == 0; i++)
        {
            AirShipView ship = ShipOnScreen();
            if (ship == null) { p.Run("wait 0.5"); continue; }
            int key = int.Parse(ship._air_data.Key);
            p.TouchAt(ship.transform.position);
            p.Run("wait 1");
            shots++;
            if (GalaxyMapManage._instance.IsFindOrUnlockAriShip(key) == 2) killed = key;
        }
        Assert.NotEqual(0, killed);
        // Up to 30 touches bring CurrentPlanetHP to zero before the flight to the next planet.
        for (int i = 0; i < 30 && PlayerDataManager._instance.CurrentPlanetHP > 0; i++) p.Run("touch 360 640\nwait 0.3");
        p.Run("wait 2.5\ntap bt_tothePlanet\nwait 7");

        string galaxies = p.Run("tap bt_Illustrations\nshow constellationLayer");
        Assert.Contains("constellationUnit(Clone)/tx_name: Aries", galaxies);
        Assert.Contains("constellationUnit(Clone)/tx_sidebar: Unlit", galaxies);
        // Aries (ID 1001) has one lit star: its first sprite is map.star and its third is not.
        ConstellationView aries = HandBook._instence.constellationList.Select(g => g.GetComponent<ConstellationView>()).First(v => v._data.ID == 1001);
        Constellation map = aries.StarMap.GetComponent<Constellation>();
        Assert.Equal(1, map.number);
        Assert.Equal(map.star, map.ConstellationList[0].sprite);
        Assert.NotEqual(map.star, map.ConstellationList[2].sprite);

        string planets = p.Run("tap bt_planets\nshow plantsLayer");
        PlanetsView[] cells = HandBook._instence.plantsLayer.GetComponentsInChildren<PlanetsView>();
        // After one planet is passed the four cells read unlocked, unlocking, locked and locked.
        Assert.Equal(new[] { PlanetsView.StateLook.UNLOOCKED, PlanetsView.StateLook.UNLOOCKING, PlanetsView.StateLook.LOOCK, PlanetsView.StateLook.LOOCK },
            cells.Select(c => c.state).ToArray());
        Assert.Contains("plantsUnit(Clone)/tx_name: Planet " + LoadPassedPlanetRecord._instance.passedPlanetList[1], planets);
        Assert.Contains("plantsUnit(Clone)/tx_population_number: 150", planets);

        p.Run("tap bt_spacecragt");
        SpacecagtView[] rows = HandBook._instence.spacecragtLayer.GetComponentsInChildren<SpacecagtView>();
        Assert.Equal(ReadAirshipData._instance.GetAllData().Count, rows.Length);
        Assert.Equal(SpacecagtView.StateLook.UNLOOCKED, rows.First(r => r._data.key == killed).state);
        // Each ship row must match IsFindOrUnlockAriShip, with 0 for LOOCK, 1 for UNLOOCKING and 2
        // for UNLOOCKED, and at least one row stays locked.
        Assert.All(rows, r => Assert.Equal(GalaxyMapManage._instance.IsFindOrUnlockAriShip(r._data.key),
            r.state == SpacecagtView.StateLook.LOOCK ? 0 : r.state == SpacecagtView.StateLook.UNLOOCKING ? 1 : 2));
        Assert.Contains(rows, r => r.state == SpacecagtView.StateLook.LOOCK);
    }
}
