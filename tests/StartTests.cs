/*
 * Starts a fresh game and checks the loading screen, the first HUD values and the next planet id.
 * It then checks that population lost to a touch survives a restart on the same save. A second
 * test checks that the game's data tables give the same numbers when the current culture uses a
 * comma as the decimal separator.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheLoadingScreenLeadsToTheMainSceneHud()
    {
        Play p = new Play();
        string loading = p.Run("wait 3\nshow Loading");
        Assert.Contains("Canvas/Loading/loadtext: Loading", loading);
        // The second loading line is shown but empty at this point.
        Assert.Contains("Canvas/Loading/loadtext2: ", loading);

        string hud = p.Run("wait 6\nshow Canvas");
        Assert.DoesNotContain("Loading/loadtext", hud);
        // The trailing newline keeps a value such as 0 from matching 05 or 0.5.
        Assert.Contains("Canvas/CoinText: 0\n", hud);
        Assert.Contains("Canvas/DiamondText: 0\n", hud);
        Assert.Contains("Canvas/StartsNumberText: 40", hud);
        // A new player has no gold: no upgrade is affordable, so no level badge shows.
        Assert.DoesNotContain("Canvas/tx_Level", hud);
        Assert.Equal("1002", PlayerPrefs.GetString("NextPlanetID"));

        // A touch followed by 2 s must lower the population from 40. The restart below must then
        // show the same lowered figure.
        p.Run("touch 360 640\nwait 2");
        string people = UIScene._instence.StartsNumberText.text;
        Assert.NotEqual("40", people);
        Play again = new Play(p.Save);
        Assert.Contains("Canvas/StartsNumberText: " + people, again.Run("wait 9\nshow Canvas"));
    }

    [Fact]
    public void TheTablesReadTheSameWhereACommaSeparatesDecimals()
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        // Swapping the separators makes "0.15" read differently wherever a culture-aware parse
        // would be used.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        try
        {
            // The host starts in the invariant culture; the device's own takes over from the first frame.
            Play p = new Play();
            // Set after Play starts but before any frame, so the tables load under the comma
            // culture.
            CultureInfo.CurrentCulture = comma;
            p.Run("wait 9");
            // Each table must still produce the point-decimal values.
            Assert.Equal(0.15f, PlanentDataMaganer._instance.used_planet_data.Airship_CD);
            Assert.Equal(0.5f, ReadDFData._instance.GetData("1001", 1).Frequency);
            Assert.Equal(0.0333f, ReadSkillData._instance.GetData(DataStruct.Skill_Type.HIGH_EXPLOSIVE_BOMB, 1).CDTime);
        }
        finally { CultureInfo.CurrentCulture = before; }
    }
}
