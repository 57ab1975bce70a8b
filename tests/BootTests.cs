using System.Globalization;
using System.IO;
using Xunit;

public class BootTests
{
    [Fact]
    public void FreshSaveBootsToTheMainMenu()
    {
        // On a phone whose numbers take a decimal comma, the tables' decimal points read the same.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Only the separators differ from the invariant culture: with "," as decimal and "." as
        // group separator, a culture-bound parse reads "1.5" as 15, which the last assertion would
        // catch.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            using (World world = new World())
            {
                // A wait needs its seconds; without them it says so, and the start goes on.
                Assert.Equal("not a number of seconds: \n", world.Do("wait"));
                string shown = world.Do("wait 8", "show UI Root");
                Assert.StartsWith("scene: MainMenuScene", shown);
                foreach (string button in new[] { "Play_Button", "Setting_Button", "Club_Button" })
                    Assert.Contains("UI Root/" + button + "\n", shown);
                // The arena stays locked on a new save (ArenaButtonState), so its button is hidden.
                Assert.DoesNotContain("UI Root/Ranking_Button\n", shown);
                Assert.Equal(0, world.Static("PlayerPrefsManager", "Gold"));
                Assert.Equal(true, world.Static("PlayerPrefsManager", "GetHaveSuit", 1));
                Assert.Equal(1, world.Static("PlayerPrefsManager", "CurEquipSuit"));
                Assert.Equal("AnimationShow", world.Static("PlayerPrefsManager", "GetAllLevelState", 1, 1).ToString());
                Assert.NotEqual("", world.Static("PlayerPrefsManager", "GetRankingName", 100));
                Assert.Equal(1.5f, (float)((dynamic)world.Static("CSVManager", "Instance")).CSV_ReactionGameDic[2].Parameter1);
            }
        }
        finally
        {
            // Restored in finally so a failed assertion does not leave the comma culture for later
            // tests on this thread.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
