using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The shop, the sale, the store's answers and the rewarded videos. Billing answers unpaid and no ad is ready: only the
// test's own calls deliver a purchase (the store's callback to Platform) or make an ad ready and report it watched.
public class ShopTests
{
    private const string Shop = "UI Root/Shop_Parent(Clone)";
    private const string Packs = Shop + "/Shop_Panel/BackGround_Parent/";
    private const string Sale = "UI Root/Sale_Panel/Sale_Popup/";

    // Boots a save past the newbie guide, lets the test prepare it, then goes from the main menu to the map.
    private static World Map(Action<World> prepare = null)
    {
        World world = World.PastTheGuide();
        if (prepare != null)
            prepare(world);
        world.Do("click UI Root/Play_Button", "wait 2", "click UI Root/RateBackGround_Sprite/Close_Button");
        return world;
    }

    // The store's callback: the purchase of the sku is paid, and Platform hears of it.
    private static void Paid(World world, string sku)
    {
        // The store's callback is sent by name to the Platform's game object, as the store itself
        // would send it.
        dynamic platform = world.Static("Platform", "Instance");
        platform.gameObject.SendMessage("OnPurchaseSuccess", sku);
    }

    private static void AdReady(World world)
    {
        // The property's setter, called as a static method.
        world.Static("UnityEngine.AndroidActivity", "set_AdReady", true);
    }

    private static void VideoWatched(World world)
    {
        world.Static("UnityEngine.AndroidActivity", "FinishVideo");
    }

    // What the commands log (the billing stand-in logs each purchase it is asked for).
    private static string Logged(World world, params string[] commands)
    {
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        world.Do(commands);
        Console.SetError(error);
        return log.ToString();
    }

    private static void NoErrors(World world)
    {
        Assert.Empty((System.Collections.IList)world.Static("UnityEngine.Host", "Errors"));
    }

    [Fact]
    public void TheShopSwitchesPagesAsksTheStoreAndClosesWithTheLabelsUpdated()
    {
        // The money is set before leaving the menu, so the map and the shop read 70 and 5 on
        // opening.
        using (World world = Map(w => { w.Static("PlayerPrefsManager", "set_Gold", 70); w.Static("PlayerPrefsManager", "set_Diamond", 5); }))
        {
            // The map's cash button opens the cash packs, with the player's money.
            string shown = world.Do("click UI Root/UpperUI/DataShow/CashToShop_Button", "show " + Shop);
            Assert.Contains(Packs + "Gold_Parent/Gold_6_Button\n", shown);
            Assert.DoesNotContain("Diamond_Parent", shown);
            Assert.Contains(Packs + "Gold_Button sprite=cash_7\n", shown);
            Assert.Contains("Cash_Sprite/Value_Label label=\"70\"\n", shown);
            Assert.Contains("Gems_Sprite/Value_Label label=\"5\"\n", shown);

            // The gem tab shows the gem packs; a pack asks the store, which answers unpaid: nothing is credited.
            shown = world.Do("click " + Packs + "Diamond_Button", "show " + Shop);
            Assert.Contains(Packs + "Diamond_Parent/Diamond_6_Button\n", shown);
            Assert.DoesNotContain("Gold_Parent", shown);
            Assert.Contains(Packs + "Diamond_Button sprite=gems_7\n", shown);
            // The third gem pack asks for coin_999, and the sixth cash pack for gold_9999; the
            // cash button on the data strip switches back to the cash tab.
            Assert.Contains("Android: purchase of coin_999 not paid", Logged(world, "click " + Packs + "Diamond_Parent/Diamond_3_Button"));
            Assert.Contains("Android: purchase of gold_9999 not paid", Logged(world, "click " + Packs + "DataBackGround_Sprite/CashToShop_Button", "click " + Packs + "Gold_Parent/Gold_6_Button"));
            Assert.Equal(70, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Equal(5, world.Static("PlayerPrefsManager", "Diamond"));

            // Close goes back to the map, whose labels show the money as it is now.
            world.Static("PlayerPrefsManager", "set_Gold", 90);
            shown = world.Do("click " + Packs + "Close_Button", "wait 1", "show UI Root");
            Assert.DoesNotContain("Shop_Panel", shown);
            Assert.Contains("UI Root/UpperUI/DataShow/Gold/Gold_Label label=\"90\"\n", shown);
            Assert.Contains("UI Root/UpperUI/Back_Button\n", shown);

            // However often the pages were switched, the back key then leaves the map.
            Assert.StartsWith("scene: MainMenuScene", world.Do("key escape", "wait 3", "show UI Root/Play_Button"));
            NoErrors(world);
        }
    }

    [Fact]
    public void TheSkipPanelLeadsToTheShopOrBack()
    {
        using (World world = Map(w => w.Static("PlayerPrefsManager", "set_Diamond", 10)))
        {
            // In the equipment room a suit dearer than the gems asks whether to go to the shop.
            const string board = "UI Root/EquipmentBackBord_Sprite/";
            const string skip = Shop + "/Shop_Panel/Skip_Sprite/";
            // Entering the equipment room pops the sale, which must be closed before the room's
            // buttons work.
            world.Do("click UI Root/Equip_Parent/Equipment_Button", "wait 1", "click " + Sale + "Close_Button");
            string shown = world.Do("click UI Root/Button_500/Suit_2", "click " + board + "Buy_Button", "show " + Shop);
            Assert.Contains(skip + "Description_Label label=\"You need more gems,do you want to go to the shop?\"\n", shown);
            Assert.DoesNotContain("BackGround_Parent", shown);

            // No closes it: the room again.
            shown = world.Do("click " + skip + "No_Button", "show UI Root");
            Assert.DoesNotContain("Shop_Panel", shown);
            Assert.Contains(board + "Buy_Button\n", shown);

            // Yes goes to the gem packs.
            shown = world.Do("click " + board + "Buy_Button", "click " + skip + "Yes_Button", "show " + Shop);
            Assert.DoesNotContain("Skip_Sprite", shown);
            Assert.Contains(Packs + "Diamond_Parent/Diamond_1_Button\n", shown);
            Assert.Contains("Gems_Sprite/Value_Label label=\"10\"\n", shown);
            // The suit is still not owned: the skip panel buys nothing.
            Assert.Equal(false, world.Static("PlayerPrefsManager", "GetHaveSuit", 2));
            NoErrors(world);
        }
    }

    [Fact]
    public void TheSaleOpensFromTheMenuAsksTheStoreAndCloses()
    {
        using (World world = new World())
        {
            // The menu's sale button shows today's offer, the black suit, with the time left.
            world.Do("wait 8");
            string shown = world.Do("click UI Root/Sale_Button", "wait 1", "show UI Root/Sale_Panel");
            Assert.Contains(Sale + "Sale_1\n", shown);
            Assert.DoesNotContain("Sale_2", shown);
            // Hours of two digits, 10 to 49, then minutes and seconds.
            Assert.Matches("Clock/Label label=\"[1-4][0-9]:[0-5][0-9]:[0-5][0-9]\"", shown);

            // Buy asks the store for it, unpaid; close goes back to the menu, whose buttons work again.
            Assert.Contains("Android: purchase of sale_499 not paid", Logged(world, "click " + Sale + "Buy_Button"));
            Assert.Equal(false, world.Static("PlayerPrefsManager", "GetHaveSuit", 2));
            Assert.Equal(0, world.Static("PlayerPrefsManager", "Gold"));
            Assert.DoesNotContain("Sale_Panel", world.Do("click " + Sale + "Close_Button", "show UI Root"));
            Assert.Contains("SettingBackGround_Sprite", world.Do("click UI Root/Setting_Button", "show UI Root/SettingParent"));
            NoErrors(world);
        }
    }

    // The store's answers, each credited once as its sku says; an unknown sku gives nothing.
    [Fact]
    public void EachKindOfPurchaseIsCreditedAndAnUnknownOneIsNot()
    {
        using (World world = Map(w => { w.Static("PlayerPrefsManager", "set_Gold", 70); w.Static("PlayerPrefsManager", "set_Diamond", 5); }))
        {
            // In the map's shop, an unknown sku credits nothing.
            world.Do("click UI Root/UpperUI/DataShow/CashToShop_Button");
            // An unknown sku: no money, and no pop-up.
            Paid(world, "coin_123");
            Assert.Equal(70, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Equal(5, world.Static("PlayerPrefsManager", "Diamond"));
            Assert.DoesNotContain("RewardPopUp", world.Do("show " + Shop));

            // Cash (the first cash pack, not ads-free): the pop-up, and the shop's cash counting up.
            Paid(world, "gold_199");
            Assert.Equal(5070, world.Static("PlayerPrefsManager", "Gold"));
            string shown = world.Do("wait 0.5", "show " + Shop);
            Assert.Contains(Shop + "/RewardPopUp/Currency_Sprite sprite=cashBig\n", shown);
            Assert.Contains(Shop + "/RewardPopUp/Value label=\"5000\"\n", shown);
            // After 0.5 s the label is still counting: above the old 70 and below the new 5070.
            int counting = int.Parse(Regex.Match(shown, "Cash_Sprite/Value_Label label=\"(\\d+)\"").Groups[1].Value);
            Assert.InRange(counting, 71, 5069);
            Assert.Contains("Cash_Sprite/Value_Label label=\"5070\"\n", world.Do("wait 3", "show " + Shop));
            Assert.Equal(false, world.Static("Platform", "IsAdsFree"));
            world.Do("click " + Shop + "/RewardPopUp/Continue_Button");

            // Gems (the third gem pack, ads-free): the ads are bought off.
            Paid(world, "coin_999");
            Assert.Equal(305, world.Static("PlayerPrefsManager", "Diamond"));
            shown = world.Do("wait 2", "show " + Shop);
            Assert.Contains(Shop + "/RewardPopUp/Currency_Sprite sprite=Gem_Big\n", shown);
            Assert.Contains(Shop + "/RewardPopUp/Value label=\"300\"\n", shown);
            Assert.Contains("Gems_Sprite/Value_Label label=\"305\"\n", shown);
            Assert.Equal(true, world.Static("Platform", "IsAdsFree"));
            Assert.Equal(5070, world.Static("PlayerPrefsManager", "Gold"));

            // Closed, the map shows the money bought.
            shown = world.Do("click " + Shop + "/RewardPopUp/Continue_Button", "click " + Packs + "Close_Button", "wait 1", "show UI Root/UpperUI");
            Assert.Contains("Gold/Gold_Label label=\"5070\"\n", shown);
            Assert.Contains("Diamond/Diamond_Label label=\"305\"\n", shown);

            // Back in the menu, the sale pops by itself with the black suit. Bought, it closes the sale; the silver one, the
            // last, takes the sale button away.
            shown = world.Do("click UI Root/UpperUI/Back_Button", "wait 2", "show UI Root/Sale_Panel");
            Assert.Contains(Sale + "Sale_1\n", shown);
            Assert.DoesNotContain("Sale_2", shown);
            // Popped by itself, the sale shows no clock, unlike the one opened from the button.
            Assert.DoesNotContain("Clock", shown);
            // The black suit is suit 2 and brings 15000 gold: 5070 + 15000 = 20070.
            Paid(world, "sale_499");
            Assert.Equal(true, world.Static("PlayerPrefsManager", "GetHaveSuit", 2));
            Assert.Equal(20070, world.Static("PlayerPrefsManager", "Gold"));
            shown = world.Do("show UI Root");
            Assert.DoesNotContain("Sale_Panel", shown);
            Assert.Contains(Sale + "Sale_2\n", world.Do("click UI Root/Sale_Button", "show UI Root/Sale_Panel"));
            // The silver suit is suit 3 and brings 30000 gold: 20070 + 30000 = 50070.
            Paid(world, "sale_999");
            Assert.Equal(true, world.Static("PlayerPrefsManager", "GetHaveSuit", 3));
            Assert.Equal(50070, world.Static("PlayerPrefsManager", "Gold"));
            shown = world.Do("show UI Root");
            Assert.DoesNotContain("Sale_Panel", shown);
            Assert.DoesNotContain("Sale_Button", shown);
            NoErrors(world);
        }
    }

    [Fact]
    public void TheVideoButtonGivesAHundredGoldForEachVideoWatched()
    {
        // With no ad the map has no video button.
        using (World world = Map())
            Assert.DoesNotContain("Video_Button", world.Do("wait 1", "show UI Root/UpperUI"));

        using (World world = Map(w => { AdReady(w); w.Static("PlayerPrefsManager", "set_Gold", 30); }))
        {
            // The ad is ready: the button plays it; once watched, the gold counts up by 100.
            const string button = "UI Root/UpperUI/DataShow/Video_Button";
            Assert.Contains(button + " sprite=video_button\n", world.Do("show " + button));
            world.Do("click " + button);
            // The gold is only credited once the video is reported watched: 30 + 100 = 130.
            VideoWatched(world);
            Assert.Equal(130, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Contains("Gold_Label label=\"130\"\n", world.Do("wait 1", "show UI Root/UpperUI/DataShow/Gold"));

            // In the equipment room, the same, with the shop open: its cash counts up too.
            world.Do("click UI Root/Equip_Parent/Equipment_Button", "wait 1", "click " + Sale + "Close_Button");
            // The shop is opened first, so the second video must also update its cash label.
            world.Do("click UI Root/UpUI_Parent/Data_Sprite/CashToShop_Button", "click UI Root/UpUI_Parent/Data_Sprite/Video_Button");
            VideoWatched(world);
            // A second 100: 130 + 100 = 230.
            Assert.Equal(230, world.Static("PlayerPrefsManager", "Gold"));
            Assert.Contains("Cash_Sprite/Value_Label label=\"230\"\n", world.Do("wait 1", "show " + Shop));
            Assert.Contains("Gold_Label label=\"230\"\n", world.Do("show UI Root/UpUI_Parent/Data_Sprite/Gold_Sprite"));
            NoErrors(world);
        }
    }

    [Fact]
    public void TheDoubleVideoDoublesAWonFightsCashOnce()
    {
        using (World world = new World())
        {
            // A ready ad, and a Regular fight of the first level won as tests/FightTests.cs wins it.
            const string finish = "UI Root/GameFinish_Panel(Clone)/NormalGameFinish_Sprite/";
            const string controls = "UI Root/Player_Control_Panel/";
            world.Do("wait 8");
            // Both guides off, so the fight runs without them.
            world.Static("PlayerPrefsManager", "set_NewbieGuide_1", false);
            world.Static("PlayerPrefsManager", "set_NewbieGuide_2", false);
            AdReady(world);
            world.Static("UnityEngine.Application", "LoadLevel", "FightingScene");
            world.Do("wait 5");
            // Up to 15 attacks, each landing on the enemy's body, until the result sprite is set;
            // the 7 s wait lets each exchange settle.
            for (int i = 0; i < 15 && !world.Do("show " + finish + "Result_Sprite").Contains("sprite="); i++)
                world.Do("press " + controls + "Attack_Button", "wait 0.4", "trigger Player/Weapon Enemy/Body", "release " + controls + "Attack_Button", "wait 7");
            // The won fight's cash is 20, doubled below to 40.
            Assert.Equal(20, world.Static("PlayerPrefsManager", "Gold"));

            // The button beside the won cash plays the ad; watched, the cash doubles, and the button goes.
            string shown = world.Do("show " + finish + "Cash_Parent");
            Assert.Contains("Cash_Parent/Value_Label label=\"20\"\n", shown);
            Assert.Contains("Cash_Parent/VideoDouble_Button sprite=\n", shown);
            world.Do("click " + finish + "Cash_Parent/VideoDouble_Button");
            VideoWatched(world);
            Assert.Equal(40, world.Static("PlayerPrefsManager", "Gold"));
            // Each doubling counts one of the day's six.
            Assert.Equal(1, world.Static("PlayerPrefsManager", "DoubleBonusCount"));
            shown = world.Do("wait 2", "show " + finish + "Cash_Parent");
            Assert.Contains("Cash_Parent/Value_Label label=\"40\"\n", shown);
            Assert.DoesNotContain("VideoDouble_Button", shown);
            NoErrors(world);
        }
    }

    // The double button shows with an ad ready, six times a day.
    [Fact]
    public void TheDoubleVideoNeedsAReadyAdAndAllowsSixADay()
    {
        using (World world = new World())
        {
            // No ad ready: no button, even with none of the day's doubles used.
            Assert.Equal(false, world.Static("VideoDouble_Button", "CanShowDoubleBtn"));
            AdReady(world);
            // 5 used still shows the button, 6 does not: six a day.
            world.Static("PlayerPrefsManager", "set_DoubleBonusCount", 5);
            Assert.Equal(true, world.Static("VideoDouble_Button", "CanShowDoubleBtn"));
            world.Static("PlayerPrefsManager", "set_DoubleBonusCount", 6);
            Assert.Equal(false, world.Static("VideoDouble_Button", "CanShowDoubleBtn"));
        }
    }

    [Fact]
    public void TheReviveVideoRevivesTheLostChampionshipMatch()
    {
        using (World world = new World())
        {
            // A ready ad, and the championship's first match lost: the player never scores, and the clock runs out.
            const string revive = "UI Root/GameFinish_Panel(Clone)/Revive";
            world.Do("wait 8");
            world.Static("PlayerPrefsManager", "set_NewbieGuide_1", false);
            world.Static("PlayerPrefsManager", "set_NewbieGuide_2", false);
            world.Static("PlayerPrefsManager", "set_hasRate", true);
            // GameMode is the game's type, so the value is parsed by name against it.
            world.Static("GameData", "gameMode", Enum.Parse(world.Type("GameMode"), "ChampionShip"));
            AdReady(world);
            world.Static("UnityEngine.Application", "LoadLevel", "FightingScene");
            world.Do("wait 4", "click UI Root/Championship_Panel/Background", "wait 190");

            // The revive offer has the video button on; watched, the match starts again from its bracket, at 0 : 0.
            string shown = world.Do("show " + revive);
            Assert.Contains(revive + "/ReviveVideo_Button sprite=Down_button1\n", shown);
            Assert.Contains(revive + "/ReviveVideo_Button/Revive_Sprite sprite=revive_1\n", shown);
            world.Do("click " + revive + "/ReviveVideo_Button");
            VideoWatched(world);
            shown = world.Do("wait 4", "show UI Root");
            Assert.DoesNotContain("GameFinish_Panel(Clone)/", shown);
            Assert.Contains("UI Root/Championship_Panel/Background\n", shown);
            Assert.Contains("PlayerInfo_Sprite/Score_Label label=\"0\"\n", shown);
            Assert.Contains("EnemyInfo_Sprite/Score_Label label=\"0\"\n", shown);
            // The first FightView found; its revive count is 1 after one video.
            dynamic view = ((Array)world.Static("UnityEngine.Object", "FindObjectsOfType", world.Type("FightView"))).GetValue(0);
            Assert.Equal(1, view.RevieTimes);
            // The revive by video costs no gems.
            Assert.Equal(0, world.Static("PlayerPrefsManager", "Diamond"));
            NoErrors(world);
        }
    }
}
