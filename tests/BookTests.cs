using System.Globalization;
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

    [Fact]
    public void HandbookShowsTheGalaxyPlanetsAndShipsThatPlayFound()
    {
        Play p = new Play();
        p.Run("wait 9");
        Transform ships = GameObject.Find("AirShip_Parent").transform;
        AirShipView ship = null;
        for (int i = 0; i < 40 && ship == null; i++)
        {
            p.Run("wait 0.5");
            ship = ships.Cast<Transform>().Select(t => t.GetComponent<AirShipView>()).FirstOrDefault(v => v._as_type == 1 && OnScreen(v));
        }
        int killed = int.Parse(ship._air_data.Key);
        for (int i = 0; i < 10 && ship != null && OnScreen(ship); i++)
        {
            Vector3 s = Camera.main.WorldToScreenPoint(ship.transform.position);
            p.Run(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}\nwait 1", s.x, s.y));
        }
        for (int i = 0; i < 30 && PlayerDataManager._instance.CurrentPlanetHP > 0; i++) p.Run("touch 360 640\nwait 0.3");
        p.Run("wait 2.5\ntap bt_tothePlanet\nwait 7");

        string galaxies = p.Run("tap bt_Illustrations\nshow constellationLayer");
        Assert.Contains("constellationUnit(Clone)/tx_name: Aries", galaxies);
        Assert.Contains("constellationUnit(Clone)/tx_sidebar: Unlit", galaxies);
        ConstellationView aries = HandBook._instence.constellationList.Select(g => g.GetComponent<ConstellationView>()).First(v => v._data.ID == 1001);
        Constellation map = aries.StarMap.GetComponent<Constellation>();
        Assert.Equal(1, map.number);
        Assert.Equal(map.star, map.ConstellationList[0].sprite);
        Assert.NotEqual(map.star, map.ConstellationList[2].sprite);

        string planets = p.Run("tap bt_planets\nshow plantsLayer");
        PlanetsView[] cells = HandBook._instence.plantsLayer.GetComponentsInChildren<PlanetsView>();
        Assert.Equal(new[] { PlanetsView.StateLook.UNLOOCKED, PlanetsView.StateLook.UNLOOCKING, PlanetsView.StateLook.LOOCK, PlanetsView.StateLook.LOOCK },
            cells.Select(c => c.state).ToArray());
        Assert.Contains("plantsUnit(Clone)/tx_name: Planet " + LoadPassedPlanetRecord._instance.passedPlanetList[1], planets);
        Assert.Contains("plantsUnit(Clone)/tx_population_number: 150", planets);

        p.Run("tap bt_spacecragt");
        SpacecagtView[] rows = HandBook._instence.spacecragtLayer.GetComponentsInChildren<SpacecagtView>();
        Assert.Equal(ReadAirshipData._instance.GetAllData().Count, rows.Length);
        Assert.Equal(SpacecagtView.StateLook.UNLOOCKED, rows.First(r => r._data.key == killed).state);
        Assert.All(rows, r => Assert.Equal(GalaxyMapManage._instance.IsFindOrUnlockAriShip(r._data.key),
            r.state == SpacecagtView.StateLook.LOOCK ? 0 : r.state == SpacecagtView.StateLook.UNLOOCKING ? 1 : 2));
        Assert.Contains(rows, r => r.state == SpacecagtView.StateLook.LOOCK);
    }

    private static bool OnScreen(AirShipView v)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(v.transform.position);
        return s.x > 100 && s.x < 620 && s.y > 100 && s.y < 1180;
    }
}
