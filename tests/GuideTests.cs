using Xunit;

// The newbie guide on a fresh save: the main menu's Play opens it; each step marks its button and waits for it (the game pauses
// at the attack, block and skill steps); the coach ends it, and a touch goes to the first fight.
public class GuideTests
{
    /// <summary>
    /// The panel holding the five guide buttons; while a step waits for a button, that button has a
    /// Mark child.
    /// </summary>
    private const string Controls = "UI Root/Player_Control_Panel/";
    /// <summary>
    /// The panel at the end of a fight, with its result and its Home button.
    /// </summary>
    private const string Finish = "UI Root/GameFinish_Panel(Clone)/NormalGameFinish_Sprite/";
    private const string Move = "Use movement to control distance";
    private const string Attack = "A successful hit can get scores";
    private const string Block = "Defense can resist most of the attacks";
    private const string Skill = "Use the skills to make your attacks more changeable";

    // Boots a fresh save and plays the main menu's Play.
    private static World Guide()
    {
        World world = new World();
        // wait 8 passes the boot to the main menu; wait 3 lets the loading pass.
        world.Do("wait 8", "click UI Root/Play_Button", "wait 3");
        Assert.Equal("GuideScene", world.Static("UnityEngine.Application", "loadedLevelName"));
        return world;
    }

    // The step shown: the reminder's words and the one button whose mark points at it.
    private static void AtStep(World world, string reminder, string button)
    {
        Assert.Contains("Label label=\"" + reminder + "\"", world.Do("show UI Root/Reminder"));
        string controls = world.Do("show UI Root/Player_Control_Panel");
        // Exactly one button may carry the mark: the step's own, and no other.
        foreach (string b in new[] { "Back_Button", "Foward_Button", "Attack_Button", "Block_Button", "Skill_Button" })
            Assert.Equal(b == button, controls.Contains(b + "/Mark\n"));
    }

    [Fact]
    public void TheGuideThenTheFirstFightThenTheLevelMap()
    {
        string save;
        using (World world = Guide())
        {
            // The save folder is kept so that the same save is started again below.
            save = world.SaveFolder;
            AtStep(world, Move, "Back_Button");
            // Back is held for a second, then released, to pass the step.
            world.Do("press " + Controls + "Back_Button", "wait 1", "release " + Controls + "Back_Button");
            AtStep(world, Move, "Foward_Button");
            // wait 2 after the release lets the step move on to the attack.
            world.Do("press " + Controls + "Foward_Button", "wait 2", "release " + Controls + "Foward_Button", "wait 2");
            AtStep(world, Attack, "Attack_Button");
            // The attack is pressed and not released; wait 4 lets the step play out.
            world.Do("press " + Controls + "Attack_Button", "wait 4");
            AtStep(world, Block, "Block_Button");
            world.Do("press " + Controls + "Block_Button", "wait 4");
            AtStep(world, Attack, "Attack_Button");
            world.Do("press " + Controls + "Attack_Button", "wait 4");
            AtStep(world, Skill, "Skill_Button");
            // The flag stays set until the guide ends.
            Assert.Equal(true, world.Static("PlayerPrefsManager", "NewbieGuide_1"));

            // The skill ends it: win and lose, the panels fade, the coach comes; then a touch goes to the fight.
            world.Do("press " + Controls + "Skill_Button", "wait 15");
            // Only the coach is shown, with no child under it.
            Assert.Equal("scene: GuideScene\nUI Root/Coach_Sprite\n", world.Do("show UI Root/Coach_Sprite"));
            Assert.DoesNotContain("Upper_Panel", world.Do("show UI Root"));
            // The guide's end clears the flag, so Play no longer opens the guide.
            Assert.Equal(false, world.Static("PlayerPrefsManager", "NewbieGuide_1"));
            world.Do("click UI Root/Coach_Sprite", "wait 5");
            Assert.Equal("FightingScene", world.Static("UnityEngine.Application", "loadedLevelName"));
            Assert.Equal("Regular", world.Static("GameData", "gameMode").ToString());

            // The first fight: three touches win it (the enemy may block one; it never gets a third), for city 1's first gold;
            // its Next goes to the level map.
            for (int i = 0; i < 15 && !world.Do("show " + Finish + "Result_Sprite").Contains("sprite="); i++)
                world.Do("press " + Controls + "Attack_Button", "wait 0.4", "trigger Player/Weapon Enemy/Body", "release " + Controls + "Attack_Button", "wait 7");
            // After at most 15 rounds, the win sprite shows the fight was won.
            Assert.Contains("Result_Sprite sprite=you-win", world.Do("show " + Finish + "Result_Sprite"));
            Assert.Equal(false, world.Static("PlayerPrefsManager", "NewbieGuide_2"));
            // On a save that had no gold, these 20 gold are the first fight's pay.
            Assert.Equal(20, world.Static("PlayerPrefsManager", "Gold"));
            world.Do("click " + Finish + "Home_Button", "wait 3");
            Assert.Equal("GameMenuScene", world.Static("UnityEngine.Application", "loadedLevelName"));
            // The whole run, from the guide to the map, logged no error.
            Assert.Empty((System.Collections.IList)world.Static("UnityEngine.Host", "Errors"));
        }

        // From then on, Play goes to the level map (past the daily login that a player no longer new gets first).
        using (World world = new World(save))
        {
            // The daily login covers the menu for a returning player, so it is closed first.
            world.Do("wait 8", "click UI Root/DailyLoginParent/DailyLogin_Sprite/Close_Button", "wait 2", "click UI Root/Play_Button", "wait 3");
            Assert.Equal("GameMenuScene", world.Static("UnityEngine.Application", "loadedLevelName"));
        }
    }

    [Fact]
    public void QuittingTheGuideGoesBackToTheMainMenuWherePlayEntersItAgain()
    {
        using (World world = Guide())
        {
            // The back key pauses the guide; its Quit goes to the main menu (past the sale it pops), not to the level map.
            world.Do("key escape", "click UI Root/Pause_Panel(Clone)/Quit_Button", "wait 3");
            // Quit leads to the main menu, not to the level map.
            Assert.Equal("MainMenuScene", world.Static("UnityEngine.Application", "loadedLevelName"));
            world.Do("click UI Root/Sale_Panel/Sale_Popup/Close_Button", "click UI Root/Play_Button", "wait 3");
            Assert.Equal("GuideScene", world.Static("UnityEngine.Application", "loadedLevelName"));
            // The guide starts over at its first step.
            AtStep(world, Move, "Back_Button");
        }
    }

    [Fact]
    public void AStepWaitsForItsOwnButton()
    {
        using (World world = Guide())
        {
            // Only the step's buttons are shown; stepping back further does not pass the forward step.
            Assert.Contains("no active object", world.Do("press " + Controls + "Foward_Button"));
            // Two steps back are taken; the second does not pass the forward step.
            world.Do("press " + Controls + "Back_Button", "wait 1", "release " + Controls + "Back_Button");
            world.Do("press " + Controls + "Back_Button", "wait 1", "release " + Controls + "Back_Button", "wait 2");
            AtStep(world, Move, "Foward_Button");

            // At the attack step the game is paused and the moves are off.
            world.Do("press " + Controls + "Foward_Button", "wait 3", "release " + Controls + "Foward_Button", "wait 2");
            // Moving is off while the attack step waits.
            Assert.Contains("not clickable", world.Do("press " + Controls + "Back_Button"));
            // A time scale of 0 is the game's pause.
            Assert.Equal(0f, world.Static("UnityEngine.Time", "timeScale"));

            // At the block step the attack is off: it waits, paused, for the block alone.
            world.Do("press " + Controls + "Attack_Button", "wait 4");
            // Pressed again at the block step, the attack is refused.
            Assert.Contains("not clickable", world.Do("press " + Controls + "Attack_Button", "wait 5"));
            AtStep(world, Block, "Block_Button");
            Assert.Equal(0f, world.Static("UnityEngine.Time", "timeScale"));
            world.Do("press " + Controls + "Block_Button", "wait 4");
            AtStep(world, Attack, "Attack_Button");
        }
    }
}
