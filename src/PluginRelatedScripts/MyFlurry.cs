/// <summary>
/// Flurry统计的事件，通过Platform发给安卓端
/// 带参数的事件用FlurryLogEventMap(事件名, 参数名, 参数值)
/// </summary>
public static class MyFlurry
{
    #region 广告
    //全屏广告
    public static void BigAds()
    {
        // Each event method forwards one fixed name to Platform.FlurryLogEvent. That string is the
        // event the analytics side receives, so changing it logs a different event.
        Platform.FlurryLogEvent("BigAds");
    }

    //退出时的小广告
    public static void MiniAds()
    {
        Platform.FlurryLogEvent("MiniAds");
    }
    #endregion

    #region 支付
    /// <summary>
    /// 购买金币
    /// </summary>
    /// <param name="index">第几档商品(1~6)</param>
    public static void CashPay(int index)
    {
        // The tier number is sent as text under the Package parameter; for example, tier 3 is sent
        // as "3".
        Platform.FlurryLogEventMap("CashPay", "Package", index.ToString());
    }

    /// <summary>
    /// 购买钻石
    /// </summary>
    /// <param name="index">第几档商品(1~6)</param>
    public static void DiamondPay(int index)
    {
        Platform.FlurryLogEventMap("DiamondPay", "Package", index.ToString());
    }
    #endregion

    #region 主界面
    //第一次点开始游戏
    public static void GameStart()
    {
        // Nothing here checks whether this is the first time. Every call logs the event, so
        // callers decide when to call it.
        Platform.FlurryLogEvent("GameStart");
    }

    //评分
    public static void Rate()
    {
        Platform.FlurryLogEvent("Rate");
    }

    //进入反应小游戏
    public static void MiniGameReaction()
    {
        Platform.FlurryLogEvent("MiniGameReaction");
    }

    //进入打泡泡小游戏
    public static void MiniGameBubble()
    {
        Platform.FlurryLogEvent("MiniGameBubble");
    }
    #endregion

    #region 关卡
    //第一次领取宝箱
    public static void ChestReward()
    {
        Platform.FlurryLogEvent("ChestReward");
    }

    //第一次点关卡
    public static void LevelClick()
    {
        Platform.FlurryLogEvent("LevelClick");
    }

    //第一次点开战(En Garde)
    public static void LevelEnGarde()
    {
        Platform.FlurryLogEvent("LevelEnGarde");
    }

    /// <summary>
    /// 第一次进入某关卡
    /// </summary>
    /// <param name="city">城市</param>
    /// <param name="level">关卡</param>
    public static void FirstEnter(int city, int level)
    {
        // City and level are joined with an underscore into one parameter value; for example, city
        // 2, level 5 gives "2_5".
        Platform.FlurryLogEventMap("FirstEnter", "Level", city + "_" + level);
    }
    #endregion

    #region 装备
    //第一次进入装备室
    public static void Equipment()
    {
        Platform.FlurryLogEvent("Equipment");
    }

    //强制教学进入装备室
    public static void UpgradeGuideEnter()
    {
        Platform.FlurryLogEvent("UpgradeGuideEnter");
    }

    //强制教学完成升级
    public static void UpgradeGuideDone()
    {
        Platform.FlurryLogEvent("UpgradeGuideDone");
    }

    //第一次主动升级
    public static void Initiative_upgrade()
    {
        // Like the other first-time events, this is limited to one call only by its caller.
        Platform.FlurryLogEvent("Initiative_upgrade");
    }
    #endregion
}
