/*
 * Drives the equipment room through the World harness. Each test boots a save past the newbie
 * guide and changes saved values through static calls before the menus are walked. It then clicks
 * UI paths and checks the text a show returns, the saved values and PlayerInfo's fields. Buying
 * costs gems and upgrading costs gold, and the tests follow each amount into the saved balance.
 * The last test carries the equipped suit's speeds into a fight and reads them off the player's
 * attack animation.
 */
using System;
using Xunit;

public class EquipmentTests
{
    /// <summary>
    /// Path prefix of the room's board, from which most of the checked paths are built.
    /// </summary>
    private const string Board = "UI Root/EquipmentBackBord_Sprite";

    // Boots a save past the newbie guide, lets the test prepare it, then goes from the main menu through the map to the room.
    private static World Enter(Action<World> prepare = null)
    {
        World world = World.PastTheGuide();
        // The prepare step runs before any menu click, so the room opens on the values it set.
        if (prepare != null)
            prepare(world);
        world.Do("click UI Root/Play_Button", "wait 2", "click UI Root/RateBackGround_Sprite/Close_Button", "click UI Root/Equip_Parent/Equipment_Button", "wait 1");
        return world;
    }

    private static object PlayerInfo(World world, string field)
    {
        // Singleton<PlayerInfo> is built from types found by name in the world. If the field name
        // does not match, GetField returns null and the read throws instead of failing the assert.
        Type singleton = world.Type("Singleton`1").MakeGenericType(world.Type("PlayerInfo"));
        object info = singleton.GetProperty("Instance").GetValue(null);
        return info.GetType().GetField(field).GetValue(info);
    }

    [Fact]
    public void TheRoomShowsBuysUpgradesShowsSkillsAndLeaves()
    {
        // Suit 1 is set to level 5 before entering, so its star row has a known split.
        using (World world = Enter(w => w.Static("PlayerPrefsManager", "SetSuitLevel", 1, 5)))
        {
            // The equipped suit, its level and stars; the sale pop counts its show.
            string shown = world.Do("show UI Root");
            Assert.StartsWith("scene: EquipmentScene", shown);
            Assert.Contains(Board + "/UpperParent/SuitName_Label label=\"Club Whites\"\n", shown);
            // At level 5, the fifth star takes star_1 and the sixth star_2, so the sprite switches
            // right after the suit's level.
            Assert.Contains(Board + "/UpperParent/StarLevel_Parent/Star_5 sprite=star_1\n", shown);
            Assert.Contains(Board + "/UpperParent/StarLevel_Parent/Star_6 sprite=star_2\n", shown);
            Assert.Contains(Board + "/Equip_Button/Sprite sprite=button_Equiped2\n", shown);
            Assert.Contains("Player/1\n", world.Do("show Player"));
            Assert.Contains("UI Root/Sale_Panel/Sale_Popup\n", shown);
            // Entering the room once counts one show of the sale pop in the saved values.
            Assert.Equal(1, world.Static("PlayerPrefsManager", "SalePopTimesInEquipmentScene"));
            world.Do("click UI Root/Sale_Panel/Sale_Popup/Close_Button");

            // Suit 2 is for sale at its price; bought with gems, it is equipped.
            shown = world.Do("click UI Root/Button_500/Suit_2", "show UI Root");
            Assert.Contains(Board + "/UpperParent/SuitName_Label label=\"Silver Guard\"\n", shown);
            Assert.Contains(Board + "/Buy_Button/Gem_Sprite/Gem_Label label=\"50\"\n", shown);
            Assert.DoesNotContain(Board + "/Equip_Button", shown);
            Assert.Contains("Player/2\n", world.Do("show Player"));
            // 60 gems less the price of 50 leaves the 10 checked below, and the bought suit
            // becomes the equipped one.
            world.Static("PlayerPrefsManager", "set_Diamond", 60);
            world.Do("click " + Board + "/Buy_Button");
            Assert.Equal(true, world.Static("PlayerPrefsManager", "GetHaveSuit", 2));
            Assert.Equal(10, world.Static("PlayerPrefsManager", "Diamond"));
            Assert.Equal(2, world.Static("PlayerPrefsManager", "CurEquipSuit"));

            // Upgrade with the confirm: the price of its level, then one more star and the new speeds.
            world.Static("PlayerPrefsManager", "set_Gold", 150);
            // The confirm popup shows the price before anything is paid: 100 at level 0.
            shown = world.Do("click " + Board + "/Upgrade_Button", "show UI Root/Panel_1");
            Assert.Contains("Upgrade_PopUp/Cost_Sprite/CostCount_Label label=\"100\"\n", shown);
            shown = world.Do("click UI Root/Panel_1/Upgrade_PopUp/Confirm_Button", "wait 3", "show " + Board);
            // 150 gold less 100 leaves 50.
            Assert.Equal(50, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Equal(1, world.Static("PlayerPrefsManager", "GetSuitLevel", 2));
            Assert.Contains("/StarLevel_Parent/Star_1 sprite=star_1\n", shown);
            // The label shows the speed times 100: playerAttackSpeed 0.12 reads "12".
            Assert.Contains("/AttackSpeed_Sprite/Value_Label label=\"12\"\n", shown);
            Assert.Equal(0.12f, PlayerInfo(world, "playerAttackSpeed"));

            // Back on suit 1 (level 5), equip it, pick its second skills and watch them.
            world.Do("click UI Root/Button_500/Suit_1", "click " + Board + "/Equip_Button", "click " + Board + "/SkillBackGround_Panel/Skill_1");
            Assert.Equal("AttackTwice_Slow", world.Static("PlayerPrefsManager", "Skill_2_Name"));
            // Play puts a SkillShowModel holding weapon 1 on screen. Seven more seconds later it
            // is gone again.
            shown = world.Do("click " + Board + "/SkillBackGround_Panel/Skill_1/Play", "wait 1.5", "show");
            Assert.Contains("SkillShowModel/weaponParent/1\n", shown);
            Assert.Contains("UI Root/PlayerControll/Skill_Button/Sprite sprite=AttackTwice_Slow\n", shown);
            Assert.DoesNotContain("SkillShowModel", world.Do("wait 7", "show"));

            // Back goes to the level map.
            Assert.StartsWith("scene: GameMenuScene", world.Do("click UI Root/UpUI_Parent/Back_Button", "wait 1", "show"));
            // No error may be logged by the host during the whole walk through the room.
            Assert.Empty((System.Collections.IList)world.Static("UnityEngine.Host", "Errors"));
        }
    }

    [Fact]
    public void TooLittleGemsOpenTheSkipPanelAndBuyNothing()
    {
        // 49 gems is one short of suit 2's price of 50.
        using (World world = Enter(w => w.Static("PlayerPrefsManager", "set_Diamond", 49)))
        {
            // The skip panel is instanced as a clone under UI Root, so its path ends in (Clone).
            string shown = world.Do("click UI Root/Button_500/Suit_2", "click " + Board + "/Buy_Button", "show UI Root/Shop_Parent(Clone)");
            Assert.Contains("Skip_Sprite/Description_Label label=\"You need more gems,do you want to go to the shop?\"\n", shown);
            Assert.Equal(false, world.Static("PlayerPrefsManager", "GetHaveSuit", 2));
            Assert.Equal(49, world.Static("PlayerPrefsManager", "Diamond"));
            // A failed buy leaves the gems, the ownership and the equipped suit as they were.
            Assert.Equal(1, world.Static("PlayerPrefsManager", "CurEquipSuit"));
        }
    }

    [Fact]
    public void TheLastUpgradeGivesTheNextSuitAndThenNoMore()
    {
        // Level 7 with 1000 gold: the upgrade to 8 costs 225, leaving 775.
        using (World world = Enter(w => { w.Static("PlayerPrefsManager", "SetSuitLevel", 1, 7); w.Static("PlayerPrefsManager", "set_Gold", 1000); }))
        {
            world.Do("click " + Board + "/Upgrade_Button", "click UI Root/Panel_1/Upgrade_PopUp/Confirm_Button");
            Assert.Equal(8, world.Static("PlayerPrefsManager", "GetSuitLevel", 1));
            Assert.Equal(775, world.Static("PlayerPrefsManager", "Gold"));
            // Reaching level 8 on suit 1 unlocks suit 2 without paying gems.
            Assert.Equal(true, world.Static("PlayerPrefsManager", "GetHaveSuit", 2));

            // At level 8 the button does nothing, and once the star has shone it is gone.
            Assert.DoesNotContain("Upgrade_PopUp", world.Do("click " + Board + "/Upgrade_Button", "show UI Root/Panel_1"));
            // Three seconds after the last upgrade the button is inactive, so the click only
            // reports that no object is there.
            Assert.Equal("no active object: " + Board + "/Upgrade_Button\n", world.Do("wait 3", "click " + Board + "/Upgrade_Button"));
            Assert.Equal(8, world.Static("PlayerPrefsManager", "GetSuitLevel", 1));
            Assert.Equal(775, world.Static("PlayerPrefsManager", "Gold"));
        }
    }

    [Fact]
    public void AnEquippedSuitSetsTheNextFightsSpeeds()
    {
        // Suit 3 is owned but not equipped, so the first show has button_Equip and the next one,
        // after equipping, button_Equiped2.
        using (World world = Enter(w => w.Static("PlayerPrefsManager", "SetHaveSuit", 3, true)))
        {
            Assert.Contains(Board + "/Equip_Button/Sprite sprite=button_Equip\n", world.Do("click UI Root/Button_500/Suit_3", "show " + Board));
            Assert.Contains(Board + "/Equip_Button/Sprite sprite=button_Equiped2\n", world.Do("click " + Board + "/Equip_Button", "show " + Board));
            Assert.Equal(3, world.Static("PlayerPrefsManager", "CurEquipSuit"));
            // Equipping suit 3 sets its skill and copies its speeds into PlayerInfo.
            Assert.Equal("AttackTwice", world.Static("PlayerPrefsManager", "Skill_2_Name"));
            Assert.Equal(0.2f, PlayerInfo(world, "playerAttackSpeed"));
            Assert.Equal(0.19f, PlayerInfo(world, "playerMoveSpeed"));

            // The fight's player attacks at 1 + the suit's attack speed.
            world.Do("click UI Root/UpUI_Parent/Back_Button", "wait 1", "click UI Root/CityChangeMenu/LevelButton_Parent/Level_1");
            // Twelve seconds cover the scene load and the fight's opening.
            Assert.StartsWith("scene: FightingScene", world.Do("click UI Root/Information_Sprite/Start_Button", "wait 12", "show Main Camera"));
            // Takes the first PlayerController found, then its Animation's "AttackSmall" state
            // through the indexer, which reflection names Item.
            object player = ((Array)world.Static("UnityEngine.Object", "FindObjectsOfType", world.Type("PlayerController"))).GetValue(0);
            object animation = player.GetType().GetProperty("animation").GetValue(player);
            object state = animation.GetType().GetProperty("Item").GetValue(animation, new object[] { "AttackSmall" });
            // The suit's attack speed of 0.2 added to 1 gives the state's speed of 1.2.
            Assert.Equal(1.2f, state.GetType().GetProperty("speed").GetValue(state));
        }
    }
}
