using System;
using System.Reflection;
using Xunit;

// The reaction mini game, started from the club's choice of difficulty. The icon asks for attack or defence; a right answer
// scores (gold = score × the difficulty's multiple: Easy 2, Normal 3, Hard 5), the first fault ends the game, and so does a touch of the
// background once it has started. 100 or more is a win.
public class ReactionGameTests
{
    private const string GameUI = "UI Root/GameUI/";
    private const string Finish = "UI Root/GameFinish_Panel(Clone)/MiniGameFinish_Sprite/";

    // Boots to the main menu, picks the reaction game at that difficulty, and touches away the first game's reminder.
    private static World StartGame(string difficulty)
    {
        World world = new World();
        world.Do("wait 8", "click UI Root/Club_Button", "click UI Root/MiniGame_Parent/GameButtonParent/reactionBack", "click UI Root/MiniGame_Parent/LevelButtonParent/" + difficulty + "Back", "wait 3");
        Assert.Contains("UI Root/Reminder_Sprite\n", world.Do("show UI Root"));
        world.Do("click UI Root/Reminder_Sprite");
        return world;
    }

    /// <summary>
    /// Looks the controller up on each call, so after Retry it reaches the new scene's controller
    /// and not the finished one.
    /// </summary>
    private static object Game(World world)
    {
        MethodInfo find = world.Type("UnityEngine.Object").GetMethod("FindObjectOfType", new[] { typeof(Type) });
        return find.Invoke(null, new object[] { world.Type("ReactionGameController") });
    }

    /// <summary>
    /// Reads a field of the controller, public or private, after writing value if one is given; a
    /// null value can only read. The boxed value must have the field's own type: 0f for a float,
    /// since SetValue rejects an int 0.
    /// </summary>
    private static object Field(World world, string name, object value = null)
    {
        object game = Game(world);
        FieldInfo field = game.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (value != null)
            field.SetValue(game, value);
        return field.GetValue(game);
    }

    // Clicks the button the icon asks for (or the other one), as read off the icon on show.
    private static string Answer(World world, bool right)
    {
        string icon = world.Do("show " + GameUI + "Icon_Sprite");
        Assert.Matches("sprite=game_(gongji|fangyu)_2\n", icon);
        bool attack = icon.Contains("gongji");
        // A right answer presses the button the icon names; a wrong one presses the other.
        return world.Do("click " + GameUI + (attack == right ? "Attack_Button" : "Defence_Button"), "show UI Root/GameUI");
    }

    [Fact]
    public void AGameWonFromTheClubToTheFinishPanelAndRetry()
    {
        using (World world = StartGame("easy"))
        {
            // Ready, then Go, then the first icon; the buttons do nothing before.
            Assert.Contains("GameStart_Panel(Clone)/Ready_Sprite\n", world.Do("wait 0.5", "show UI Root"));
            Assert.Contains("GameStart_Panel(Clone)/Go_Sprite\n", world.Do("wait 1", "show UI Root"));
            Assert.Contains("not clickable", world.Do("click " + GameUI + "Attack_Button"));
            world.Do("wait 0.5");

            // A good answer: 1, 2 gold, Good shows; a critical one: +3, Critical shows.
            Field(world, "criticalProbality", 0f);
            string shown = Answer(world, true);
            Assert.Contains("Score_Sprite/Label label=\"1\"", shown);
            Assert.Contains("MoneyValue_Label label=\"2\"", shown);
            Assert.Contains(GameUI + "Good_Sprite\n", shown);
            Assert.Matches("Icon_Sprite sprite=game_(gongji|fangyu)_2_1\n", shown);
            // The next icon comes at once, and stays past the answered one's break show (1 s).
            Assert.Matches("Icon_Sprite sprite=game_(gongji|fangyu)_2\n", world.Do("wait 1.1", "show " + GameUI + "Icon_Sprite"));
            // A sure critical: 1 + 3 = 4 points, and 4 × 2 = 8 gold.
            Field(world, "criticalProbality", 1f);
            shown = Answer(world, true);
            Assert.Contains("Score_Sprite/Label label=\"4\"", shown);
            Assert.Contains("MoneyValue_Label label=\"8\"", shown);
            Assert.Contains(GameUI + "Critical_Sprite\n", shown);
            Assert.DoesNotContain(GameUI + "Good_Sprite\n", shown);

            // On to 100 (the game's own isAttackIcon says which button is right).
            Field(world, "criticalProbality", 0.2f);
            // At most 200 steps of 0.1 s, 20 s in all, and it stops as soon as the score reaches
            // 100.
            for (int i = 0; i < 200 && (int)Field(world, "crushCount") < 100; i++)
            {
                world.Do("wait 0.1");
                if ((bool)Field(world, "haveIconNow"))
                    world.Do("click " + GameUI + ((bool)Field(world, "isAttackIcon") ? "Attack_Button" : "Defence_Button"));
            }
            int score = (int)Field(world, "crushCount");
            Assert.True(score >= 100, "score " + score);
            // Every 5 s the icon crosses faster, down to Easy's limit (2 s to 1.3 s).
            float crossing = (float)Field(world, "iconRemainingTime");
            Assert.True(crossing < 2f && crossing >= 1.3f, "crossing " + crossing);

            // A touch of the background ends it: a win; the panel shows the gold, which is kept.
            shown = world.Do("click " + GameUI + "BackGround_Button", "wait 3", "show UI Root");
            Assert.Equal(true, Field(world, "isWin"));
            Assert.DoesNotContain(GameUI, shown);
            // Easy pays score × 2, so a score of 100 is 200 gold, on the panel and in the saved
            // gold alike.
            Assert.Contains(Finish + "MoneyCount_Label label=\"" + score * 2 + "\"", shown);
            Assert.Equal(score * 2, world.Static("PlayerPrefsManager", "Gold"));

            // Retry: the game again, with no reminder, its countdown and a fresh score.
            shown = world.Do("click " + Finish + "Retry_Button", "wait 1", "show UI Root");
            Assert.StartsWith("scene: ReactionGame", shown);
            Assert.DoesNotContain("Reminder_Sprite", shown);
            Assert.Contains("GameStart_Panel(Clone)/Ready_Sprite\n", shown);
            // The game starts with one fault allowed; the first fault brings the label to 0 and
            // ends it.
            Assert.Contains(GameUI + "Fault_Sprite/Label label=\"1\"", shown);
            Assert.Contains(GameUI + "Score_Sprite/Label label=\"\"", shown);
            Assert.Matches("Icon_Sprite sprite=game_(gongji|fangyu)_2\n", world.Do("wait 1.5", "show " + GameUI + "Icon_Sprite"));
            Assert.Empty((System.Collections.IList)world.Static("UnityEngine.Host", "Errors"));
        }
    }

    [Fact]
    public void AHardGameEndedByAFaultAfterAPause()
    {
        using (World world = StartGame("hard"))
        {
            world.Do("wait 2");
            Field(world, "criticalProbality", 0f);
            // Hard pays 1 × 5 = 5 gold for one point.
            Assert.Contains("MoneyValue_Label label=\"5\"", Answer(world, true));

            // Paused, the icon waits; continued, it runs out after Hard's 1 s: the fault, Miss, and the end.
            world.Do("wait 0.1", "click " + GameUI + "Pause_Button");
            string shown = world.Do("wait 3", "show UI Root");
            Assert.Contains("Pause_Panel(Clone)/Continue_Button\n", shown);
            Assert.Contains(GameUI + "Fault_Sprite/Label label=\"1\"", shown);
            Assert.DoesNotContain("GameFinish_Panel(Clone)/", shown);
            // Clicks during the pause change nothing: the score stays 1 and the fault 1.
            shown = world.Do("click " + GameUI + "Attack_Button", "click " + GameUI + "Defence_Button", "show UI Root/GameUI");
            Assert.Contains("Score_Sprite/Label label=\"1\"", shown);
            Assert.Contains("Fault_Sprite/Label label=\"1\"", shown);
            // 1.1 s is just past Hard's 1 s crossing, so the unanswered icon runs out.
            shown = world.Do("click UI Root/Pause_Panel(Clone)/Continue_Button", "wait 1.1", "show UI Root");
            Assert.DoesNotContain("Pause_Panel(Clone)/", shown);
            Assert.Contains(GameUI + "Fault_Sprite/Label label=\"0\"", shown);
            Assert.Contains(GameUI + "Miss_Sprite\n", shown);

            shown = world.Do("wait 3", "show UI Root");
            Assert.Equal(false, Field(world, "isWin"));
            Assert.Contains(Finish + "MoneyCount_Label label=\"5\"", shown);
            Assert.Equal(5, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Empty((System.Collections.IList)world.Static("UnityEngine.Host", "Errors"));
        }
    }

    [Fact]
    public void AWrongAnswerIsTheFaultThatEndsANormalGameAndTheBackgroundWaitsForTheStart()
    {
        using (World world = StartGame("normal"))
        {
            // This background touch comes at 0.5 s, before the start, and must not end the game;
            // the answer after it still scores.
            world.Do("wait 0.5", "click " + GameUI + "BackGround_Button", "wait 1.5");
            Field(world, "criticalProbality", 0f);
            Assert.Contains("MoneyValue_Label label=\"3\"", Answer(world, true));
            // The wait lets the next icon come, so the wrong answer is judged against it.
            world.Do("wait 0.1");
            string shown = Answer(world, false);
            Assert.Contains(GameUI + "Fault_Sprite/Label label=\"0\"", shown);
            Assert.Contains(GameUI + "Miss_Sprite\n", shown);
            shown = world.Do("wait 3", "show UI Root");
            Assert.Equal(false, Field(world, "isWin"));
            Assert.Contains(Finish + "MoneyCount_Label label=\"3\"", shown);
        }
    }
}
