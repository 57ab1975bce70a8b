using System;
using Xunit;

// The tools that a caller uses directly, and the scene components that no code names, attached as their scenes attach them.
public class ToolsTests
{
    // A tool that no scene holds, on an object of its own, as a caller would add it.
    private static dynamic Attach(World world, string component)
    {
        // The object is named after the component it carries.
        dynamic go = Activator.CreateInstance(world.Type("UnityEngine.GameObject"), component);
        return go.AddComponent(world.Type(component));
    }

    private static dynamic Find(World world, string path)
    {
        // Paths are looked up by the engine's Find, so the object has to be active to be found.
        return world.Static("UnityEngine.Host", "Find", path);
    }

    private static dynamic Vector(World world, float x, float y, float z)
    {
        return Activator.CreateInstance(world.Type("UnityEngine.Vector3"), x, y, z);
    }

    // The stand-in's device has 2048 MB of memory and 512 MB of graphics memory, neither listed: both levels are High.
    [Fact]
    public void QualityFollowsTheDevicesMemory()
    {
        using (World world = new World())
        {
            Assert.Equal("High", world.Static("QualityManager", "GetMemoryQuality").ToString());
            Assert.Equal("High", world.Static("QualityManager", "GetGMemoryQuality").ToString());
            Assert.Equal("High", world.Static("QualityManager", "CurrentQuality").ToString());
        }
    }

    // The first open starts a two-day sale; a restart keeps its end and the coins.
    [Fact]
    public void DoodlePreferencesKeepTheSaleAndTheCoinsAcrossARestart()
    {
        string save;
        long left;
        using (World world = new World())
        {
            save = world.SaveFolder;
            world.Static("DoodlePreferences", "AddCoins", 30);
            Assert.Equal(true, world.Static("DoodlePreferences", "isFirstOpen"));
            left = (long)world.Static("DoodlePreferences", "GetTimeOnSaleLeft");
            // Two days are 2 * 86400 = 172800 seconds; the lower bound allows up to 5 seconds to
            // pass between the first open and the read.
            Assert.InRange(left, 2 * 86400 - 5, 2 * 86400);
        }
        // Reopening the first world's save folder is what makes this a restart. The first world's
        // Stop has already run by the end of its using block.
        using (World world = new World(save))
        {
            Assert.Equal(30, world.Static("DoodlePreferences", "GetUserCoins"));
            Assert.Equal(false, world.Static("DoodlePreferences", "isFirstOpen"));
            // The sale keeps counting down from its first end instead of starting over, so the
            // time left can only have shrunk by the few seconds between the two reads.
            Assert.InRange((long)world.Static("DoodlePreferences", "GetTimeOnSaleLeft"), left - 5, left);
        }
    }

    // Errors are kept 21 at most, other logs 5, the latest last.
    [Fact]
    public void DebugCatcherKeepsTheLastLogs()
    {
        using (World world = new World())
        {
            Attach(world, "DebugCatcher");
            // Twenty-five of each is more than either cap (21 errors, 5 logs), so the oldest
            // entries have to be dropped.
            for (int i = 0; i < 25; i++)
            {
                world.Static("UnityEngine.Debug", "LogError", "error " + i);
                world.Static("UnityEngine.Debug", "Log", "log " + i);
            }
            dynamic errors = world.Static("DebugCatcher", "mLines");
            dynamic logs = world.Static("DebugCatcher", "normalLogs");
            Assert.Equal(21, errors.Count);
            // Index 20 is the last of 21 entries. Each entry is the message, three spaces, then
            // "stackTrace: ".
            Assert.StartsWith("error 24   stackTrace: ", errors[20]);
            Assert.Equal(5, logs.Count);
            Assert.StartsWith("log 24   stackTrace: ", logs[4]);
        }
    }

    // PlayerPrefsManager.Test fills the money and opens seven cities; ReviewResetData turns the guides off; Test clears the save.
    [Fact]
    public void TheSaveToolsFillTheTestDataTurnTheGuidesOffAndClearTheSave()
    {
        using (World world = new World())
        {
            world.Static("PlayerPrefsManager", "Test");
            Assert.Equal(50000, world.Static("PlayerPrefsManager", "Diamond"));
            // The two numbers are the city and then the level in it: city 7, level 6.
            Assert.Equal(3, world.Static("PlayerPrefsManager", "GetLevelStarCountState", 7, 6));
            Assert.Equal("Challenged", world.Static("PlayerPrefsManager", "GetAllLevelState", 7, 6).ToString());
            Assert.Equal("AnimationShow", world.Static("PlayerPrefsManager", "GetAllLevelState", 8, 1).ToString());

            Attach(world, "ReviewResetData");
            Assert.Equal(false, world.Static("PlayerPrefsManager", "NewbieGuide_1"));
            Assert.Equal(false, world.Static("PlayerPrefsManager", "NewbieGuide_2"));

            Attach(world, "Test");
            Assert.Equal(0, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Equal(false, world.Static("PlayerPrefsManager", "hasInitiatePlayerPrefs"));
        }
    }

    // The quadratic Bezier point, and the score's cell on the 4 x 3 sheet of digits.
    [Fact]
    public void TheCurveAndTheScoreCell()
    {
        using (World world = new World())
        {
            // B(t) = (1-t)²P0 + 2t(1-t)P1 + t²P2. At t = 0.5 this is 0.25·(0,0) + 0.5·(1,2) +
            // 0.25·(2,0) = (1,1).
            dynamic point = world.Static("Tools", "BezierLine_2_Count", Vector(world, 0, 0, 0), Vector(world, 1, 2, 0), Vector(world, 2, 0, 0), 0.5f);
            Assert.Equal(1f, point.x);
            Assert.Equal(1f, point.y);

            dynamic material = world.Static("ResourcesManager", "LoadMaterial", "PlayerScore");
            world.Static("ScoreShow", "ScoreChange", 5, material);
            // The offsets are compared to four decimal places. An x of 0.25 is one column in, out
            // of four.
            Assert.Equal(0.25f, material.mainTextureOffset.x, 4);
            Assert.Equal(0.66f, material.mainTextureOffset.y, 4);
            Assert.Equal(1f, material.color.g);
        }
    }

    // The fight's clock on its camera counts down and raises E_TimeChange for the time label; paused, it stands.
    [Fact]
    public void TheFightsClockCountsDownAndPauses()
    {
        using (World world = new World())
        {
            // The boot has to reach the menu before the guide flags are set.
            world.Do("wait 8");
            world.Static("PlayerPrefsManager", "set_NewbieGuide_1", false);
            world.Static("PlayerPrefsManager", "set_NewbieGuide_2", false);
            world.Static("UnityEngine.Application", "LoadLevel", "FightingScene");
            world.Do("wait 5");
            dynamic timer = Find(world, "Main Camera").GetComponent(world.Type("MyTimer"));
            timer.SetLength(100f);
            timer.TimeStart();
            // After 2.5 seconds, 97.5 seconds are left. RemainingTime reads 97 and UseTime reads
            // 3, so the two always add up to the length of 100.
            world.Do("wait 2.5");
            Assert.Equal(97, timer.RemainingTime);
            Assert.Equal(3, timer.UseTime);
            // 97 seconds are shown as minutes : seconds, which gives "1 : 37".
            Assert.Contains("Time_Label label=\"1 : 37\"", world.Do("show UI Root/Upper_Panel/Time_Sprite"));

            timer.TimePause();
            world.Do("wait 2");
            // While paused, two more seconds pass and the remaining time is unchanged.
            Assert.Equal(97, timer.RemainingTime);
        }
    }

    // The menu's player plays its start at half speed, then idles; the viewport camera takes the backboard's corners as its rect;
    // a ranking challenge button's press and drag move the list.
    [Fact]
    public void TheMenusPlayerViewportAndRankingButtons()
    {
        using (World world = new World())
        {
            world.Static("PlayerPrefsManager", "set_ArenaButtonState", Enum.Parse(world.Type("GuideState"), "Done"));
            world.Do("wait 0.5");
            dynamic player = Find(world, "Player");
            Assert.True(player.animation.IsPlaying("StartToIdle"));
            Assert.Equal(0.5f, player.animation["StartToIdle"].speed);
            // Two seconds after the start, the half-speed start animation has given way to Idle.
            world.Do("wait 1.5");
            Assert.True(player.animation.IsPlaying("Idle"));
            Assert.Null(player.GetComponent(world.Type("TempAnimatorController")));

            dynamic camera = Find(world, "Model Camera").camera;
            Assert.Equal(0.4026f, camera.rect.x, 3);
            Assert.Equal(0.3268f, camera.rect.y, 3);
            Assert.Equal(0.3464f, camera.rect.height, 3);
            // The orthographic size is expected to equal the rect's height.
            Assert.Equal(0.3464f, camera.orthographicSize, 3);

            const string list = "UI Root/Ranking_Parent/Ranking_ScrollView";
            world.Do("wait 6", "click UI Root/Ranking_Button", "press " + list + "/Ranking_Collider/Info_Sprite_3/Chanllenge_Button");
            // A drag of 40 up moves the list from a y of 0 to 40.
            Find(world, list + "/Ranking_Collider/Info_Sprite_3/Chanllenge_Button").SendMessage("OnDrag", Activator.CreateInstance(world.Type("UnityEngine.Vector2"), 0f, 40f));
            Assert.Equal(40f, Find(world, list).transform.localPosition.y);
        }
    }

    // On the map, the shop's ads-free marks start again each time their pack list shows.
    [Fact]
    public void TheShopsAdsFreeMarksStartAgainWhenShown()
    {
        using (World world = new World())
        {
            world.Static("PlayerPrefsManager", "set_NewbieGuide_1", false);
            world.Static("PlayerPrefsManager", "set_NewbieGuide_2", false);
            world.Do("wait 8", "click UI Root/Play_Button", "wait 2", "click UI Root/RateBackGround_Sprite/Close_Button");
            const string data = "UI Root/UpperUI/DataShow/";
            const string mark = "UI Root/Shop_Parent(Clone)/Shop_Panel/BackGround_Parent/Diamond_Parent/ADFree_1";
            // The click prints nothing when the button is found and pressed.
            Assert.Equal("", world.Do("click " + data + "GemToShop_Button"));
            // The mark is moved away first so that a reset to x 0 can be seen.
            Find(world, mark).transform.localPosition = Vector(world, 5, 5, 0);
            // Going to the cash shop and back shows the pack list again.
            world.Do("click " + data + "CashToShop_Button", "click " + data + "GemToShop_Button");
            Assert.Equal(0f, Find(world, mark).transform.localPosition.x);
        }
    }

    // The equipment guide's upgrade arrow swings 10 left and up from where it stands.
    [Fact]
    public void TheGuidesUpgradeArrowSwingsLeftAndUp()
    {
        using (World world = new World())
        {
            world.Do("wait 8");
            world.Static("PlayerPrefsManager", "set_EquipLevelUpGuideState", Enum.Parse(world.Type("GuideState"), "Guide"));
            world.Static("UnityEngine.Application", "LoadLevel", "EquipmentScene");
            world.Do("wait 1");
            dynamic tween = Find(world, "UI Root/Guide_Panel/ArrowsParent/Upgrade").GetComponent(world.Type("TweenPosition"));
            // Only the differences between to and from are checked, so wherever the arrow starts,
            // it swings -10 in x and +10 in y.
            Assert.Equal(-10f, tween.to.x - tween.from.x);
            Assert.Equal(10f, tween.to.y - tween.from.y);
        }
    }
}
