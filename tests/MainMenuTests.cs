/*
 * Tests the main menu by booting a World to the menu, driving it with text commands (click, key,
 * wait, show) and reading game state through reflection: static members through world.Static,
 * singleton instances through their static Instance property, and fields through GetField. Each
 * test opens its own World in a using block. The persistence tests keep the first World's
 * SaveFolder and pass it to Menu for a second start, so the second start reads back what the first
 * saved. Target checks a scene change in two steps: first the loading scene, then, a moment later,
 * the scene named by SceneManager's targetName.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

// The main menu's screens (GameMenuUI and the panels it opens), started on a save booted to the menu.
public class MainMenuTests
{
    private const string Settings = "UI Root/SettingParent/SettingBackGround_Sprite";
    /// <summary>
    /// Ends in a slash so a toggle's parent and name can be appended directly.
    /// </summary>
    private const string Toggles = Settings + "/Setting_Parent/";
    private const string Quit = "UI Root/Exit_Panel/quitDown/";
    private const string Daily = "UI Root/DailyLoginParent/DailyLogin_Sprite";
    /// <summary>
    /// A row index is appended to this, so Rows + "5" names Info_Sprite_5, the sixth row.
    /// </summary>
    private const string Rows = "UI Root/Ranking_Parent/Ranking_ScrollView/Ranking_Collider/Info_Sprite_";
    private const string Club = "UI Root/MiniGame_Parent";

    // Boots to the menu; a save may be prepared by hand with PlayerPrefs lines before the first start.
    private static World Menu(string saveFolder = null, string prefs = null)
    {
        // Prepared PlayerPrefs text replaces any saveFolder argument: a new folder is made and the
        // text is written as PlayerPrefs.txt before World starts, so the game reads it on its
        // first start.
        if (prefs != null)
        {
            // The "N" format gives 32 hex digits without hyphens, so each call gets its own
            // folder.
            saveFolder = Path.Combine(Path.GetTempPath(), "fencing-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(saveFolder);
            File.WriteAllText(Path.Combine(saveFolder, "PlayerPrefs.txt"), prefs);
        }
        World world = new World(saveFolder);
        // Gives the boot time to reach the menu before the test clicks anything.
        world.Do("wait 8");
        return world;
    }

    // The instance of a game singleton (MonoSingleton<T> or Singleton<T>).
    private static object Instance(World world, string type)
    {
        // FlattenHierarchy is needed because Instance is a public static declared on the generic
        // base class, not on the named type; without it GetProperty would not see the inherited
        // static.
        return world.Type(type).GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
    }

    // Where SceneManager goes: the loading scene is up, names it, and loads it on the next frame.
    private static string Target(World world)
    {
        Assert.StartsWith("scene: LoadingScene", world.Do("show"));
        // targetName is read while the loading scene is still up, before the next frame loads the
        // named scene.
        string target = (string)world.Type("SceneManager").GetField("targetName").GetValue(Instance(world, "SceneManager"));
        // The trailing newline makes the name match whole, so a scene whose name merely begins
        // with the target would not pass.
        Assert.StartsWith("scene: " + target + "\n", world.Do("wait 0.1", "show"));
        return target;
    }

    private static object Muted(World world)
    {
        // Mute is an instance property, so it is read off the AudioManager singleton; the value
        // comes back boxed, which is why the tests compare it with Assert.Equal(true, ...).
        return world.Type("AudioManager").GetProperty("Mute").GetValue(Instance(world, "AudioManager"));
    }


    [Fact]
    public void SettingsAreSavedAndReadBackOnTheNextStart()
    {
        string save;
        using (World world = Menu())
        {
            // Kept so the second start below boots from the same save.
            save = world.SaveFolder;
            world.Do("click UI Root/Setting_Button");
            Assert.True(world.Shown(Toggles + "Music_Choice_Parent/Music_No_Toggle"));
            // The open settings panel hides the Play button.
            Assert.False(world.Shown("UI Root/Play_Button"));
            world.Do("click " + Toggles + "Music_Choice_Parent/Music_No_Toggle", "click " + Toggles + "Push_Choice_Parent/Push_No_Toggle");
            // Music off is both saved in openBgm and applied at once as AudioManager's Mute.
            Assert.Equal(false, world.Static("PlayerPrefsManager", "openBgm"));
            Assert.Equal(true, Muted(world));
            Assert.Equal(false, world.Static("PlayerPrefsManager", "openPush"));
            // Push off reaches Platform as well, not only the saved flag.
            Assert.Equal(false, world.Static("Platform", "IsNotificationOn"));
            world.Do("click " + Settings + "/Close_Button");
            Assert.False(world.Shown(Settings));
            Assert.True(world.Shown("UI Root/Play_Button"));
        }
        // Second start from the same folder: the mute state must come back from the save alone.
        using (World world = Menu(save))
        {
            Assert.Equal(true, Muted(world));
            // The menu's indicators reflect the saved settings through their sprite names.
            Assert.Contains("musicOnFoward sprite=ON1", world.Do("show UI Root/musicOnFoward"));
            Assert.Contains("pushOffFoward sprite=off2", world.Do("show UI Root/pushOffFoward"));
            // Music on again, and the back key closes the panel.
            world.Do("click UI Root/Setting_Button", "click " + Toggles + "Music_Choice_Parent/Music_Yes_Toggle", "key escape");
            Assert.Equal(false, Muted(world));
            Assert.False(world.Shown(Settings));
            // The back key only closes the settings; it must not also open the quit dialog.
            Assert.False(world.Shown("UI Root/Exit_Panel"));
        }
    }

    [Fact]
    public void TheQuitDialogClosesOnNoAndQuitsOnYes()
    {
        using (World world = Menu())
        {
            // On the bare menu, the back key opens the quit dialog.
            world.Do("key escape");
            Assert.True(world.Shown(Quit + "Yes_Button"));
            // Standard error is captured around the click so the More Games request logged by the
            // platform layer can be read; the finally restores it even if the click throws.
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                world.Do("click " + Quit + "MoreGame_Button");
            }
            finally
            {
                Console.SetError(stderr);
            }
            Assert.Contains("Android: internalMoreGames", log.ToString());
            world.Do("click " + Quit + "No_Button");
            Assert.False(world.Shown("UI Root/Exit_Panel"));
            // No only closes the dialog; QuitRequested stays false until Yes.
            Assert.Equal(false, world.Static("UnityEngine.Host", "QuitRequested"));
            world.Do("key escape", "click " + Quit + "Yes_Button");
            Assert.Equal(true, world.Static("UnityEngine.Host", "QuitRequested"));
        }
    }

    [Fact]
    public void TheDailyLoginGivesOneBonusADay()
    {
        string save;
        using (World world = Menu())
        {
            // A new player sees neither the panel nor its button.
            save = world.SaveFolder;
            Assert.False(world.Shown(Daily));
            Assert.False(world.Shown("UI Root/DailyLogin_Button"));
            // The property setter is called directly so that the next start counts as a returning
            // player.
            world.Static("PlayerPrefsManager", "set_IsNewUser", false);
        }
        // Second start: a returning player gets the daily panel open by itself.
        using (World world = Menu(save))
        {
            // Day 1 of the cycle: 200 gold, once; then the button is off until tomorrow.
            Assert.True(world.Shown(Daily + "/Receive_Button"));
            world.Do("click " + Daily + "/Receive_Button");
            Assert.Equal(200, world.Static("PlayerPrefsManager", "Gold"));
            // Once taken, the button changes its sprite and no longer takes clicks.
            Assert.Contains("Receive_Button sprite=button2", world.Do("show " + Daily + "/Receive_Button"));
            Assert.StartsWith("not clickable", world.Do("click " + Daily + "/Receive_Button"));
            world.Do("key escape");
            Assert.False(world.Shown(Daily));
            world.Do("click UI Root/DailyLogin_Button");
            Assert.Contains("Receive_Button sprite=button2", world.Do("show " + Daily + "/Receive_Button"));
            world.Do("click " + Daily + "/Close_Button");
            Assert.False(world.Shown(Daily));
            // Reopening and closing the panel gives no second bonus.
            Assert.Equal(200, world.Static("PlayerPrefsManager", "Gold"));
            // The bonus was taken yesterday.
            world.Static("UnityEngine.PlayerPrefs", "SetString", UnityEngine.AndroidActivity.BonusDateKey, DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
        }
        // Third start, after the bonus date was moved to yesterday, so today is a new day of the
        // cycle.
        using (World world = Menu(save))
        {
            // Day 2: 20 gems.
            world.Do("click " + Daily + "/Receive_Button");
            Assert.Equal(20, world.Static("PlayerPrefsManager", "Diamond"));
            // The day 2 bonus adds gems only; gold stays at day 1's 200.
            Assert.Equal(200, world.Static("PlayerPrefsManager", "Gold"));
        }
    }

    [Fact]
    public void TheRankingListsTheNamesAroundThePlayerAndChallengesOne()
    {
        // A save whose arena is open (ArenaButtonState Done).
        using (World world = Menu(null, "ArenaButtonState\ti\t2\n"))
        {
            // With the player at 50 the list starts five ranks above, so row 0 is rank 45 and row
            // 5 is the player.
            world.Static("PlayerPrefsManager", "set_playerRanking", 50);
            world.Do("click UI Root/Ranking_Button");

            // Ranks 45 to 53; the player's own row (50) is marked and has no challenge.
            string row = world.Do("show " + Rows + "0");
            Assert.Contains("Name_Label label=\"" + world.Static("PlayerPrefsManager", "GetRankingName", 45) + "\"", row);
            // Rank 45 is drawn as two digit sprites: the ones digit 5 on RankingNum_1 and the tens
            // digit 4 on RankingNum_2.
            Assert.Contains("RankingNum_1 sprite=shuzi_5", row);
            Assert.Contains("RankingNum_2 sprite=shuzi_4", row);
            row = world.Do("show " + Rows + "5");
            Assert.Contains("Info_Sprite_5 sprite=background_3", row);
            Assert.Contains("Name_Label label=\"You\"", row);
            Assert.DoesNotContain("Chanllenge_Button", row);

            world.Do("key escape");
            Assert.False(world.Shown("UI Root/Ranking_Parent"));
            // Row 3 is rank 45 + 3 = 48, which is what the challenge stores as rankingLevel.
            world.Do("click UI Root/Ranking_Button", "click " + Rows + "3/Chanllenge_Button");
            Assert.Equal("FightingScene", Target(world));
            Assert.Equal("Ranking", world.Static("GameData", "gameMode").ToString());
            Assert.Equal(48, world.Static("GameData", "rankingLevel"));
        }
    }

    [Fact]
    public void AChallengeWaitsFourHours()
    {
        // The arena is open (Done) and a challenge was made just now.
        using (World world = Menu(null, "ArenaButtonState\ti\t2\n"))
        {
            Assert.False(world.Shown("UI Root/Ranking_Button/Reminder_Sprite"));
            // With challenges barred and the last one made now, the panel shows its clock and the
            // buttons take no clicks.
            world.Static("PlayerPrefsManager", "set_canChallengeRanking", false);
            SetChallengeTime(world, DateTime.Now);
            world.Do("click UI Root/Ranking_Button");
            Assert.True(world.Shown("UI Root/Ranking_Parent/TitleBackGround_Sprite/Clock_Sprite"));
            Assert.StartsWith("not clickable", world.Do("click " + Rows + "0/Chanllenge_Button"));

            // Five hours back is past the four-hour wait; after a frame's wait the panel lifts the
            // bar itself.
            SetChallengeTime(world, DateTime.Now.AddHours(-5));
            world.Do("wait 0.1");
            Assert.False(world.Shown("UI Root/Ranking_Parent/TitleBackGround_Sprite/Clock_Sprite"));
            Assert.Equal(true, world.Static("PlayerPrefsManager", "canChallengeRanking"));
            Assert.Contains("Chanllenge_Button sprite=taskButton_1", world.Do("show " + Rows + "0/Chanllenge_Button"));
        }
    }

    private static void SetChallengeTime(World world, DateTime time)
    {
        // The time is stored as five ints, index 0 to 4: year, day of year, hour, minute, second.
        // Day of year instead of month and day means that five hours before 02:00 on 1 January
        // gives the previous year and its last day, both from DateTime.
        int[] parts = { time.Year, time.DayOfYear, time.Hour, time.Minute, time.Second };
        for (int i = 0; i < parts.Length; i++)
            world.Static("PlayerPrefsManager", "SetLastChanllengeTime", i, parts[i]);
    }

    [Fact]
    public void TheClubPicksAGameThenADifficulty()
    {
        using (World world = Menu())
        {
            world.Do("click UI Root/Club_Button");
            Assert.True(world.Shown(Club + "/GameButtonParent"));
            Assert.False(world.Shown("UI Root/Play_Button"));
            world.Do("click " + Club + "/GameButtonParent/reactionBack");
            Assert.True(world.Shown(Club + "/LevelButtonParent"));
            Assert.False(world.Shown(Club + "/GameButtonParent"));
            // Close steps out one level, then closes the club.
            world.Do("click " + Club + "/Close_Button");
            Assert.True(world.Shown(Club + "/GameButtonParent"));
            world.Do("click " + Club + "/Close_Button");
            Assert.False(world.Shown(Club));
            Assert.True(world.Shown("UI Root/Play_Button"));

            // The three clicks chain from the menu to the club's hard reaction game.
            world.Do("click UI Root/Club_Button", "click " + Club + "/GameButtonParent/reactionBack", "click " + Club + "/LevelButtonParent/hardBack");
            Assert.Equal("ReactionGame", Target(world));
            Assert.Equal("Hard", world.Static("GameData", "MiniGameMode").ToString());
        }
    }

    [Fact]
    public void PlayGoesToTheGuideTheFirstFightOrTheLevelMap()
    {
        // Each row is NewbieGuide_1, NewbieGuide_2 and the expected scene: guide 1 pending leads
        // to the guide, only guide 2 pending to the first fight, and both done to the level map.
        foreach (string[] step in new[] { new[] { "True", "True", "GuideScene" }, new[] { "False", "True", "FightingScene" }, new[] { "False", "False", "GameMenuScene" } })
            using (World world = Menu())
            {
                world.Static("PlayerPrefsManager", "set_NewbieGuide_1", bool.Parse(step[0]));
                world.Static("PlayerPrefsManager", "set_NewbieGuide_2", bool.Parse(step[1]));
                world.Static("GameData", "gameMode", Enum.Parse(world.Type("GameMode"), "Time"));
                world.Do("click UI Root/Play_Button");
                Assert.Equal(step[2], Target(world));
                Assert.Equal(step[2] == "FightingScene" ? "Regular" : "Time", world.Static("GameData", "gameMode").ToString());
                // The first Play makes the player a returning one.
                Assert.Equal(false, world.Static("PlayerPrefsManager", "IsNewUser"));
            }
    }

    [Fact]
    public void TheBackKeyClosesTheTopPanelFirstThenAsksToQuit()
    {
        using (World world = Menu())
        {
            // Settings opened over the club's level page hide the club's own Close button.
            world.Do("click UI Root/Club_Button", "click " + Club + "/GameButtonParent/reactionBack", "click UI Root/Setting_Button");
            Assert.False(world.Shown(Club + "/Close_Button"));
            // Each back key closes only the top layer: the settings, then the level page, then the
            // club.
            world.Do("key escape");
            Assert.False(world.Shown(Settings));
            Assert.True(world.Shown(Club + "/Close_Button"));
            Assert.True(world.Shown(Club + "/LevelButtonParent"));
            world.Do("key escape");
            Assert.True(world.Shown(Club + "/GameButtonParent"));
            Assert.False(world.Shown(Club + "/LevelButtonParent"));
            world.Do("key escape");
            Assert.False(world.Shown(Club));
            Assert.False(world.Shown("UI Root/Exit_Panel"));
            // With nothing left open, the back key opens the quit dialog, and the next one closes
            // it without quitting.
            world.Do("key escape");
            Assert.True(world.Shown("UI Root/Exit_Panel"));
            world.Do("key escape");
            Assert.False(world.Shown("UI Root/Exit_Panel"));
            Assert.Equal(false, world.Static("UnityEngine.Host", "QuitRequested"));
        }
    }
}
