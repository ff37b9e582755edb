/*
 * Exercises the menu opened by bt_openTrun (wheel, boosts, diamond bags, friends, help), the buff
 * slots behind scene_button, the settings sliders, the rate popup and sound playback through the
 * Play host. Tests read state from singletons such as EventDataManage, ReadChestManage and
 * PlayerPrefs, and search the text that "show" lines print. NoVideo replaces the ads manager, and
 * the SDKFuc test setters turn payment and sign-in on, the latter two being reset in finally
 * blocks. Restart tests build a new Play from the previous one's Save.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void AWheelSpinAfterAnAdPaysTheJackpotOrAGoldChestAndCountsTheMisses()
    {
        var p = new Play();
        p.Run("wait 9\ntap bt_openTrun");
        int diamonds = Player.Diamond, chests = ReadChestManage._instance._chest_list.Count;
        // During the 1.5 s spin the TrunButton is hidden, and the result is only checked after 5
        // more seconds.
        string output = p.Run("tap TrunButton\nwait 1.5\nshow LuckyTurn");
        Assert.DoesNotContain("TrunButton", output);
        output = p.Run("wait 5\nshow LuckyTurn");
        // The outcome is random, so both branches are checked. A jackpot pays 3 diamonds and puts
        // the miss count back to 1. Otherwise a gold chest 1051 or 1052 is added and the count
        // goes from 1 to 2. GetInt's default of 1 makes an unset key read as 1.
        if (Player.Diamond > diamonds)
        {
            Assert.Equal(diamonds + 3, Player.Diamond);
            Assert.Equal(1, PlayerPrefs.GetInt("RangeDiamondFailedTimes", 1));
        }
        else
        {
            Assert.Equal(chests + 1, ReadChestManage._instance._chest_list.Count);
            Assert.Contains(ReadChestManage._instance._chest_list.Last().chest_ID, new[] { 1051, 1052 });
            Assert.Equal(2, PlayerPrefs.GetInt("RangeDiamondFailedTimes", 1));
        }
        // After the spin the button is back and reads "Free spin".
        Assert.Contains("TrunButton/tx_freespin: Free spin", output);
    }

    [Fact]
    public void TheFifteenthSpinWithoutJackpotPaysTheJackpotAndStartsTheCountAgain()
    {
        var p = new Play();
        p.Run("wait 9\ntap bt_openTrun");
        // Setting the miss count to 15 before the tap makes this spin the jackpot, as the test's
        // name states. The count then restarts at 1.
        PlayerPrefs.SetInt("RangeDiamondFailedTimes", 15);
        int diamonds = Player.Diamond;
        string output = p.Run("tap TrunButton\nwait 4\nshow Reward_Tips");
        Assert.Equal(diamonds + 3, Player.Diamond);
        Assert.Contains("Reward_Tips/Diamonds_tipstext: Jackpot", output);
        Assert.Contains("Reward_Tips/Diamonds_number: 3", output);
        Assert.Equal(1, PlayerPrefs.GetInt("RangeDiamondFailedTimes"));
    }

    /// <summary>An ads manager whose video cannot be fetched (code 0).</summary>
    private class NoVideo : VideoAdslib.IAdsManager
    {
        /// <summary>
        /// The callback runs synchronously inside the click, so the failure is handled before
        /// ClickVideoAds returns.
        /// </summary>
        public override void ClickVideoAds(string type, VideoAdslib.VideoAdsCallBack incallback, int adsType = 0) { incallback(0, type); }
    }

    [Fact]
    public void AWheelAdThatCannotBeFetchedShowsTheFailureNotice()
    {
        var p = new Play();
        p.Run("wait 9\ntap bt_openTrun");
        // The manager is swapped after the menu opens and before the spin, so only the spin's ad
        // request reaches NoVideo.
        VideoAdslib.IAdsManager.instance = new GameObject("NoVideo").AddComponent<NoVideo>();
        p.Run("tap TrunButton\nwait 1");
        Assert.True(MainWindow_UI._MainWindow_UI.AD_Failed.activeInHierarchy);
        // With the failure notice up, the waiting overlay is off.
        Assert.False(MainWindow_UI._MainWindow_UI.Wait_AD.activeSelf);
    }

    /// <summary>The ships flying under AirShip_Parent by AirShipView._as_type (3 warship, 2 ship group, 4 transport).</summary>
    private static int Ships(int type)
    {
        Transform parent = GameObject.Find("AirShip_Parent").transform;
        int n = 0;
        for (int i = 0; i < parent.childCount; i++)
        {
            AirShipView ship = parent.GetChild(i).GetComponent<AirShipView>();
            if (ship != null && ship._as_type == type) n++;
        }
        return n;
    }

    [Fact]
    public void EachBoostAfterAnAdBringsItsShipsAndClosesThePanel()
    {
        var p = new Play();
        p.Run("wait 9");
        Assert.True(BackGroundMusic._instence.GetComponent<AudioSource>().isPlaying);
        p.Run("tap bt_openTrun\ntap SkillButton_1\nwait 0.5");
        // No warship after 0.5 s but one after 1.5 s, so it arrives about a second after the
        // boost.
        Assert.Equal(0, Ships(3));
        p.Run("wait 1");
        Assert.Equal(1, Ships(3));
        Assert.Equal("CloseDialUI", MainWindow_UI._MainWindow_UI.Canvas_An.GetPlayedState(0));
        // The warship's own music plays over the paused background music.
        Assert.False(BackGroundMusic._instence.GetComponent<AudioSource>().isPlaying);
        Assert.Contains(EffectSoundManager._EffectSoundManager.audioAource.Keys, s => s.loop && s.clip.name == "Sound/MUSICBIGWARPSHIP");

        p.Run("tap bt_openTrun\ntap SkillButton_2\nwait 1.5");
        Assert.Equal(3, Ships(2));
        Transform group = GameObject.Find("AirShip_Parent").GetComponentsInChildren<AirShipView>().First(s => s._as_type == 2).transform;
        Assert.True(group.childCount > 0);
        p.Run("tap bt_openTrun\ntap SkillButton_3\nwait 1.5");
        Assert.Equal(3, Ships(4));
    }

    [Fact]
    public void ABoostTakenWhileThePlanetIsDownComesWithTheNextPlanet()
    {
        var p = new Play(NewSave("\"CurrentPlanetHP\":\"1\",\"guide\":\"19\""));
        p.Run("wait 9\ntouch 360 640\nwait 3");
        Assert.Equal(0, PlayerDataManager._instance.CurrentPlanetHP);
        // With the planet at zero people, the boost is held as Is_ShowBoss instead of sending a
        // warship.
        p.Run("tap bt_openTrun\ntap SkillButton_1\nwait 1.5");
        Assert.Equal(0, Ships(3));
        Assert.True(PlayerDataManager._instance.Is_ShowBoss);
        p.Run("tap CloseTurnButton\ntap bt_tothePlanet\nwait 7");
        Assert.Equal("1002", PlayerDataManager._instance.CurrentPlanetID);
        Assert.Equal(1, Ships(3));
        // The boost is spent: the planet after that comes without it.
        for (int i = 0; i < 150 && Player.CurrentPlanetHP > 0; i++) p.Run("touch 360 640\nwait 0.1");
        p.Run("wait 3\ntap bt_tothePlanet\nwait 7");
        Assert.Equal("1003", PlayerDataManager._instance.CurrentPlanetID);
        Assert.Equal(0, Ships(3));
    }

    [Fact]
    public void AnUnpaidDiamondBagShowsTheToastAndGrantsNothing()
    {
        var p = new Play();
        p.Run("wait 9\ntap bt_openTrun");
        int diamonds = Player.Diamond;
        // The purchase request is logged as "SDK BuyProductID 1". Without payment the toast
        // appears, no diamonds are added and the ad mask stays off. The toast is gone two seconds
        // later.
        string output = p.Run("tap DiamondBagButton_1\nshow NetWorkFailed/ThisLayer");
        Assert.Contains("SDK BuyProductID 1", output);
        Assert.Contains("NetWorkFailed/ThisLayer/NetWorkFaild: Connection failed", output);
        Assert.Equal(diamonds, Player.Diamond);
        Assert.False(MainWindow_UI._MainWindow_UI.AD_Mask.activeSelf);
        Assert.Contains("nothing shown", p.Run("wait 2\nshow NetWorkFailed/ThisLayer"));
    }

    [Fact]
    public void APaidDiamondBagAddsItsDiamonds()
    {
        var p = new Play();
        p.Run("wait 9\ntap bt_openTrun");
        int diamonds = Player.Diamond;
        // Payment is allowed only inside the try, so a failed assertion still switches it back
        // off.
        SDKFuc.TestSetPaid(true);
        try
        {
            string output = p.Run("tap DiamondBagButton_4\nshow NetWorkFailed/ThisLayer");
            Assert.Equal(diamonds + 400, Player.Diamond);
            Assert.Contains("nothing shown", output);
        }
        finally { SDKFuc.TestSetPaid(false); }
    }

    [Fact]
    public void ConnectingFriendsSignsInRaisesSnapAndOffersInviteAndRate()
    {
        var p = new Play();
        p.Run("wait 9\ntap bt_openTrun\ntap ConnectedButton");
        Assert.Equal(0, ReadSkillManage._instance.GetSkillData(DataStruct.Skill_Type.SNAP)._level);
        SDKFuc.TestAllowSignIn("Ace");
        try
        {
            // Once sign-in is allowed, the same tap raises SNAP to 1, shows the signed-in name and
            // hides the button.
            string output = p.Run("tap ConnectedButton\nshow Friends");
            Assert.Equal(1, ReadSkillManage._instance.GetSkillData(DataStruct.Skill_Type.SNAP)._level);
            Assert.Contains("Friends/tx_friendsDescribe2: Ace", output);
            Assert.DoesNotContain("ConnectedButton", output);
            output = p.Run("tap InviteButton\ntap CommentButton");
            Assert.Contains("SDK InviteFriend", output);
            Assert.Contains("SDK Comment", output);
            // Rating through the friends panel stores "1" under Comments, which is the value that
            // keeps the rate popup away later.
            Assert.Equal("1", PlayerPrefs.GetString("Comments"));
        }
        finally { SDKFuc.TestSignIn(null); SDKFuc.TestAllowSignIn(null); }
    }

    [Fact]
    public void HelpOpensAndClosesAndTheCloseButtonClosesThePanel()
    {
        var p = new Play();
        p.Run("wait 9\ntap bt_openTrun");
        Assert.Equal("OpenDialUI", MainWindow_UI._MainWindow_UI.Canvas_An.GetPlayedState(0));
        // The help panel's fragment text reads "2~4".
        Assert.Contains("HelpPlane/Help_Car_01: 2~4", p.Run("tap HelpButton_O\nshow HelpPlane"));
        Assert.Contains("nothing shown", p.Run("tap HelpButton_C\nwait 0.5\nshow HelpPlane"));
        string output = p.Run("tap CloseTurnButton\nshow Friends");
        Assert.Equal("CloseDialUI", MainWindow_UI._MainWindow_UI.Canvas_An.GetPlayedState(0));
        Assert.DoesNotContain("ConnectedButton", output);
    }

    /// <summary>The gold that a tap on the planet pays once its rocket lands.</summary>
    private static long TapGold(Play p)
    {
        // The difference covers everything paid during the 1.9 s, not only this tap's rocket.
        long gold = PlayerDataManager._instance.GoldCoin;
        p.Run("touch 360 640\nwait 1.9");
        return PlayerDataManager._instance.GoldCoin - gold;
    }

    [Fact]
    public void ABuffRaisesIncomeWhileItCountsDownIsKeptAcrossARestartAndEnds()
    {
        var p = new Play();
        p.Run("wait 9");
        // Missile 1001's AOE 10 kills 2 people a tap at 5 gold; "Super power" doubles damage and range: AOE 20
        // kills 3 or 4. (No critical hits yet: they come with the galaxy's buffs, loaded from a save.)
        Assert.Equal(10, TapGold(p));
        p.Run("tap scene_button\ntap bt_buff_3\nwait 1.5");
        // With the buff on, AOE 20 kills 3 or 4 people, which at 5 gold each is 15 to 20.
        Assert.InRange(TapGold(p), 15, 20);
        string before = p.Run("tap scene_button\nshow bt_buff_3");
        // A timer starting at 00:09:5x is a ten-minute buff.
        Assert.Contains("bt_buff_3/time_3: 00:09:5", before);
        // The countdown follows the wall clock, so the real sleep together with the game's wait
        // must change the shown time.
        Thread.Sleep(1100);
        Assert.NotEqual(before, p.Run("wait 1.1\nshow bt_buff_3"));
        // As if the player had taken the buff ten minutes less three seconds ago.
        DateTime end = DateTime.Now.AddSeconds(3);
        EventDataManage._instance.GetBuffData(3001).target_time = end.ToString();
        // Saved ahead of it, a buff that the table no longer holds is dropped at the load.
        EventDataManage._instance._save_list.Insert(0, new EventSaveData { buff_id = 3999, target_time = end.ToString() });
        // SaveData writes both entries, so the restart loads the shortened buff and the unknown
        // one.
        EventDataManage._instance.SaveData();

        var again = new Play(p.Save);
        // After the restart the shortened buff shows under ten seconds and still doubles damage
        // and range.
        Assert.Contains("bt_buff_3/time_3: 00:00:0", again.Run("wait 9\ntap scene_button\nshow bt_buff_3"));
        Assert.Equal(2f, EventDataManage._instance.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGEANDRANGE, 1f));
        Assert.Null(EventDataManage._instance.GetBuffData(3999));
        // Sleeps until 100 ms past the end. The next tick then shows 00:00:00, removes buff 3001
        // and brings its factor back to 1.
        Thread.Sleep(end - DateTime.Now + TimeSpan.FromMilliseconds(100));
        Assert.Contains("bt_buff_3/time_3: 00:00:00", again.Run("wait 1.1\nshow bt_buff_3"));
        Assert.Null(EventDataManage._instance.GetBuffData(3001));
        Assert.Equal(1f, EventDataManage._instance.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGEANDRANGE, 1f));
    }

    [Fact]
    public void EachBuffSlotGrantsAndCountsDownItsOwnBuff()
    {
        var p = new Play();
        p.Run("wait 9\ntap scene_button\ntap bt_buff_1\nwait 1.5\ntap scene_button\ntap bt_buff_2\nwait 1.5");
        // Each slot doubles only its own buff type. Slot 3 was not taken, so its type stays at 1.
        Assert.Equal(2f, EventDataManage._instance.ComputeBuff(DataStruct.Buff_Type.MISSILE_FREQUENCY, 1f));
        Assert.Equal(2f, EventDataManage._instance.ComputeBuff(DataStruct.Buff_Type.SKILL_CD_TIME, 1f));
        Assert.Equal(1f, EventDataManage._instance.ComputeBuff(DataStruct.Buff_Type.MISSILE_DAMAGEANDRANGE, 1f));

        var again = new Play(p.Save);
        string output = again.Run("wait 9\ntap scene_button\nshow pop_layer");
        // Both timers survive the restart at about ten minutes, and the untaken slot reads zero.
        Assert.Contains("bt_buff_1/time_1: 00:09:5", output);
        Assert.Contains("bt_buff_2/time_2: 00:09:5", output);
        Assert.Contains("bt_buff_3/time_3: 00:00:00", output);
        Assert.Equal(2f, EventDataManage._instance.ComputeBuff(DataStruct.Buff_Type.SKILL_CD_TIME, 1f));
    }

    [Fact]
    public void TheFifthConquestOpensTheRatePopupAndRatingClosesIt()
    {
        // NewSave's second argument of 4 gives a GalaxyMapNumber of 5 after the one-tap conquest,
        // as asserted, and that conquest opens the popup.
        var p = new Play(NewSave("\"CurrentPlanetHP\":\"1\"", 4));
        string output = p.Run("wait 9\ntouch 360 640\nwait 3\nshow CommentsPop");
        Assert.Equal(5, GalaxyMapManage._instance._save_data.GalaxyMapNumber);
        Assert.Contains("CommentsPop/commentsPop/lickThis: Do you like this game?", output);
        output = p.Run("tap comments\nshow CommentsPop");
        Assert.Contains("SDK Comment", output);
        Assert.DoesNotContain("lickThis", output);
        Assert.Equal("1", PlayerPrefs.GetString("Comments"));
    }

    [Fact]
    public void TheRatePopupClosesOnCloseAndDoesNotOpenOnOtherConquestsOrOnceRated()
    {
        var p = new Play(NewSave("\"CurrentPlanetHP\":\"1\"", 4));
        // Closing plays Comments_Close. After 0.4 s more the popup is gone and Comments stays
        // empty, so closing does not count as rating.
        p.Run("wait 9\ntouch 360 640\nwait 3\ntap close\nwait 0.2");
        Assert.Equal("Comments_Close", MainWindow_UI._MainWindow_UI.Canvas_An.GetPlayedState(0));
        Assert.Contains("nothing shown", p.Run("wait 0.4\nshow commentsPop"));
        Assert.Equal("", PlayerPrefs.GetString("Comments"));

        // A save one conquest earlier reaches only 4, and no popup opens.
        var fourth = new Play(NewSave("\"CurrentPlanetHP\":\"1\"", 3));
        Assert.Contains("nothing shown", fourth.Run("wait 9\ntouch 360 640\nwait 3\nshow commentsPop"));
        Assert.Equal(4, GalaxyMapManage._instance._save_data.GalaxyMapNumber);

        // A save already holding Comments "1" skips the popup even on the fifth conquest.
        var rated = new Play(NewSave("\"CurrentPlanetHP\":\"1\",\"Comments\":\"1\"", 4));
        Assert.Contains("nothing shown", rated.Run("wait 9\ntouch 360 640\nwait 3\nshow commentsPop"));
        Assert.Equal(5, GalaxyMapManage._instance._save_data.GalaxyMapNumber);
    }

    [Fact]
    public void TheSlidersSetTheVolumesAndAreKeptAfterARestart()
    {
        var p = new Play();
        // The 0.1 s wait after opening Settings comes before the slides.
        p.Run("wait 9\ntap bt_setting\nwait 0.1\nslide music 0.8\nslide soundEffects 0.3\ntap bt_close");
        AudioSource music = BackGroundMusic._instence.GetComponent<AudioSource>();
        Assert.Equal(0.8f, music.volume, 3);
        // The effects slider's 0.3 shows up on an effect source kept in audioAource, not only on
        // the slider.
        Assert.Contains(EffectSoundManager._EffectSoundManager.audioAource, s => s.Value == 2 && Math.Abs(s.Key.volume - 0.3f) < 1e-3);
        Assert.Contains("nothing shown", p.Run("wait 0.5\nshow sp_settingLayer"));

        var again = new Play(p.Save);
        // The music plays at the kept volume before Settings is opened again.
        again.Run("wait 9");
        Assert.Equal(0.8f, BackGroundMusic._instence.GetComponent<AudioSource>().volume, 3);
        again.Run("tap bt_setting\nwait 0.1");
        // Reopened after the restart, both sliders show the kept values.
        SettingPopUp settings = UIScene._instence.sp_settingLayer.GetComponent<SettingPopUp>();
        Assert.Equal(0.8f, settings.music.value, 3);
        Assert.Equal(0.3f, settings.soundEffects.value, 3);
        // Settings' comment button rates the game too, storing "1" under Comments.
        Assert.Contains("SDK Comment", again.Run("tap bt_comments"));
        Assert.Equal("1", PlayerPrefs.GetString("Comments"));
    }

    [Fact]
    public void EffectsPlayFromTheListAndAreRemovedWhenTheyEndWhileTheMusicPausesAndPlays()
    {
        var p = new Play(NewSave("\"CurrentPlanetHP\":\"1\""));
        p.Run("wait 9");
        AudioSource music = BackGroundMusic._instence.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        p.Run("tap bt_setting");
        EffectSoundManager sounds = EffectSoundManager._EffectSoundManager;
        // Copied to an array because ended sources are removed from the dictionary while the loop
        // below runs its checks.
        AudioSource[] played = sounds.audioAource.Keys.ToArray();
        // The tap's effect plays at 0.5 volume.
        Assert.Contains(played, s => s.isPlaying && Math.Abs(s.volume - 0.5f) < 1e-3);
        p.Run("wait 1.2");
        foreach (AudioSource s in played)
        {
            Assert.False(sounds.audioAource.ContainsKey(s));
            // An ended effect leaves both the dictionary and the manager's AudioSource components.
            Assert.DoesNotContain(s, sounds.GetComponents<AudioSource>());
        }

        // A conquest pauses the music for its own looped tune; the next planet stops that and plays the music again.
        p.Run("tap bt_close\nwait 0.5\ntouch 360 640\nwait 3");
        Assert.False(music.isPlaying);
        // Single requires exactly one looping source, the conquest tune.
        AudioSource occupy = sounds.audioAource.Keys.Single(s => s.loop);
        Assert.Equal("Sound/MUSICOCCUPY", occupy.clip.name);
        p.Run("tap bt_tothePlanet\nwait 0.5");
        Assert.False(sounds.audioAource.ContainsKey(occupy));
        // The tune stops as soon as bt_tothePlanet is tapped, but the music resumes only after
        // another second.
        Assert.False(music.isPlaying);
        p.Run("wait 1");
        Assert.True(music.isPlaying);
    }
}
