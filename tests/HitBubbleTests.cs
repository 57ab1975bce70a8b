using System;
using System.Reflection;
using Xunit;

// The hit-bubble mini game, started from the club's choice of difficulty (Easy: a bubble every 1.6 s, money = 2 × score).
public class HitBubbleTests
{
    private const string GameUI = "UI Root/GameUI/";
    /// <summary>
    /// A bubble touching the player's weapon counts as a hit.
    /// </summary>
    private const string Hit = "trigger Bubbles/Bubble(Clone) Player_HitBubble(Clone)/Weapon";

    // Boots to the main menu, picks the bubble game on Easy, and waits past the Ready/Go countdown (the first bubble is out).
    private static World StartGame()
    {
        World world = new World();
        // wait 3 covers the Ready/Go countdown.
        world.Do("wait 8", "click UI Root/Club_Button", "click UI Root/MiniGame_Parent/GameButtonParent/bubbleBack", "click UI Root/MiniGame_Parent/LevelButtonParent/easyBack", "wait 3");
        return world;
    }

    // A component of the running scene, found as the game's own FindObjectOfType finds it.
    private static object Find(World world, string type)
    {
        // This is the overload that takes a Type, since the game's types are only known at run
        // time.
        MethodInfo find = world.Type("UnityEngine.Object").GetMethod("FindObjectOfType", new[] { typeof(Type) });
        return find.Invoke(null, new object[] { world.Type(type) });
    }

    // The chance of a critical hit (0.2 in the game), fixed so a test knows what a hit scores.
    private static void SetCritical(World world, float probability)
    {
        object manager = Find(world, "HitBubblesManager");
        // A private instance field, named as the game names it.
        manager.GetType().GetField("criticalProbality", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, probability);
    }

    private static float PlayerX(World world)
    {
        object player = Find(world, "HitBubblePlayerController");
        object transform = player.GetType().GetProperty("transform").GetValue(player);
        object position = transform.GetType().GetProperty("position").GetValue(transform);
        // position is a struct, so x is read from its boxed copy.
        return (float)position.GetType().GetField("x").GetValue(position);
    }

    [Fact]
    public void AGameFromTheClubToTheFinishPanel()
    {
        using (World world = StartGame())
        {
            string shown = world.Do("show");
            Assert.StartsWith("scene: HitBubblesGame", shown);
            Assert.Contains("Bubbles/Bubble(Clone)\n", shown);
            Assert.Contains("Player_HitBubble(Clone)/Weapon\n", shown);

            // The attack button and a touch of the weapon burst the bubble: 1 point, 2 gold on the label, Good shows.
            SetCritical(world, 0f);
            // With probability 0 the hit is never critical, so it scores 1 and Good shows.
            shown = world.Do("press " + GameUI + "Attack_Button", "release " + GameUI + "Attack_Button", Hit, "show UI Root/GameUI");
            Assert.Contains("Score_Sprite/Label label=\"1\"", shown);
            // On Easy the money is 2 × score, here 2 × 1.
            Assert.Contains("MoneyValue_Label label=\"2\"", shown);
            Assert.Contains(GameUI + "Good_Sprite\n", shown);

            // The move buttons drive the player, once the attack is over.
            world.Do("wait 1");
            // The attack is over after the wait, so the move buttons act.
            float x = PlayerX(world);
            world.Do("press " + GameUI + "Foward_Button", "wait 0.5", "release " + GameUI + "Foward_Button", "wait 0.5");
            // The message gives the position before and after the move.
            Assert.True(PlayerX(world) > x, x + " -> " + PlayerX(world));
            x = PlayerX(world);
            world.Do("press " + GameUI + "Back_Button", "wait 0.5", "release " + GameUI + "Back_Button", "wait 0.5");
            Assert.True(PlayerX(world) < x, x + " -> " + PlayerX(world));

            // The next three bubbles reach the ground: the game ends and the finish panel shows the gold, which is kept.
            shown = world.Do("wait 10", "show UI Root");
            // The game UI is gone once three faults end the game.
            Assert.DoesNotContain(GameUI, shown);
            Assert.Contains("MiniGameFinish_Sprite/MoneyCount_Label label=\"2\"", shown);
            // The save started with no gold, so all 2 gold were kept.
            Assert.Equal(2, world.Static("PlayerPrefsManager", "Gold"));
        }
    }

    [Fact]
    public void ACriticalScoresThreeAFaultShowsMissAndTheEarlyFinishPays()
    {
        using (World world = StartGame())
        {
            // With probability 1 every hit is critical and scores 3, which makes 6 gold.
            SetCritical(world, 1f);
            string shown = world.Do("press " + GameUI + "Attack_Button", Hit, "show UI Root/GameUI");
            Assert.Contains("Score_Sprite/Label label=\"3\"", shown);
            Assert.Contains("MoneyValue_Label label=\"6\"", shown);
            Assert.Contains(GameUI + "Critical_Sprite\n", shown);
            Assert.DoesNotContain(GameUI + "Good_Sprite\n", shown);

            // The second bubble reaches the ground: one fault of three, and Miss shows.
            shown = world.Do("wait 3.2", "show UI Root/GameUI");
            // wait 3.2 is two 1.6 s periods on Easy. The label counts the faults left: from 3, now
            // 2.
            Assert.Contains("Fault_Sprite/Label label=\"2\"", shown);
            Assert.Contains(GameUI + "Miss_Sprite\n", shown);

            // A touch of the background ends the game early: 2 × 3 gold.
            shown = world.Do("click " + GameUI + "BackGround_Button", "wait 3", "show UI Root");
            // Ended early, the game still pays 2 × 3.
            Assert.Contains("MiniGameFinish_Sprite/MoneyCount_Label label=\"6\"", shown);
            Assert.Equal(6, world.Static("PlayerPrefsManager", "Gold"));
        }
    }
}
