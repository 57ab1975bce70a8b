/*
 * Keeps the player's coin total, the limited-sale deadline and the sale purchase count in static
 * fields backed by Unity PlayerPrefs. init loads them once. Every accessor except
 * GetTimeOnSaleLeft calls init first if it has not run yet. SetOnSaleBuyCount and AddCoins write
 * the new value to PlayerPrefs straight away.
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家存储信息
/// </summary>
public class DoodlePreferences
{
    /// <summary>
    /// 24 h × 3600 s × 10,000,000 ticks per second = 864,000,000,000.
    /// </summary>
    public const long DAY = 864000000000; //一天所占的时间Tick

    private static bool initiliazed = false; //确保init函数只被执行一次的bool值
    public static bool isFirstOpen = false; //判断是否为首次启动游戏
    private static long timeOnSale; //限时商店的截止时间Tick
    private static int OnSaleBuyCount;
    /// <summary>
    /// 获取限时商店的剩余时间
    /// </summary>
    public static long GetTimeOnSaleLeft()
    {
        // Dividing ticks by 10,000,000 gives whole seconds, truncated; the result turns negative
        // once the deadline has passed.
        return (timeOnSale - DateTime.Now.Ticks)/10000000;
    }

    /// <summary>
    /// 必须在应用程序启动以后第一时间调用
    /// </summary>
    public static void init()
    {
        if (initiliazed)
            return;
        initiliazed = true;
        // A missing key returns the default 1, so a fresh install counts as a first open.
        isFirstOpen = PlayerPrefs.GetInt("firstOpen", 1) == 1;
        if (isFirstOpen)
        {
            // The deadline is two days from now; it is stored as a string because PlayerPrefs has
            // no long type.
            timeOnSale = DateTime.Now.Ticks + (2 * DAY);
            PlayerPrefs.SetString("timeOnSale", timeOnSale.ToString());
            PlayerPrefs.SetInt("firstOpen", 0);
        }
        else
        {
            try
            {
                timeOnSale = Int64.Parse(PlayerPrefs.GetString("timeOnSale"));
            }
            catch (Exception e)
            {
                Debug.Log(e.StackTrace);
                // If the saved string cannot be parsed, a new two-day window is started and saved
                // in its place.
                timeOnSale = DateTime.Now.Ticks + (2 * DAY);
                PlayerPrefs.SetString("timeOnSale", timeOnSale.ToString());
            }
        }
        OnSaleBuyCount = PlayerPrefs.GetInt("OnSaleBuyCount",0);
        userCoins = PlayerPrefs.GetInt("UserCoins", 0);
    }

    public static int GetOnSaleBuyCount()
    {
        if (!initiliazed)
            init();
        return OnSaleBuyCount;
    }

    public static void SetOnSaleBuyCount(int count)
    {
        if (!initiliazed)
            init();
        OnSaleBuyCount = count;
        PlayerPrefs.SetInt("OnSaleBuyCount",OnSaleBuyCount);
    }

    private static int userCoins = 0;

    public static void AddCoins(int coins)
    {
        if (!initiliazed)
            init();
        // There is no clamping: a negative amount subtracts coins, and the total can go below
        // zero.
        userCoins += coins;
        PlayerPrefs.SetInt("UserCoins",userCoins);
    }
    public static int GetUserCoins()
    {
        if (!initiliazed)
            init();
        return userCoins;
    }
    static public void SaveCoins()
    {
        if (!initiliazed)
            init();
        PlayerPrefs.SetInt("UserCoins",userCoins);
    }
}
