/*
 * Drives the upgrades window (overlord level, overlord projects, skills and missiles) through host
 * commands and checks both what it shows and what gold, diamonds, pieces and levels end up as.
 * Most tests start from Veteran or a crafted save, run taps and waits, and then read the managers'
 * singletons directly. A restart on the same save folder checks what persists. Sign-in is switched
 * on only inside try blocks, and each finally switches it back off. This matters because the
 * assembly runs its tests one at a time and they share these statics.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using Skill = DataStruct.Skill_Type;

public class SkillsTests
{

    /// <summary>
    /// Reads the saved level of a skill type from the whole skill table. It throws if the type is
    /// absent.
    /// </summary>
    private static int Level(Skill type) { return ReadSkillManage._instance.GetALlSkillData()[type]; }

    /// <summary>
    /// Takes the first owned-missile entry with that key. It throws when none matches, so a test
    /// naming a missing key fails here.
    /// </summary>
    private static DataStruct.DFJsonDataStruct Missile(string key) { return UnlockDFManager._instance.GetAllDFData().First(d => d.Key == key); }

    /// <summary>A player past the tutorial with three galaxy fragments (every tab and skill row open) and 1000 diamonds, in the main scene.</summary>
    private static Play Veteran()
    {
        // The prefs are set after the game starts but before the first wait runs any frame.
        Play p = new Play();
        PlayerPrefs.SetString("guide", "19");
        PlayerPrefs.SetString("DiamondNumber", "1000");
        // Nine seconds takes the game past the loading screen into the main scene (StartTests
        // shows loading still up at 3 s and the HUD by 9 s).
        p.Run("wait 9");
        // Three fragments are added one at a time, as conquests would add them.
        for (int i = 0; i < 3; i++) GalaxyMapManage._instance.AddGalaxyMapFragment();
        return p;
    }

    /// <summary>
    /// The short waits let each opened panel fill its rows before the next tap or show.
    /// </summary>
    private const string OpenSkillsTab = "tap bt_upGradeLayer\nwait 0.5\ntap bt_skills\nwait 0.2";

    /// <summary>
    /// One row per skill. The row path picks the button and the icon names the UIScene field that
    /// the unlock reveals. The first row is the template itself and the rest are its clones,
    /// indexed by #n.
    /// </summary>
    [Theory]
    [InlineData("SkillsRow/button", "bg_heavyBomb", "bt_heavyBomb")]
    [InlineData("SkillsRow(Clone)/button#0", "bg_meteorShower", "bt_meteorShower")]
    [InlineData("SkillsRow(Clone)/button#1", "bg_weaponSkill", "bt_weaponSkill")]
    [InlineData("SkillsRow(Clone)/button#2", "bg_nuclearBombSkill", "bt_nuclearBombSkill")]
    [InlineData("SkillsRow(Clone)/button#3", "bg_snapSkill", "bt_snapSkill")]
    public void AnUnlockedSkillLowersThePeopleAndItsSavedCooldownHoldsTheButton(string row, string icon, string button)
    {
        Play p = Veteran();
        // Sign-in is needed by the snap row, so every case runs signed in.
        SDKFuc.TestAllowSignIn("tester");
        try
        {
            // Reads the icon by field name through reflection, so one theory serves all five
            // skills.
            Image bg = (Image)typeof(UIScene).GetField(icon).GetValue(UIScene._instence);
            Assert.False(bg.gameObject.activeSelf);
            p.Run(OpenSkillsTab + "\ntap " + row + "\nwait 0.2\ntap bt_close\nwait 1");
            Assert.True(bg.gameObject.activeSelf);

            long people = Player.CurrentPlanetHP;
            // The first tap uses the skill. The second, 9 s later, must find no tappable button,
            // which shows the cooldown outlasts 9 s.
            string output = p.Run("tap " + button + "\nwait 9\ntap " + button);
            Assert.True(Player.CurrentPlanetHP < people, "people " + people + " -> " + Player.CurrentPlanetHP);
            Assert.Contains("no button to tap: " + button, output);
            // Child 1's fill strictly between 0 and 1 means the cooldown has started but not
            // finished.
            float cooldown = bg.transform.GetChild(1).GetComponent<Image>().fillAmount;
            Assert.True(cooldown > 0 && cooldown < 1, "cooldown " + cooldown);

            // A new Play on the same save acts as a restart. A still-locked button there shows the
            // cooldown was saved.
            new Play(p.Save).Run("wait 9");
            Image again = (Image)typeof(UIScene).GetField(icon).GetValue(UIScene._instence);
            Assert.True(again.gameObject.activeSelf);
            Assert.False(again.transform.GetChild(0).GetComponent<Button>().interactable);
        }
        finally { SDKFuc.TestSignIn(null); }
    }

    [Fact]
    public void TheSkillsTabUnlocksAndUpgradesForDiamondsAndSnapOnlyAfterSignIn()
    {
        Play p = Veteran();
        // Taken after Veteran's 1000, so the sums below are relative to the real starting balance.
        int diamonds = Player.Diamond;
        string shown = p.Run(OpenSkillsTab + "\nshow ly_skills");
        Assert.Contains("SkillsRow(Clone)/name: Missile rain", shown);
        Assert.Contains("SkillsRow(Clone)/button/Diamonds: 50", shown);

        // The first level of missile rain costs 50 diamonds, as the row showed.
        p.Run("tap SkillsRow(Clone)/button#0\nwait 0.2");
        Assert.Equal(1, Level(Skill.MISSILE_RAIN));
        Assert.Equal(diamonds - 50, Player.Diamond);
        Assert.True(UIScene._instence.bg_meteorShower.gameObject.activeSelf);
        // The second level costs 100 more, so the total spent is 50 + 100 = 150.
        p.Run("tap SkillsRow(Clone)/button#0\nwait 0.2");
        Assert.Equal(2, Level(Skill.MISSILE_RAIN));
        Assert.Equal(diamonds - 150, Player.Diamond);

        // Tapped while signed out, the snap row neither raises the level nor shows the icon.
        p.Run("tap SkillsRow(Clone)/button#3\nwait 0.2");
        Assert.Equal(0, Level(Skill.SNAP));
        Assert.False(UIScene._instence.bg_snapSkill.gameObject.activeSelf);
        SDKFuc.TestAllowSignIn("tester");
        try
        {
            p.Run("tap SkillsRow(Clone)/button#3\nwait 0.2");
            Assert.Equal(1, Level(Skill.SNAP));
            Assert.True(UIScene._instence.bg_snapSkill.gameObject.activeSelf);
        }
        finally { SDKFuc.TestSignIn(null); }
    }

    [Fact]
    public void TheOverlordLevelUpAndAProjectUpgradeSpendGoldAndTheProjectsBuffRaisesTheMissilesDamage()
    {
        // 1100 gold is exactly the 1000 overlord level-up plus the 100 project upgrade, so both
        // purchases are affordable and leave 0.
        Play p = new Play(NewSave("\"GoldNumber\":\"1100\""));
        p.Run("wait 9");
        // The baseline attack of a tapped missile, before any project level.
        Assert.Equal(10f, ManualRocketAttack(p));
        long gold = Player.GoldCoin;
        string shown = p.Run("tap bt_upGradeLayer\nwait 0.5\nshow ly_overlord");
        Assert.Contains("OverLordRow/name: Missile damage", shown);
        Assert.Contains("OverLordRow/button/tx_gold: G100", shown);
        Assert.Contains("bt_unlockSkills/tx_unlockSkills: Upgrade to Lv. 2 Overlord G1000", shown);

        // After the level-up a second project row (Missile range) appears, and the next level's
        // price reads G5K.
        shown = p.Run("tap bt_unlockSkills\nwait 0.2\nshow ly_overlord");
        Assert.Equal(gold - 1000, Player.GoldCoin);
        Assert.Equal(2, OverlordDataManage._instance._save_data.Overlord_Level);
        Assert.Contains("OverLordRow(Clone)/name: Missile range", shown);
        Assert.Contains("bt_unlockSkills/tx_unlockSkills: Upgrade to Lv. 3 Overlord G5K", shown);

        // The 100 for project 2001 brings total spending to 1100. The next level's price rises to
        // G300.
        shown = p.Run("tap OverLordRow/button\nwait 0.2\nshow OverLordRow");
        Assert.Equal(gold - 1100, Player.GoldCoin);
        Assert.Equal(1, OverlordDataManage._instance.GetAllOverLordData()[2001]);
        Assert.Contains("OverLordRow/level: L1", shown);
        Assert.Contains("OverLordRow/button/tx_gold: G300", shown);

        p.Run("tap bt_close\nwait 1");
        // Checked before the planet touch below, which must reach the planet rather than a window
        // left in front of it.
        Assert.False(SkillsLayer._instence._mask.interactable);
        // One level of project 2001 raises the tapped missile's attack from 10 to 11.
        Assert.Equal(11f, ManualRocketAttack(p));
    }

    [Fact]
    public void WithASingleOverlordProjectTheUpgradesWindowStillFillsItsRows()
    {
        string save = NewSave("\"guide\":\"19\"");
        // A save with only project 2001 lists a single project. Both the overlord tab and the
        // skills tab must still list their rows.
        System.IO.File.WriteAllText(System.IO.Path.Combine(save, "OverlordJsonData.json"),
            RSAEncryption.Encrypt("{\"Overlord_Level\":1,\"Project_Level_list\":{\"2001\":0}}"));
        Play p = new Play(save);
        Assert.Contains("OverLordRow/name: Missile damage", p.Run("wait 9\ntap bt_upGradeLayer\nwait 0.5\nshow ly_overlord"));
        Assert.Contains("SkillsRow(Clone)/name: Missile rain", p.Run("tap bt_skills\nwait 0.2\nshow ly_skills"));
    }

    /// <summary>The attack of the missile that a tap on the planet fires.</summary>
    private static float ManualRocketAttack(Play p)
    {
        // Touches the planet. The last RocketView of _type 2 under DF_28Parent is the rocket that
        // touch fired.
        p.Run("touch 360 640");
        float attack = GameObject.Find("DF_28Parent").GetComponentsInChildren<RocketView>().Last(r => r._type == 2)._attack;
        // The wait lets that rocket play out, so a later call finds only its own rocket as the
        // last.
        p.Run("wait 3");
        return attack;
    }

    [Fact]
    public void TheSnapCutsATenthOfThePeopleAndOfEachShipsHealth()
    {
        Play p = Veteran();
        SDKFuc.TestAllowSignIn("tester");
        try { p.Run(OpenSkillsTab + "\ntap SkillsRow(Clone)/button#3\nwait 0.2\ntap bt_close"); }
        finally { SDKFuc.TestSignIn(null); }
        Transform ships = GameObject.Find("AirShip_Parent").transform;
        // Polls for up to 20 × 0.5 s = 10 s until at least one ship is under the parent.
        for (int i = 0; i < 20 && ships.childCount == 0; i++) p.Run("wait 0.5");
        AirShipView ship = ships.GetChild(0).GetComponent<AirShipView>();
        float health = ship._new_bloodNum;
        long people = Player.CurrentPlanetHP;

        p.Run("tap bt_snapSkill\nwait 1.2");
        // Population loses a tenth by integer division; for example, 1234 becomes 1234 − 123 =
        // 1111.
        Assert.Equal(people - people / 10, Player.CurrentPlanetHP);
        // Ship health loses a tenth rounded to a whole number; for example, 120 becomes 120 − 12 =
        // 108.
        Assert.Equal(health - (long)System.Math.Round(health * 0.1f), ship._new_bloodNum);
    }

    [Fact]
    public void AMissileRowOpensItsPopUpWhichUpgradesTheMissileWhenItsPiecesReachTheNextLevelsNeed()
    {
        Play p = Veteran();
        // Five pieces exactly meet the first level's need of 5, as the row's 5/5 shows.
        UnlockDFManager._instance.AddDFFragment("1002", 5);
        string shown = p.Run("tap bt_upGradeLayer\nwait 0.5\ntap bt_missile\nwait 0.2\nshow ly_missile");
        Assert.Contains("MissileRow/level: L0", shown);
        Assert.Contains("MissileRow/progress: 5/5", shown);

        shown = p.Run("tap MissileRow/button\nwait 0.2\nshow MissilePopUp");
        Assert.Contains("MissilePopUp/missileName: Cruise missile", shown);
        Assert.Contains("MissilePopUp/progress: 5/5", shown);
        // While the upgrade is affordable, the pop-up shows no "not enough" card.
        Assert.DoesNotContain("tx_missile_card", shown);
        shown = p.Run("tap bt_upGrade\nwait 0.2\nshow MissilePopUp");
        Assert.Equal(1, Missile("1002").Level);
        Assert.Equal(0, Missile("1002").Piece);
        // Level 1 sets the current attack to 20, and the launchers must then fire rockets with it.
        Assert.Equal(20f, UnlockDFManager._instance.GetDFData("1002").CurrentAttack);
        Assert.Contains("MissilePopUp/level: L1", shown);
        Assert.Contains("MissilePopUp/progress: 0/10", shown);
        Assert.Contains("MissilePopUp/tx_missile_card: Not enough fragments", shown);
        Assert.Contains("MissileRow/progress: 0/10", p.Run("show ly_missile"));
        Assert.True(Fires(p, "1002", 20f));

        // Twelve pieces against level 2's need of 10 leave 2 after the upgrade.
        UnlockDFManager._instance.AddDFFragment("1002", 12);
        // Reopens the pop-up through the missile tab, so it reads the new pieces.
        p.Run("tap Box_Mask\nwait 1\ntap bt_missile\nwait 0.2\ntap MissileRow/button\nwait 0.2\ntap bt_upGrade\nwait 0.2");
        Assert.Equal(2, Missile("1002").Level);
        Assert.Equal(2, Missile("1002").Piece);
        Assert.Equal(30f, UnlockDFManager._instance.GetDFData("1002").CurrentAttack);
        Assert.True(Fires(p, "1002", 30f));
    }

    /// <summary>Whether, within 8 s, the launchers fire a rocket of missile <paramref name="key"/> with that attack.</summary>
    private static bool Fires(Play p, string key, float attack)
    {
        // 80 waits of 0.1 s give the 8 s. The clone name and attack must both match, so rockets of
        // another missile or an older level do not count.
        for (int i = 0; i < 80; i++)
        {
            p.Run("wait 0.1");
            if (GameObject.Find("DF_28Parent").GetComponentsInChildren<RocketView>().Any(r => r.name == "Rocket_" + key + "(Clone)" && r._attack == attack))
                return true;
        }
        return false;
    }

    [Fact]
    public void TheQuickUpgradeBadgeCountsWhatIsAffordableAndItsButtonBuysIt()
    {
        Play p = new Play();
        p.Run("wait 9");
        // ChangeGold adds a difference, so this sets gold to exactly 150.
        Player.ChangeGold(150 - Player.GoldCoin);
        string shown = p.Run("wait 0.2\nshow tx_Level\nshow sp_readyUpGrade");
        Assert.Contains("tx_Level: L0", shown);
        Assert.Contains("tx_upGradeNumber: 2", shown);

        // The quick-upgrade button buys project 2001 for 100, leaving 150 − 100 = 50.
        shown = p.Run("tap bt_upReadyGradeLayer\nwait 0.2\nshow tx_text(Clone)");
        Assert.Equal(50, Player.GoldCoin);
        Assert.Equal(1, OverlordDataManage._instance.GetAllOverLordData()[2001]);
        Assert.Contains("tx_text(Clone): Raises missile damage", shown);

        // 50 + 1000 = 1050. The overlord level-up takes 1000 of it, which leaves 50 again.
        Player.ChangeGold(1000);
        shown = p.Run("wait 0.2\nshow tx_Level\ntap bt_upReadyGradeLayer\nwait 0.2");
        Assert.Contains("tx_Level: L2", shown);
        Assert.Equal(2, OverlordDataManage._instance._save_data.Overlord_Level);
        Assert.Equal(50, Player.GoldCoin);
    }

    [Fact]
    public void WithoutEnoughGoldDiamondsOrPiecesNothingIsSpentAndNothingRises()
    {
        Play p = Veteran();
        // Gold is set to 50 and diamonds to 10, and 4 pieces are one short of the 5 needed, so
        // every price below is just out of reach.
        Player.ChangeGold(50 - Player.GoldCoin);
        Player.ChangeDiamond(10 - Player.Diamond);
        UnlockDFManager._instance.AddDFFragment("1002", 4);
        // Everything runs as one batch, so one output carries each refused tap's message.
        string output = p.Run("tap bt_upReadyGradeLayer\ntap bt_upGradeLayer\nwait 0.5\ntap bt_unlockSkills\ntap OverLordRow/button"
            + "\ntap bt_skills\nwait 0.2\ntap SkillsRow(Clone)/button#0\ntap bt_missile\nwait 0.2\ntap MissileRow/button\nwait 0.2\nshow MissilePopUp");
        Assert.Contains("no button to tap: bt_unlockSkills", output);
        Assert.Contains("no button to tap: OverLordRow/button", output);
        Assert.Contains("no button to tap: SkillsRow(Clone)/button#0", output);
        Assert.Contains("MissilePopUp/tx_missile_card: Not enough fragments", output);
        // After the pop-up is shown, no upgrade button appears in it.
        Assert.DoesNotContain("bt_upGrade", output.Substring(output.IndexOf("MissilePopUp")));
        Assert.Equal(50, Player.GoldCoin);
        Assert.Equal(10, Player.Diamond);
        Assert.Equal(1, OverlordDataManage._instance._save_data.Overlord_Level);
        Assert.Equal(0, OverlordDataManage._instance.GetAllOverLordData()[2001]);
        Assert.Equal(0, Level(Skill.MISSILE_RAIN));
        Assert.Equal(0, Missile("1002").Level);
    }
}
