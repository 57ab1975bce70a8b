using Xunit;

// A Regular fight on a save past the guide, set up as the level map's start button leaves it.
public class FightTests
{
    private const string Controls = "UI Root/Player_Control_Panel/";
    private const string Finish = "UI Root/GameFinish_Panel(Clone)/NormalGameFinish_Sprite/";

    // Boots to the main menu, leaves the guide behind and loads the fight of the city's first level; then the camera entrance
    // and Ready run, and the clock counts down.
    private static World Fight(int city)
    {
        World world = World.PastTheGuide();
        world.Static("GameData", "CurCityID", city);
        world.Static("UnityEngine.Application", "LoadLevel", "FightingScene");
        world.Do("wait 5");
        // The clock starts at 3 : 00 and has run during the five seconds, so it reads 2 : 5x.
        Assert.Contains("Time_Label label=\"2 : 5", world.Do("show UI Root/Upper_Panel/Time_Sprite"));
        return world;
    }

    private static bool Finished(World world)
    {
        // Until the fight ends the result shows no sprite, so this is false.
        return world.Do("show " + Finish + "Result_Sprite").Contains("sprite=");
    }

    [Fact]
    public void ThreeTouchesWinTheLevel()
    {
        // Each of the up to 15 tries below ends with 7 s for the point's reset.
        using (World world = Fight(1))
        {
            // A touch in the attack's scoring window scores; the enemy may block one, and the next attack tries again.
            for (int i = 0; i < 15 && !Finished(world); i++)
                world.Do("press " + Controls + "Attack_Button", "wait 0.4", "trigger Player/Weapon Enemy/Body", "release " + Controls + "Attack_Button", "wait 7");

            Assert.Contains("Result_Sprite sprite=you-win", world.Do("show " + Finish + "Result_Sprite"));
            Assert.Contains("PlayerInfo_Sprite/Score_Label label=\"3\"", world.Do("show UI Root/Upper_Panel"));
            Assert.Equal(20, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Equal(3, world.Static("PlayerPrefsManager", "GetLevelStarCountState", 1, 1));
            Assert.Equal("AnimationShow", world.Static("PlayerPrefsManager", "GetAllLevelState", 1, 2).ToString());

            world.Do("click " + Finish + "Retry_Button", "wait 3");
            Assert.Equal("FightingScene", world.Static("UnityEngine.Application", "loadedLevelName"));
            // Three seconds into the reloaded fight the clock still reads its full 3 : 00.
            Assert.Contains("Time_Label label=\"3 : 00\"", world.Do("show UI Root/Upper_Panel/Time_Sprite"));
        }
    }

    [Fact]
    public void ThreeEnemyTouchesLoseIt()
    {
        using (World world = Fight(2))
        {
            // The player steps in; each frame the enemy's blade touches the player's body, and scores in the enemy's attacks.
            for (int i = 0; i < 60 && !Finished(world); i++)
            {
                // At most 60 steps; the enemy needs three scoring touches.
                world.Do("press " + Controls + "Foward_Button", "wait 0.3", "release " + Controls + "Foward_Button");
                for (int j = 0; j < 45; j++)
                    world.Do("trigger Enemy/Weapon Player/Body");
            }

            Assert.Contains("Result_Sprite sprite=you-lose", world.Do("show " + Finish + "Result_Sprite"));
            Assert.Contains("EnemyInfo_Sprite/Score_Label label=\"3\"", world.Do("show UI Root/Upper_Panel"));
            // A loss pays no gold, gives city 2's first level no star and leaves its second
            // locked.
            Assert.Equal(0, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Equal(0, world.Static("PlayerPrefsManager", "GetLevelStarCountState", 2, 1));
            Assert.Equal("Lock", world.Static("PlayerPrefsManager", "GetAllLevelState", 2, 2).ToString());
        }
    }
}
