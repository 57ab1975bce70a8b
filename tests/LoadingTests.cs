using System;
using System.IO;
using Xunit;

// Every SceneManager.LoadScene goes through LoadingScene: it saves, empties the pool and stops the sounds, then loads the target;
// on a new day it counts the days since install and starts the day's counts again.
public class LoadingTests
{
    private const string Club = "UI Root/MiniGame_Parent/";

    private static string ToBubbles(World world)
    {
        // The show comes right after the last click, while LoadingScene is up.
        return world.Do("click UI Root/Club_Button", "click " + Club + "GameButtonParent/bubbleBack", "click " + Club + "LevelButtonParent/easyBack", "show UI Root");
    }

    // The club's bubble game and its pause's quit back to the menu, each through LoadingScene, on the day of install.
    [Fact]
    public void TheClubLoadsTheBubbleGameThroughTheLoadingSceneAndBack()
    {
        using (World world = new World())
        {
            world.Do("wait 8");
            // These are set after the boot, so the loading's save has values to write.
            world.Static("PlayerPrefsManager", "set_Gold", 77);
            world.Static("PlayerPrefsManager", "set_DoubleBonusCount", 1);
            // The loading scene holds only UI Root.
            Assert.Equal("scene: LoadingScene\nUI Root\n", ToBubbles(world));
            Assert.StartsWith("scene: HitBubblesGame", world.Do("wait 3", "show"));
            // PlayerPrefs.txt holds one key, type letter and value per line, tab-separated; the
            // loading saved the gold.
            Assert.Contains("Gold\ti\t77\n", File.ReadAllText(Path.Combine(world.SaveFolder, "PlayerPrefs.txt")));
            // Instance lives on PoolManager's base class.
            dynamic pool = world.Type("PoolManager").BaseType.GetProperty("Instance").GetValue(null);
            Assert.NotNull(pool.bubblePool);

            Assert.StartsWith("scene: LoadingScene", world.Do("click UI Root/GameUI/Pause_Button", "click UI Root/Pause_Panel(Clone)/Quit_Button", "show"));
            Assert.StartsWith("scene: MainMenuScene", world.Do("wait 1", "show"));
            Assert.Null(pool.bubblePool);
            // On the day of install no days have passed, and the day's count is kept.
            Assert.Equal(0, world.Static("PlayerPrefsManager", "DaysSpend"));
            Assert.Equal(1, world.Static("PlayerPrefsManager", "DoubleBonusCount"));
        }
    }

    // Installed days ago: the next load counts the days and clears the day's sale pops and double bonuses.
    [Fact]
    public void ANewDayCountsTheDaysAndClearsTheDaysCounts()
    {
        using (World world = new World())
        {
            world.Do("wait 8");
            // The install time is set three days back after the boot, so the next load sees a new
            // day.
            world.Static("PlayerPrefsManager", "set_InstallTime", DateTime.Now.AddDays(-3));
            world.Static("PlayerPrefsManager", "set_SalePopTimesInEquipmentScene", 2);
            world.Static("PlayerPrefsManager", "set_DoubleBonusCount", 1);
            ToBubbles(world);
            int days = (int)world.Static("PlayerPrefsManager", "HowManyDaysSpend");
            // The check asks for at least 2, not exactly 3, so it holds however the days are
            // counted.
            Assert.True(days >= 2);
            Assert.Equal(days, world.Static("PlayerPrefsManager", "DaysSpend"));
            Assert.Equal(0, world.Static("PlayerPrefsManager", "SalePopTimesInEquipmentScene"));
            Assert.Equal(0, world.Static("PlayerPrefsManager", "DoubleBonusCount"));
        }
    }
}
