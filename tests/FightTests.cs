// The fight for a planet, played through the host: taps and charged volleys, auto missiles, enemy
// ships, conquest and the next planet.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class FightTests
{
    /// <summary>
    /// Reads the number after the 25-character prefix "Canvas/StartsNumberText: ". It takes the
    /// last such line, which is the newest value shown.
    /// </summary>
    private static int People(string shown)
    {
        return int.Parse(shown.Split('\n').Last(l => l.StartsWith("Canvas/StartsNumberText: ")).Substring(25), CultureInfo.InvariantCulture);
    }

    [Fact]
    public void ATapOnThePlanetLowersItsPeopleAndPaysGold()
    {
        Play p = new Play();
        p.Run("wait 9");
        long gold = Player.GoldCoin;
        // 1.9 s is enough for the rocket to land.
        string shown = p.Run("touch 360 640\nwait 1.9\nshow Canvas");
        // Planet 1001 (180 people a unit, 5 gold a person): missile 1001's AOE 10 kills 2 people.
        Assert.Contains("Canvas/StartsNumberText: 38", shown);
        Assert.Contains("LowerNumberText(Clone): -2", shown);
        Assert.Contains("RewardText(Clone)/Number: G10", shown);
        Assert.Equal(gold + 10, Player.GoldCoin);
        Assert.Equal(38, PlayerDataManager._instance.CurrentPlanetHP);
        p.Run("wait 3");
        // The bar lags the count and is checked 3 s later, to two places.
        Assert.Equal(38f / 40f, UIScene._instence.NumberProgressBar.fillAmount, 2);
    }

    [Fact]
    public void HoldingChargesAVolleyOnlyOnceTheGuideIsPast()
    {
        // During the guide (step < 9) a held finger fires one rocket when lifted.
        Play first = new Play();
        // The guide is not past yet, so the 2 s hold gives one rocket: 40 - 2.
        Assert.Equal(38, People(first.Run("wait 9\nhold 360 640 2\nwait 2.5\nshow StartsNumberText")));

        // A save with guide 19 puts the guide past.
        Play p = new Play(NewSave("\"guide\":\"19\""));
        p.Run("wait 9");
        // 2 s held: one more rocket each 0.2 s, 9 in all, each killing 2 people; the gauge filled meanwhile.
        Assert.Equal(40 - 9 * 2, People(p.Run("hold 360 640 2\nwait 3\nshow StartsNumberText")));
        Assert.True(ContinuousClick._instance.FillerStrip_2.GetComponent<UnityEngine.UI.Image>().fillAmount > 0f);
        // After the finger lifts, charging stops and the animator ends on TouchEnd.
        Assert.False(ContinuousClick._instance.is_begin);
        Assert.Equal("TouchEnd", ContinuousClick._instance.GetComponent<Animator>().GetPlayedState(0));
    }

    [Fact]
    public void AnOwnedMissileFiresByItselfAndIsListedWithItsCooldown()
    {
        // The save gives missile 1002 at level 1 and no pieces.
        Play p = new Play(NewSave("", missiles: "[{\"Key\":\"1002\",\"Level\":1,\"Piece\":0}]"));
        string shown = p.Run("wait 9\nshow AutomaticMissile");
        Assert.Contains("AutomaticMissile/onButton/number: 1", shown);
        long gold = Player.GoldCoin;
        // Missile 1002 fires 0.4 times a second: two rockets in 6 s, each killing 2 or 3 people.
        int people = People(p.Run("wait 6\nshow StartsNumberText"));
        Assert.InRange(people, 40 - 6, 40 - 4);
        Assert.Equal(gold + 5 * (40 - people), Player.GoldCoin);
        AutomaticMissileView row = AutomaticMissile._instence.missileList[0].GetComponent<AutomaticMissileView>();
        Assert.Equal("1002", row.key);
        // The cooldown is 1 / 0.4 = 2.5 s.
        Assert.Equal(2.5f, row.used_cd, 3);
        Assert.InRange(row.progress.fillAmount, 0f, 1f);

        // The list unfolded by itself a second after it filled; its button folds it away (37 px a row + 57, in 20 px steps).
        Transform list = AutomaticMissile._instence.listParent.transform;
        // One row: 37 + 57 = 94, so the list stops at 100, the first 20 px step at or above 94.
        Assert.Equal(100, list.localPosition.y, 0);
        p.Run("tap onButton\nwait 1");
        Assert.Equal(0, list.localPosition.y, 0);
    }

    [Fact]
    public void ATappedShipIsHitDiesAndPaysItsProfit()
    {
        Play p = new Play();
        p.Run("wait 9");
        AirShipView ship = null;
        // Polls for up to 20 s for an enemy ship to come on screen.
        for (int i = 0; i < 40 && ship == null; i++)
        {
            p.Run("wait 0.5");
            ship = ShipOnScreen();
        }
        Assert.NotNull(ship);
        string key = ship._air_data.Key;
        long profit = ship._air_data.Profit;
        long gold = Player.GoldCoin, people = PlayerDataManager._instance.CurrentPlanetHP;
        // Taps follow the ship while it is on screen; the loop ends once it is destroyed.
        for (int i = 0; i < 10 && ship != null && OnScreen(ship.transform.position); i++)
        {
            p.TouchAt(ship.transform.position);
            p.Run("wait 1");
        }
        // A destroyed Unity object compares equal to null.
        Assert.True(ship == null, "the ship survived");
        p.Run("wait 3");
        // Its profit, and 5 gold a person for rockets that went on to the planet once it was gone.
        Assert.Equal(gold + profit + 5 * (people - PlayerDataManager._instance.CurrentPlanetHP), Player.GoldCoin);
        Assert.Contains("tag:AirShip", p.Log);
        // The handbook now has it unlocked.
        Assert.Equal(2, GalaxyMapManage._instance.IsFindOrUnlockAriShip(int.Parse(key)));
    }

    [Fact]
    public void AHitWarshipShowsItsHpBarAndTheDamage()
    {
        // The menu's first boost (after its ad) sends a warship (2301: 600 HP, size 3).
        Play p = new Play();
        p.Run("wait 9\ntap bt_openTrun\ntap SkillButton_1\nwait 1.5");
        // Exactly one warship is expected.
        AirShipView boss = GameObject.Find("AirShip_Parent").GetComponentsInChildren<AirShipView>().Single(v => v._as_type == 3);
        for (int i = 0; i < 20 && !OnScreen(boss.transform.position); i++) p.Run("wait 0.5");
        string shown = "";
        // Up to three taps, each polled for up to 3 s, until the first hit changes the HP.
        for (int t = 0; t < 3 && boss._new_bloodNum == 600; t++)
        {
            p.TouchAt(boss.transform.position);
            for (int i = 0; i < 30 && boss._new_bloodNum == 600; i++) shown = p.Run("wait 0.1\nshow HP");
        }
        Assert.Equal(590, boss._new_bloodNum);
        Assert.Contains("AirShip_2301(Clone)/HP/底图(Clone)/血量(Clone): -10", shown);
        GameObject bar = boss.transform.Find("HP").GetComponent<ShipBlood>().Blood_Obj;
        // The bar's shader takes the remaining fraction, 590 / 600.
        Assert.Equal(590f / 600f, bar.transform.GetChild(0).GetComponent<SpriteRenderer>().material.GetFloat("_BloodValue"), 4);
    }

    [Fact]
    public void ALandingTransportAddsItsPeopleToThePlanet()
    {
        // Planet 1002 sends a transport every 20 s; its people land and leave it.
        Play p = new Play(NewSave("\"CurrentPlanetID\":\"1002\",\"CurrentPlanetHP\":\"100\""));
        p.Run("wait 9");
        TransportShipView transport = null;
        for (int i = 0; i < 30 && transport == null; i++)
        {
            p.Run("wait 1");
            transport = GameObject.Find("AirShip_Parent").GetComponentsInChildren<TransportShipView>().FirstOrDefault();
        }
        Assert.NotNull(transport);
        int people = transport.GetComponent<AirShipView>()._air_data.PeopleNumber;
        long hp = PlayerDataManager._instance.CurrentPlanetHP;
        Transform planet = GameObject.Find("星球").transform;
        // Being reparented to the planet marks the landing.
        for (int i = 0; i < 20 && transport.transform.parent != planet; i++) p.Run("wait 0.5");
        Assert.Equal(planet, transport.transform.parent);
        Assert.Equal(hp + people, PlayerDataManager._instance.CurrentPlanetHP);
        // The planet that the rockets count down holds them too, or it falls with people left.
        Assert.Equal(hp + people, PlanetView._Instance.CurrentBloodNum);
        Assert.Contains("/HP/增加血量(Clone)/增加血量: +" + people, p.Run("show 星球"));
        // The emptied transport is gone within 14 s.
        p.Run("wait 14");
        Assert.True(transport == null, "the transport stayed");
    }

    [Fact]
    public void AConqueredPlanetLeadsToTheNextOneWhichARestartContinues()
    {
        Play p = new Play();
        p.Run("wait 12");
        // The planet's 180 people stand on it; those near a rocket's blast are blown off it.
        Transform aliens = GameObject.Find("AIParent").transform;
        // After 12 s all 180 aliens stand on the planet.
        Assert.Equal(180, aliens.childCount);
        p.Run("touch 360 640\nwait 0.3\ntouch 360 640\nwait 0.3\ntouch 360 640\nwait 3.5");
        Assert.InRange(aliens.childCount, 1, 179);
        // Up to 30 more taps, 0.3 s apart, until the count reaches 0.
        for (int i = 0; i < 30 && PlayerDataManager._instance.CurrentPlanetHP > 0; i++) p.Run("touch 360 640\nwait 0.3");
        string won = p.Run("wait 2.5\nshow Canvas");
        Assert.Contains("Canvas/StartsNumberText: 0", won);
        Assert.Contains("Canvas/NextPlanetRoot/bt_tothePlanet/Text: To the next planet", won);
        // Weapons stopped, aliens blown away, the level chest (7) and the planet's handbook chest (6) granted.
        Assert.False(DF_28Controller._instance.IS_Shooting);
        Assert.Equal(0, aliens.childCount);
        string skin = PlanetView._Instance.CurrentPlanetSkinID;
        Assert.Contains(ReadChestManage._instance._chest_list, c => c.chest_type == 7 && c.chest_ID == 1001);
        // The handbook chest's reward_id is the conquered planet's skin.
        Assert.Contains(ReadChestManage._instance._chest_list, c => c.chest_type == 6 && c.reward_type == 2 && c.reward_id.ToString() == skin);
        // A next planet exists, so the end panel stays hidden.
        Assert.False(UIManagerData.Instence.OverPlane.activeSelf);

        string next = p.Run("tap bt_tothePlanet\nwait 7\nshow Canvas");
        // Planet 1002 starts at 150 after the 7 s transition.
        Assert.Contains("Canvas/StartsNumberText: 150", next);
        Assert.DoesNotContain("NextPlanetRoot", next);
        Assert.Equal("1002", PlayerDataManager._instance.CurrentPlanetID);
        Assert.NotEqual(skin, PlanetView._Instance.CurrentPlanetSkinID);
        Assert.True(DF_28Controller._instance.IS_Shooting);
        Assert.True(AirShipController._instance.enabled);
        Assert.NotEmpty(GameObject.Find("DecorativePlanetParent").GetComponentsInChildren<DecorativePlanetLogic>());
        int people = People(p.Run("touch 360 640\nwait 2\nshow StartsNumberText"));
        Assert.True(people < 150);

        string newSkin = PlanetView._Instance.CurrentPlanetSkinID;
        // A restart keeps the planet, its remaining people and its skin.
        Play again = new Play(p.Save);
        Assert.Equal(people, People(again.Run("wait 9\nshow StartsNumberText")));
        Assert.Equal("1002", PlayerDataManager._instance.CurrentPlanetID);
        Assert.Equal(newSkin, PlanetView._Instance.CurrentPlanetSkinID);
    }

    [Fact]
    public void TheConquestThatFillsAGalaxyGrantsItsHandbookBoxButNotTheNextGalaxysBuff()
    {
        // Galaxy 1001 holds 8 fragments, 1002 11: the 19th fills 1002 and opens 1003 with none.
        Play p = new Play(NewSave("\"CurrentPlanetHP\":\"1\"", fragments: 18));
        p.Run("wait 9\ntouch 360 640\nwait 4");
        Assert.Equal(19, GalaxyMapManage._instance._save_data.GalaxyMapNumber);
        Assert.Contains(ReadChestManage._instance._chest_list, c => c.chest_type == 6 && c.reward_type == 1 && c.reward_id == 1002);
        // ComputeBuff returns its input unchanged when no buff applies.
        Assert.Equal(1f, GalaxyMapManage._instance.ComputeBuff(DataStruct.Buff_Type.MANUAL_MISSILE_DAMAGE, 1f));
    }

    [Fact]
    public void TheLastPlanetConqueredShowsTheEndPanelInstead()
    {
        // Planet 1004's next planet (1005) is not in the table.
        Play p = new Play(NewSave("\"CurrentPlanetID\":\"1004\",\"CurrentPlanetHP\":\"1\""));
        p.Run("wait 9\ntouch 360 640\nwait 4");
        Assert.True(UIManagerData.Instence.OverPlane.activeInHierarchy);
        Assert.True(UIManagerData.Instence.SuccesImage.activeInHierarchy);
        Assert.False(UIManagerData.Instence.NextButton.activeSelf);
        // Closed by its close button, the fireworks stop.
        UIManagerData.Instence.CloseNextPlane();
        p.Run("wait 3");
        // GameObject.Find returns a plain null when nothing matches, so chaining with ?? checks
        // all three effects.
        Assert.Null(GameObject.Find("_win_effect_0(Clone)") ?? GameObject.Find("_win_effect_1(Clone)") ?? GameObject.Find("_win_effect_2(Clone)"));
    }
}
