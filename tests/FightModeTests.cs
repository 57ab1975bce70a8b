using System;
using System.Linq;
using Xunit;

// The fight's other modes (Time, AttackOnce, Ranking, ChampionShip), the pause, the guides a win starts, and how a touch
// scores (ScoreDetector), on a save past the guide.
public class FightModeTests
{
    private const string Controls = "UI Root/Player_Control_Panel/";
    private const string Finish = "UI Root/GameFinish_Panel(Clone)/";
    private const string Bracket = "UI Root/Championship_Panel/Background";

    // The player's attack touches the enemy's body in its scoring window.
    private static readonly string[] Touch = { "press " + Controls + "Attack_Button", "wait 0.4", "trigger Player/Weapon Enemy/Body", "release " + Controls + "Attack_Button", "wait 7" };

    // The player steps in; each frame the enemy's blade touches the player's body, and scores in the enemy's attacks.
    private static readonly string[] Touched = new[] { "press " + Controls + "Foward_Button", "wait 0.3", "release " + Controls + "Foward_Button" }
        .Concat(Enumerable.Repeat("trigger Enemy/Weapon Player/Body", 45)).ToArray();

    // Loads the fight of city 1's level in its mode, as the map's start button leaves them.
    private static World Fight(int level, string mode)
    {
        World world = World.PastTheGuide();
        // The map is skipped: GameData is set and the scene loaded directly; the five seconds
        // cover the camera entrance.
        world.Static("GameData", "Level", level);
        world.Static("GameData", "gameMode", Enum.Parse(world.Type("GameMode"), mode));
        world.Static("UnityEngine.Application", "LoadLevel", "FightingScene");
        world.Do("wait 5");
        return world;
    }


    // Repeats a move until the object at the path shows.
    private static void Until(World world, string path, int times, string[] move)
    {
        // Stops as soon as the path shows, so the move may run fewer than the given times; the
        // assertion then fails here rather than in a later show.
        for (int i = 0; i < times && !world.Shown(path); i++)
            world.Do(move);
        Assert.True(world.Shown(path));
    }

    private static dynamic Find(World world, string path, string component)
    {
        // dynamic reaches the game's members without a compile-time reference to its types.
        return ((dynamic)world.Static("UnityEngine.Host", "Find", path)).GetComponent(world.Type(component));
    }

    [Fact]
    public void TimeModeGoesOnAfterEachPointAndTheLeaderWinsAtTimeOut()
    {
        using (World world = Fight(2, "Time"))
        {
            // No reset between the points: the clock goes on.
            dynamic timer = Find(world, "Main Camera", "MyTimer");
            // Ten tries at most until the player has two points; the enemy may block some.
            for (int i = 0; i < 10 && !world.Do("show UI Root/Upper_Panel/PlayerInfo_Sprite").Contains("label=\"2\""); i++)
            {
                // Only the first four moves of Touch: the final 7 s wait is dropped so the clock
                // is read right after the point.
                world.Do(Touch.Take(4).ToArray());
                int left = timer.RemainingTime;
                world.Do("wait 2");
                // Two seconds later it shows two fewer, so the point neither reset nor paused the
                // clock.
                Assert.Equal(left - 2, timer.RemainingTime);
            }

            // Two points ahead at time-out: a win with two stars.
            Until(world, Finish + "NormalGameFinish_Sprite/Result_Sprite", 1, new[] { "wait 30" });
            Assert.Contains("sprite=you-win", world.Do("show " + Finish + "NormalGameFinish_Sprite/Result_Sprite"));
            Assert.Equal(2, world.Static("PlayerPrefsManager", "GetLevelStarCountState", 1, 2));
            Assert.Equal(25, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Equal("AnimationShow", world.Static("PlayerPrefsManager", "GetAllLevelState", 1, 3).ToString());
        }
    }

    [Fact]
    public void AttackOnceIsWonByOneTouchWithStarsByTime()
    {
        using (World world = Fight(4, "AttackOnce"))
        {
            Assert.Contains("Time_Label label=\"0 : 5", world.Do("show UI Root/Upper_Panel/Time_Sprite"));
            // 20 plus the win's 35 gives the 55 asserted below.
            world.Static("PlayerPrefsManager", "set_Gold", 20);

            // A touch after 12 s (the broken attack, which no block stops): won in less than 20 s, two stars.
            world.Static("PlayerPrefsManager", "set_Skill_2_Name", "BrokenAttack");
            world.Do("wait 12");
            // The broken attack is pressed on Skill_Button and scores later, at 0.55 s instead of
            // 0.4.
            Until(world, Finish + "NormalGameFinish_Sprite", 3, Touch.Select(move => move.Replace("Attack_Button", "Skill_Button").Replace("0.4", "0.55")).ToArray());
            Assert.Contains("Result_Sprite sprite=you-win", world.Do("show " + Finish + "NormalGameFinish_Sprite/Result_Sprite"));
            Assert.Contains("StarCondition_1/Condition_Label label=\"win by less than 20s\"", world.Do("show " + Finish + "NormalGameFinish_Sprite"));
            Assert.Equal(2, world.Static("PlayerPrefsManager", "GetLevelStarCountState", 1, 4));
            Assert.Equal("AnimationShow", world.Static("PlayerPrefsManager", "GetAllLevelState", 1, 5).ToString());

            // The win's 35 gold cover the first upgrade (50): the upgrade guide starts.
            Assert.Equal(55, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Equal("Guide", world.Static("PlayerPrefsManager", "EquipLevelUpGuideState").ToString());
        }
    }

    [Fact]
    public void ARankingChallengeWonLiftsTheRankAndShowsTheResult()
    {
        using (World world = new World())
        {
            // Set before the boot, as on a save where the arena is open; a new save keeps its
            // button hidden.
            world.Static("PlayerPrefsManager", "set_ArenaButtonState", Enum.Parse(world.Type("GuideState"), "Done"));
            world.Do("wait 8");
            world.Static("PlayerPrefsManager", "set_NewbieGuide_1", false);
            world.Static("PlayerPrefsManager", "set_NewbieGuide_2", false);

            // Rank 100 challenges rank 94: a 60 s fight against that name.
            const string rival = "UI Root/Ranking_Parent/Ranking_ScrollView/Ranking_Collider/Info_Sprite_3/";
            // The text between the first pair of quotes is the label's name.
            string name = world.Do("click UI Root/Ranking_Button", "show " + rival + "Name_Label").Split('"')[1];
            world.Do("click " + rival + "Chanllenge_Button", "wait 7");
            string upper = world.Do("show UI Root/Upper_Panel");
            Assert.Contains("EnemyInfo_Sprite/Name_Label label=\"" + name + "\"", upper);
            Assert.Contains("Time_Label label=\"0 : 5", upper);

            // One touch wins: the rank, 10 gems and 10 gold, and the ranking's result.
            Until(world, "UI Root/RankingFinish_Sprite", 5, Touch);
            string result = world.Do("show UI Root/RankingFinish_Sprite");
            Assert.Contains("Result_Sprite sprite=you-win", result);
            Assert.Contains("Reward_Label/Value_Label label=\"10\"", result);
            Assert.Contains("Rank_Label/Ranking label=\"94\"", result);
            Assert.Equal(94, world.Static("PlayerPrefsManager", "playerRanking"));
            // Gold starts at 0 on a new save, so the 10 here is all reward.
            Assert.Equal(10, world.Static("PlayerPrefsManager", "Diamond"));
            Assert.Equal(10, world.Static("PlayerPrefsManager", "Gold"));
            Assert.StartsWith("scene: MainMenuScene", world.Do("click UI Root/RankingFinish_Sprite/Continue_Button", "wait 3", "show"));
        }
    }

    [Fact]
    public void TheChampionshipIsThreeRoundsWithOneReviveAndTheFinalOpensTheNextCity()
    {
        using (World world = Fight(6, "ChampionShip"))
        {
            // A save past the rate panel and the upgrade guide, which would hold the map.
            world.Static("PlayerPrefsManager", "set_hasRate", true);
            world.Static("PlayerPrefsManager", "set_EquipLevelUpGuideState", Enum.Parse(world.Type("GuideState"), "Done"));
            // The video counts as ready, so the revive offers its video button (sprite
            // Down_button1).
            world.Static("UnityEngine.AndroidActivity", "set_AdReady", true);

            // The bracket first; closing it starts round 1. A lost round offers the revive, here by the ready video.
            Assert.Contains(Bracket + "/1_1/Label label=\"You\"", world.Do("show " + Bracket + "/1_1"));
            world.Do("click " + Bracket, "wait 4");
            // Up to 60 rounds of the enemy's touches, until it scores enough and the round is
            // lost.
            Until(world, Finish + "Revive", 60, Touched);
            Assert.Contains("ReviveVideo_Button sprite=Down_button1", world.Do("wait 1", "show " + Finish + "Revive"));
            world.Do("click " + Finish + "Revive/ReviveVideo_Button");
            // Ends the video, which grants the revive counted below.
            world.Static("UnityEngine.AndroidActivity", "FinishVideo");
            Assert.Equal(1, Find(world, "UI Root", "FightController").view.RevieTimes);

            // Round 1 again, then rounds 2 and 3, each after its bracket; the rounds between end on their Next button.
            for (int round = 1; round <= 3; round++)
            {
                // Three seconds for the bracket to show again after the revive or the Next button.
                world.Do("wait 3");
                Assert.Contains(Bracket + "/" + round + "_1/Label label=\"You\"", world.Do("show " + Bracket + "/" + round + "_1"));
                world.Do("click " + Bracket, "wait 4");
                // Round 3 is the final: it is fought after the loop, since it ends on the normal
                // finish panel rather than ChampionShip_Sprite.
                if (round < 3)
                {
                    Until(world, Finish + "ChampionShip_Sprite", 15, Touch);
                    Assert.Contains("label=\"Round: " + round + " / 3\"", world.Do("show " + Finish + "ChampionShip_Sprite/Round_Label"));
                    world.Do("click " + Finish + "ChampionShip_Sprite/Next_Button");
                }
            }

            // The final: the rival's total points (0 in the rounds won) give three stars, and the next city opens.
            Until(world, Finish + "NormalGameFinish_Sprite", 15, Touch);
            Assert.Contains("Result_Sprite sprite=you-win", world.Do("show " + Finish + "NormalGameFinish_Sprite/Result_Sprite"));
            Assert.Equal(3, world.Static("PlayerPrefsManager", "GetLevelStarCountState", 1, 6));
            Assert.Equal("AnimationShow", world.Static("PlayerPrefsManager", "GetAllLevelState", 2, 1).ToString());
            Assert.Equal(80, world.Static("PlayerPrefsManager", "Gold"));

            // The first championship won opens the arena: on the main menu (past the second sale it brings), its button shows with
            // a reminder, which goes once the button is clicked.
            world.Do("click " + Finish + "NormalGameFinish_Sprite/Home_Button", "wait 3", "click UI Root/UpperUI/Back_Button", "wait 3");
            // The win brings the second sale, whose popup sits over the menu until closed.
            Assert.True(world.Shown("UI Root/Sale_Panel/Sale_Popup/Sale_2"));
            world.Do("click UI Root/Sale_Panel/Sale_Popup/Close_Button");
            Assert.True(world.Shown("UI Root/Ranking_Button/Reminder_Sprite"));
            world.Do("click UI Root/Ranking_Button");
            Assert.True(world.Shown("UI Root/Ranking_Parent"));
            Assert.False(world.Shown("UI Root/Ranking_Button/Reminder_Sprite"));
            Assert.Equal("Done", world.Static("PlayerPrefsManager", "ArenaButtonState").ToString());
        }
    }

    [Fact]
    public void PauseStopsTheFightUntilContinueAndItsQuitLeavesIt()
    {
        using (World world = Fight(1, "Regular"))
        {
            const string pause = "UI Root/Pause_Panel(Clone)/";
            const string clock = "show UI Root/Upper_Panel/Time_Sprite/Time_Label";
            string time = world.Do("click UI Root/Upper_Panel/Pause_Button", clock);
            Assert.True(world.Shown(pause + "Continue_Button"));
            // timeScale 0 freezes the scaled clock, so three seconds later the label has not
            // changed.
            Assert.Equal(0f, world.Static("UnityEngine.Time", "timeScale"));
            Assert.Equal(time, world.Do("wait 3", clock));

            world.Do("click " + pause + "Continue_Button");
            Assert.False(world.Shown(pause + "Continue_Button"));
            Assert.NotEqual(time, world.Do("wait 2", clock));

            // The back key pauses too; the quit button goes back to the map, where time runs again.
            world.Do("key escape");
            Assert.Equal(0f, world.Static("UnityEngine.Time", "timeScale"));
            Assert.StartsWith("scene: GameMenuScene", world.Do("click " + pause + "Quit_Button", "wait 3", "show"));
            // The pause's 0 must not follow the player out of the fight.
            Assert.Equal(1f, world.Static("UnityEngine.Time", "timeScale"));
        }
    }

    [Fact]
    public void AttackOnceAndTimeDecideOnTouchesTiesAndTimeOut()
    {
        using (World world = Fight(3, "Regular"))
        {
            // AttackOnce is lost at the enemy's second touch or at time-out; a tie at the Time mode's time-out is lost,
            // and four points ahead give its three stars.
            dynamic model = Find(world, "UI Root", "FightController").model;
            dynamic timer = Find(world, "Main Camera", "MyTimer");
            dynamic once = Activator.CreateInstance(world.Type("Judgment+AttackOnceRule"), model, timer);
            dynamic timed = Activator.CreateInstance(world.Type("Judgment+TimeRule"), model, timer);
            bool win;
            model.PlayerScore = 0;
            model.EnemyScore = 1;
            // 30 s left: not timed out yet.
            timer.SetLength(30f);
            Assert.False(once.IsGameDone(out win));
            model.EnemyScore = 2;
            Assert.True(once.IsGameDone(out win));
            Assert.False(win);
            model.EnemyScore = 0;
            Assert.False(timed.IsGameDone(out win));
            // Zero length is time-out: AttackOnce ends, and Time ends 0 to 0, a tie, which is
            // lost.
            timer.SetLength(0f);
            Assert.True(once.IsGameDone(out win));
            Assert.True(timed.IsGameDone(out win));
            Assert.False(win);
            model.PlayerScore = 4;
            Assert.Equal(3, timed.StarCount());
        }
    }

    // How the player's touch on the enemy's body scores, by the enemy's guard (set as its AI sets a block) and the player's move.
    [Fact]
    public void ATouchIsBlockedEvadedCounteredOrBreaksTheBlock()
    {
        using (World world = Fight(1, "Regular"))
        {
            world.Static("PlayerPrefsManager", "set_Skill_2_Name", "BrokenAttack");
            dynamic player = Find(world, "Player", "PlayerController");
            dynamic enemy = Find(world, "Enemy", "EnemyController");
            object block = Enum.Parse(world.Type("CharactorState"), "Block");
            Func<string, string, string, string> touch = (button, guard, wait) =>
            {
                // Pressed first, so the guard is set while the attack is under way.
                world.Do("press " + Controls + button);
                // The state is set as Block before ChangeState, and the AI data reset, so the AI
                // does not swap the guard before the touch lands.
                enemy.curEnumState = (dynamic)block;
                enemy.ChangeState(enemy.stateDic[guard]);
                enemy.ResetAIData();
                world.Do("wait " + wait, "trigger Player/Weapon Enemy/Body");
                return world.Do("release " + Controls + button, "show UI Root/Upper_Panel/PlayerInfo_Sprite/Score_Label");
            };

            // A block stops the touch: no point, and the player jumps back.
            Assert.Contains("label=\"0\"", touch("Attack_Button", "Block", "0.4"));
            Assert.True(player.isBlockJumpBack);

            // An evading enemy is not touched; a Block_Reactive guard turns the touch into the enemy's counter.
            world.Do("wait 2");
            Assert.Contains("label=\"0\"", touch("Attack_Button", "Evade_Reactive", "0.4"));
            // An evade does not set preventAttackMore, so the player may attack again.
            Assert.False(player.preventAttackMore);
            world.Do("wait 2");
            Assert.Contains("label=\"0\"", touch("Attack_Button", "Block_Reactive", "0.4"));
            // 0.2 s for the counter's Block_Reactive animation to start.
            world.Do("wait 0.2");
            Assert.True(enemy.animation.IsPlaying("Block_Reactive"));

            // The broken attack goes through a block and scores.
            world.Do("wait 2");
            // 0.55 s: the skill's scoring window comes later than the attack's 0.4.
            Assert.Contains("label=\"1\"", touch("Skill_Button", "Block", "0.55"));
        }
    }
}
