using System;
using System.Reflection;
using Xunit;

// The level map (GameMenuScene): nine cities of six levels, their chests, the level's information and the ways out.
public class GameMenuTests
{
    /// <summary>
    /// Paths end in "/" so that a child's name can be appended to them.
    /// </summary>
    private const string City = "UI Root/CityChangeMenu/";
    private const string Levels = City + "LevelButton_Parent/";
    /// <summary>
    /// The panel a fight shows at its end; its Home button leads back to the map.
    /// </summary>
    private const string Finish = "UI Root/GameFinish_Panel(Clone)/NormalGameFinish_Sprite/";

    // Boots a save past the newbie guide, lets the test prepare it, then goes from the main menu to the map.
    private static World Enter(Action<World> prepare = null)
    {
        World world = World.PastTheGuide();
        // The save is prepared before Play, so the map is built from it when it loads.
        if (prepare != null)
            prepare(world);
        // wait 2 lets the loading scene pass and the map come up.
        world.Do("click UI Root/Play_Button", "wait 2");
        return world;
    }

    // The first levels of a city won with these stars (Challenged); the level after them is to be unlocked (AnimationShow).
    private static void Won(World world, int city, params int[] stars)
    {
        // The game's enum is only known at run time, so its values are parsed from their names.
        Type state = world.Type("LevelState");
        // Levels count from 1. Won(w, 1, 3, 2, 1) makes levels 1 to 3 Challenged with 3, 2 and 1
        // stars (6 of the city's 18) and level 4 AnimationShow.
        for (int i = 0; i < stars.Length; i++)
        {
            world.Static("PlayerPrefsManager", "SetAllLevelState", Enum.Parse(state, "Challenged"), city, i + 1);
            world.Static("PlayerPrefsManager", "SetLevelStarCountState", city, i + 1, stars[i]);
        }
        // Once all six are won, there is no next level to unlock.
        if (stars.Length < 6)
            world.Static("PlayerPrefsManager", "SetAllLevelState", Enum.Parse(state, "AnimationShow"), city, stars.Length + 1);
    }

    private static object Get(object target, string member)
    {
        // For a name that is neither a property nor a field, GetField returns null and the call
        // throws NullReferenceException.
        PropertyInfo p = target.GetType().GetProperty(member);
        return p != null ? p.GetValue(target) : target.GetType().GetField(member).GetValue(target);
    }

    private static string Bgm(World world)
    {
        // The instance lives on the generic base MonoSingleton<AudioManager>; "MonoSingleton`1" is
        // the CLR name of the open generic type.
        object audio = world.Type("MonoSingleton`1").MakeGenericType(world.Type("AudioManager")).GetProperty("Instance").GetValue(null);
        return (string)Get(Get(audio, "curBgm"), "name");
    }

    private static string Background(World world)
    {
        object go = world.Static("UnityEngine.Host", "Find", "UI Root/BackGroundParent/BackGround_Texture");
        // This is the GetComponent overload that takes a type name, picked by its parameter types.
        object texture = go.GetType().GetMethod("GetComponent", new[] { typeof(string) }).Invoke(go, new object[] { "UITexture" });
        return (string)Get(Get(texture, "mainTexture"), "name");
    }

    [Fact]
    public void TheMapFromTheMainMenuToAFight()
    {
        // 60 gold lights the equipment button's reminder checked below; with the save's own gold,
        // it stays off.
        using (World world = Enter(w => { Won(w, 1, 3, 2, 1); w.Static("PlayerPrefsManager", "set_Gold", 60); }))
        {
            // The first visit shows the rate panel over the map; its rate button rates and closes it.
            Assert.DoesNotContain("UI Root/UpperUI/Back_Button\n", world.Do("show UI Root"));
            // Rating and the look at the map happen in one call, so the map is seen right after
            // the panel closes.
            string shown = world.Do("click UI Root/RateBackGround_Sprite/Rate_Button", "show UI Root");
            Assert.Equal(true, world.Static("PlayerPrefsManager", "hasRate"));
            // The trailing "\n" matches the whole line of that node, so a child of it does not
            // count.
            Assert.Contains("UI Root/UpperUI/Back_Button\n", shown);

            // America: the won levels with their stars, level 4 unlocking, the locked rest, the stars of the city.
            Assert.Contains(City + "CityName_Sprite sprite=America_Label\n", shown);
            Assert.Equal("BGM_America", Bgm(world));
            Assert.Equal("America", Background(world));
            Assert.Contains(Levels + "Level_2 sprite=map_7\n", shown);
            Assert.Contains(Levels + "Level_2/Star_2 sprite=Star_1\n", shown);
            Assert.Contains(Levels + "Level_2/Star_3 sprite=Star_2\n", shown);
            // Level 4 starts on its unlock sprite; after the wait it shows map_6 and its state is
            // saved as Challenged.
            Assert.Contains(Levels + "Level_4 sprite=map_6_2\n", shown);
            Assert.Contains(Levels + "Level_5 sprite=map_3_2\n", shown);
            Assert.Contains(City + "StarCountSum_Sprite/StarCountSum_Label label=\"6/18\"\n", shown);
            Assert.Contains("UI Root/Equip_Parent/Equipment_Button/Reminder\n", shown);
            shown = world.Do("wait 1", "show " + Levels + "Level_4");
            Assert.Contains("Level_4 sprite=map_6\n", shown);
            Assert.Equal("Challenged", world.Static("PlayerPrefsManager", "GetAllLevelState", 1, 4).ToString());

            // The news: six stars bring the first news that shows once.
            Assert.Contains("News_Label label=\"Local papers notice a promising new fencer at the city club\"", world.Do("wait 4", "show UI Root/News_Panel"));

            // England has its own name, music, background and level buttons.
            shown = world.Do("click " + City + "Right_Button", "show UI Root");
            Assert.Contains(City + "CityName_Sprite sprite=England_Label\n", shown);
            Assert.Equal("BGM_England", Bgm(world));
            Assert.Equal("England", Background(world));
            Assert.Contains(Levels + "Level_1/Level_Sprite/City sprite=level_2\n", shown);
            // Nothing in England is won, so its first level shows the sprite of America's locked
            // levels.
            Assert.Contains(Levels + "Level_1 sprite=map_3_2\n", shown);
            Assert.Contains(City + "StarCountSum_Sprite/StarCountSum_Label label=\"0/18\"\n", shown);

            // The shop's buttons open the shop.
            Assert.Contains("Shop_Panel/BackGround_Parent/Gold_Button", world.Do("click UI Root/UpperUI/DataShow/CashToShop_Button", "show UI Root/Shop_Parent(Clone)"));
            // The shop is closed so that its panel does not lie over the map for the clicks that
            // follow.
            world.Do("click UI Root/Shop_Parent(Clone)/Shop_Panel/BackGround_Parent/Close_Button");

            // Level 1-2 is the timed match: its information, then its start button loads the fight in that mode.
            shown = world.Do("click " + City + "Left_Button", "click " + Levels + "Level_2", "show UI Root/Information_Sprite");
            // Left_Button went back to America, so this is city 1's level 2.
            Assert.Contains("Level_Sprite/Level_Label label=\"Level 1-2\"\n", shown);
            Assert.Contains("Condition_Parent/Condition_0 label=\"one point ahead\"\n", shown);
            Assert.Contains("Gold_Parent/Label label=\"25\"\n", shown);
            Assert.Contains("Rule_Label label=\"Get more points in the end\"\n", shown);
            // A show with no path starts with the loaded scene's name.
            Assert.StartsWith("scene: FightingScene", world.Do("click UI Root/Information_Sprite/Start_Button", "wait 2", "show"));
            Assert.Equal("Time", world.Static("GameData", "gameMode").ToString());
            Assert.Equal(2, world.Static("GameData", "Level"));
        }
    }

    [Fact]
    public void TheBackKeyTheBackButtonAndTheEquipmentButtonLeaveTheMap()
    {
        // Nothing is prepared: the rate panel is up, and the gold is whatever the save holds.
        using (World world = Enter())
        {
            // The back key first closes the rate panel: the equipment button is back, with no reminder while the gold is short.
            string shown = world.Do("key escape", "wait 1", "show UI Root/Equip_Parent");
            Assert.Contains("Equip_Parent/Equipment_Button sprite=", shown);
            Assert.DoesNotContain("Reminder", shown);
            Assert.StartsWith("scene: EquipmentScene", world.Do("click UI Root/Equip_Parent/Equipment_Button", "wait 2", "show"));
        }
        // Each way back gets a fresh save with hasRate set, so no rate panel takes the key or
        // covers the back button.
        foreach (string back in new[] { "key escape", "click UI Root/UpperUI/Back_Button" })
            using (World world = Enter(w => w.Static("PlayerPrefsManager", "set_hasRate", true)))
                Assert.StartsWith("scene: MainMenuScene", world.Do(back, "wait 2", "show"));
    }

    [Fact]
    public void ChestsShowTheirRewardPayOnceAndStayTaken()
    {
        // Three stars in each of the six levels makes 18 of 18, so all three chests can be taken.
        using (World world = Enter(w => Won(w, 1, 3, 3, 3, 3, 3, 3)))
        {
            // The rate panel stands over the map on a first visit, so it is closed first.
            world.Do("click UI Root/RateBackGround_Sprite/Close_Button");

            // All 18 stars of America: the three chests can be taken; each pays its gold once, with the reward pop-up.
            int[] rewards = { 100, 200, 300 };
            for (int i = 0; i < 3; i++)
            {
                int gold = (int)world.Static("PlayerPrefsManager", "Gold");
                string shown = world.Do("click " + City + "Chest_" + i, "show UI Root/RewardPopUp");
                Assert.Contains("RewardPopUp/Value label=\"" + rewards[i] + "\"\n", shown);
                Assert.Equal(gold + rewards[i], world.Static("PlayerPrefsManager", "Gold"));
                Assert.Equal(true, world.Static("PlayerPrefsManager", "GetChesterState", 1, i));
                // The second click on a taken chest must leave the gold as it is.
                world.Do("click UI Root/RewardPopUp/Continue_Button", "click " + City + "Chest_" + i);
                Assert.Equal(gold + rewards[i], world.Static("PlayerPrefsManager", "Gold"));
            }

            // Taken chests stay taken when the city comes back: the small ones open, the big one gone; they pay nothing more.
            string back = world.Do("click " + City + "Right_Button", "click " + City + "Left_Button", "show " + City.TrimEnd('/'));
            Assert.Contains(City + "Chest_0 sprite=Potential2\n", back);
            Assert.DoesNotContain("Chest_2", back);
            world.Do("click " + City + "Chest_0");
            // 600 is the three rewards alone (100 + 200 + 300), so this save starts with no gold.
            Assert.Equal(600, world.Static("PlayerPrefsManager", "Gold"));

            // England's first chest is locked: it shows its reward for a while and pays nothing.
            string locked = world.Do("click " + City + "Right_Button", "click " + City + "Chest_0", "show " + City + "Chest_0");
            Assert.Contains("Chest_0 sprite=Potential1\n", locked);
            Assert.Contains("Chest_0/Description_Sprite/Diamond_Label label=\"200\"\n", locked);
            // After wait 4, the reward description is hidden again.
            Assert.DoesNotContain("Description_Sprite", world.Do("wait 4", "show " + City + "Chest_0"));
            Assert.Equal(600, world.Static("PlayerPrefsManager", "Gold"));
        }
    }

    [Fact]
    public void TheGuidesForceTheFirstChestOrTheEquipmentButton()
    {
        // Levels 1 and 2 are won with 3 stars each (6 in all) and the save has 40 gold; level 3 is
        // the one unlocking.
        using (World world = Enter(w => { Won(w, 1, 3, 3); w.Static("PlayerPrefsManager", "set_Gold", 40); }))
        {
            // Level 3 won makes the first chest takeable and starts its guide; the upgrade guide waits for it, though the gold
            // covers one.
            world.Do("click UI Root/RateBackGround_Sprite/Close_Button", "wait 2", "click " + Levels + "Level_3", "click UI Root/Information_Sprite/Start_Button", "wait 8");
            // At most 15 rounds of press, weapon touching the enemy's body, release and wait; the
            // loop stops once the Home button shows.
            for (int i = 0; i < 15 && !world.Shown(Finish + "Home_Button"); i++)
                world.Do("press UI Root/Player_Control_Panel/Attack_Button", "wait 0.4", "trigger Player/Weapon Enemy/Body", "release UI Root/Player_Control_Panel/Attack_Button", "wait 7");
            world.Do("click " + Finish + "Home_Button", "wait 3");
            Assert.Equal("Guide", world.Static("PlayerPrefsManager", "ChestGuideState").ToString());
            Assert.Equal("Lock", world.Static("PlayerPrefsManager", "EquipLevelUpGuideState").ToString());

            // The chest guide points at the first chest, raised on its panel and its layer; the cities, levels, shop and ways out wait.
            string shown = world.Do("show UI Root/Guide_Panel");
            Assert.Contains("Guide_Panel/Chest_Arrow\n", shown);
            Assert.Contains("Guide_Panel/Chest_0 sprite=Potential1\n", shown);
            Assert.DoesNotContain("Equipment", shown);
            Assert.Equal(9, ((dynamic)world.Static("UnityEngine.Host", "Find", "UI Root/Guide_Panel/Chest_0")).layer);
            Assert.Equal(0, ((dynamic)world.Static("UnityEngine.Host", "Find", "UI Root/Equip_Parent/Equipment_Button")).layer);
            // Cities, level, shop, back button, equipment button and back key are all tried while
            // the guide is on; the checks after show none took effect.
            world.Do("click " + City + "Right_Button", "click " + Levels + "Level_1", "click UI Root/UpperUI/DataShow/CashToShop_Button",
                "click UI Root/UpperUI/Back_Button", "click UI Root/Equip_Parent/Equipment_Button", "key escape", "wait 2");
            shown = world.Do("show UI Root");
            Assert.StartsWith("scene: GameMenuScene", shown);
            Assert.Contains(City + "CityName_Sprite sprite=America_Label\n", shown);
            Assert.DoesNotContain("UI Root/Information_Sprite", shown);
            Assert.DoesNotContain("Shop_Panel", shown);

            // A touch of the chest ends the guide and pays it, once; then the map is free.
            world.Do("click UI Root/Guide_Panel/Chest_0", "click UI Root/RewardPopUp/Continue_Button", "click " + City + "Chest_0");
            Assert.Equal("Done", world.Static("PlayerPrefsManager", "ChestGuideState").ToString());
            // The fight and the chest together add 130 to the 40 gold; the second click on the
            // chest adds nothing.
            Assert.Equal(170, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Contains("Level_Label label=\"Level 1-4\"", world.Do("wait 2", "click " + Levels + "Level_4", "show UI Root/Information_Sprite"));
        }
        // Only the equipment guide is set; no level is won.
        using (World world = Enter(w => w.Static("PlayerPrefsManager", "set_EquipLevelUpGuideState", Enum.Parse(w.Type("GuideState"), "Guide"))))
        {
            // The equipment guide hides the usual button and offers its own, which goes to the room.
            string shown = world.Do("click UI Root/RateBackGround_Sprite/Close_Button", "wait 1", "show UI Root");
            Assert.Contains("UI Root/Guide_Panel/Equipment_Arrow\n", shown);
            Assert.DoesNotContain("UI Root/Equip_Parent/Equipment_Button", shown);
            // Neither the back button nor level 1 works while this guide is on.
            world.Do("click UI Root/UpperUI/Back_Button", "click " + Levels + "Level_1", "wait 2");
            Assert.DoesNotContain("UI Root/Information_Sprite", world.Do("show UI Root"));
            Assert.StartsWith("scene: EquipmentScene", world.Do("click UI Root/Guide_Panel/Equipment_Button", "wait 2", "show"));
        }
    }

    [Fact]
    public void TheCitiesStopAtOneAndNine()
    {
        // Only level 1 of city 9 holds stars (2); no level state is set anywhere.
        using (World world = Enter(w => w.Static("PlayerPrefsManager", "SetLevelStarCountState", 9, 1, 2)))
        {
            // The stars of the last city count in the total kept for posting.
            Assert.Equal(2, world.Static("PlayerPrefsManager", "StarCountValue"));
            string shown = world.Do("click UI Root/RateBackGround_Sprite/Close_Button", "show " + City.TrimEnd('/'));
            // The map opens on city 1, which has no left button, so a click on it finds no active
            // object.
            Assert.DoesNotContain("Left_Button", shown);
            Assert.Contains("no active object", world.Do("click " + City + "Left_Button"));
            // Eight clicks right take the map from city 1 to city 9.
            for (int i = 2; i <= 9; i++)
                world.Do("click " + City + "Right_Button");
            // Chicago, the last, flies America's flag and plays its music, on the first map.
            shown = world.Do("show " + City.TrimEnd('/'));
            Assert.Contains("CityName_Sprite sprite=Chicago_Label\n", shown);
            Assert.Contains("Flag_Sprite sprite=Map_America\n", shown);
            Assert.Equal("BGM_America", Bgm(world));
            Assert.Contains(City + "Left_Button\n", shown);
            Assert.DoesNotContain("Right_Button", shown);
            Assert.Contains("no active object", world.Do("click " + City + "Right_Button"));
            // City ids count from 1, so the last is 9.
            Assert.Equal(9, world.Static("GameData", "CurCityID"));
        }
    }

    [Fact]
    public void ALockedLevelDoesNotOpen()
    {
        // Level 1 is won with 1 star, level 2 is unlocking, and level 3 is still locked.
        using (World world = Enter(w => Won(w, 1, 1)))
        {
            // wait 1 lets level 2's unlock play out before it is clicked.
            world.Do("click UI Root/RateBackGround_Sprite/Close_Button", "wait 1");
            // Level 3 is locked: its button is off and no information opens; nor does one while another level's is open.
            Assert.Contains("not clickable", world.Do("click " + Levels + "Level_3"));
            Assert.DoesNotContain("UI Root/Information_Sprite", world.Do("show UI Root"));
            // Level 1 is clicked while level 2's information is open; the chosen level stays 2.
            world.Do("click " + Levels + "Level_2", "click " + Levels + "Level_1");
            Assert.Contains("Level_Label label=\"Level 1-2\"", world.Do("show UI Root/Information_Sprite"));
            Assert.Equal(2, world.Static("GameData", "Level"));
            // Closed by the back key, the information lets the levels open again.
            world.Do("key escape", "click " + Levels + "Level_1");
            Assert.Contains("Level_Label label=\"Level 1-1\"", world.Do("show UI Root/Information_Sprite"));
        }
    }
}
