/*
 * Wraps Unity PlayerPrefs as the game's one store for lasting player state: settings, currency,
 * equipment, level progress, ranking, guide stages, sale flags and analytics flags. Booleans pass
 * through GetBool/SetBool as the integers 1 or 0, and dates are split into separate year, month
 * and day keys. As a result, any value reads as 0, false or an empty string until it is first
 * written. InitiatePlayerPrefsData writes the defaults once and needs the CSVManager tables loaded
 * first, because the equipment, news and ranking setup read them. SceneManager.LoadScene compares
 * DaysSpend with HowManyDaysSpend on each scene change and calls UpdateNextDayTask once a new day
 * has begun.
 */
using UnityEngine;

#region AboutSetting

/// <summary>
/// Playerprefs的封装
/// </summary>
public static class PlayerPrefsManager
{
    public static bool IsNewUser
    {
        get { return GetBool("IsNewUser"); }
        set { SetBool("IsNewUser", value); }
    }

    public static bool hasReminderShowed
    {
        get { return GetBool("hasReminderShowed"); }
        set { SetBool("hasReminderShowed", value); }
    }

    /// <summary>
    /// 背景音乐开关
    /// </summary>
    public static bool openBgm
    {
        get
        {
            return GetBool("SoundManager_openBgm");

        }
        // The setter mutes or unmutes the live AudioManager before saving, so a toggle takes
        // effect at once; when no AudioManager exists yet, only the stored flag changes.
        set
        {
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.Mute = !value;  
            }
            SetBool("SoundManager_openBgm", value);
        }
    }

    /// <summary>
    /// 推送开关
    /// </summary>
    public static bool openPush
    {
        get { return GetBool("openPush"); }
        set { SetBool("openPush", value); }
    }

    /// <summary>
    /// The index picks one part of the last challenge time: 0 year, 1 day of year, 2 hour, 3
    /// minutes, 4 seconds. Any other index returns -1, and a valid index whose key was never
    /// written returns 0.
    /// </summary>
    public static int GetLastChanllengeTime(int index)
    {
        switch (index)
        {
            case 0:
                return PlayerPrefs.GetInt("LastChanllengeTime_Year");
            case 1:
                return PlayerPrefs.GetInt("LastChanllengeTime_DayOfYear");
            case 2:
                return PlayerPrefs.GetInt("LastChanllengeTime_Hour");
            case 3:
                return PlayerPrefs.GetInt("LastChanllengeTime_Minutes");
            case 4:
                return PlayerPrefs.GetInt("LastChanllengeTime_Seconds");
            default:
                return -1;
        }
    }

    /// <summary>
    /// Uses the same index mapping as GetLastChanllengeTime; an index outside 0 to 4 writes
    /// nothing.
    /// </summary>
    public static void SetLastChanllengeTime(int index, int value)
    {
        switch (index)
        {
            case 0:
                PlayerPrefs.SetInt("LastChanllengeTime_Year", value);
                break;
            case 1:
                PlayerPrefs.SetInt("LastChanllengeTime_DayOfYear", value);
                break;
            case 2:
                PlayerPrefs.SetInt("LastChanllengeTime_Hour", value);
                break;
            case 3:
                PlayerPrefs.SetInt("LastChanllengeTime_Minutes", value);
                break;
            case 4:
                PlayerPrefs.SetInt("LastChanllengeTime_Seconds", value);
                break;
            default:
                break;

        }
    }
    #endregion

    #region AboutChallenge
    /// <summary>
    /// InitiateRankingInfo sets this to 100, the last of the 100 seeded ranking positions.
    /// </summary>
    public static int playerRanking
    {
        get { return PlayerPrefs.GetInt("playerRanking"); }
        set { PlayerPrefs.SetInt("playerRanking", value); }
    }

    public static bool canChallengeRanking
    {
        get { return GetBool("canChallengeRanking"); }
        set { SetBool("canChallengeRanking", value); }
    }

    /// <summary>
    /// Ranking entries are keyed by position, and InitiateRankingInfo seeds positions 1 to 100; any
    /// position that was never written returns an empty string.
    /// </summary>
    public static string GetRankingName(int ranking)
    {
        return PlayerPrefs.GetString("RankingName_" + ranking);
    }

    public static void SetRankingName(int ranking, string name)
    {
        PlayerPrefs.SetString("RankingName_" + ranking, name);
    }

    public static string GetRankingHeadIcon(int ranking)
    {
        return PlayerPrefs.GetString("RankingHeadIcon_" + ranking);
    }

    public static void SetRankingHeadIcon(int ranking, string name)
    {
        PlayerPrefs.SetString("RankingHeadIcon_" + ranking, name);
    }

    /// <summary>
    /// 初始化排行榜信息
    /// </summary>
    private static void InitiateRankingInfo()
    {
        // Places the player at rank 100, then gives each of the ranks 1 to 100 a random name and
        // head icon.
        playerRanking = 100;
        canChallengeRanking = true;
        // CSV_NameDic keys must run from 1 to Count, because a random key in that range is looked
        // up directly and a gap would throw KeyNotFoundException.
        System.Collections.Generic.Dictionary<int, CSV_Name> nameDic = CSVManager.Instance.CSV_NameDic;
        // Random.Range with int arguments excludes its upper bound, so the +1 makes Count itself
        // reachable; with 50 names, the key is drawn from 1 to 50.
        int nameCount = nameDic.Count + 1;
        for (int i = 1; i < 101; i++)
        {
            SetRankingName(i, nameDic[Random.Range(1, nameCount)].Name);
            // Yields touxiang_2 to touxiang_8, so touxiang_1, which InitiatePlayerPrefsData gives
            // the player, never appears among the seeded entries.
            SetRankingHeadIcon(i, "touxiang_" + Random.Range(2, 9));
        }
    }
    #endregion

    #region AboutHeadIcon
    public static string playerHeadIcon
    {
        get { return PlayerPrefs.GetString("playerHeadIcon"); }
        set { PlayerPrefs.SetString("playerHeadIcon", value); }
    }
    #endregion

    #region AboutGrade
    public static bool hasRate
    {
        get { return GetBool("hasRate"); }
        set { SetBool("hasRate", value); }
    }
    #endregion

    /// <summary>
    /// 是否初始化刷新了Prefs
    /// </summary>
    public static bool hasInitiatePlayerPrefs
    {
        // Guard read by InitiatePlayerPrefsData, which sets it only after every default is
        // written.
        get { return GetBool("hasInitiatePlayerPrefs"); }
        set { SetBool("hasInitiatePlayerPrefs", value); }
    }

    #region AboutGold/Diamond
    public static int Gold
    {
        get { return PlayerPrefs.GetInt("Gold"); }
        set { PlayerPrefs.SetInt("Gold", value); }
    }

    public static int Diamond
    {
        get { return PlayerPrefs.GetInt("Diamond"); }
        set { PlayerPrefs.SetInt("Diamond", value); }
    }
    #endregion

    #region AboutPlayerName
    public static string PlayerName
    {
        get { return PlayerPrefs.GetString("PlayerName"); }
        set { PlayerPrefs.SetString("PlayerName", value); }
    }
    #endregion

    #region AboutNewbieGuide
    public static bool NewbieGuide_1
    {
        get { return GetBool("NewbieGuide_1"); }
        set { SetBool("NewbieGuide_1", value); }
    }
    public static bool NewbieGuide_2
    {
        get { return GetBool("NewbieGuide_2"); }
        set { SetBool("NewbieGuide_2", value); }
    }
    #endregion

    #region AboutStarCount
    public static int StarCountValue
    {
        get { return PlayerPrefs.GetInt("StarCountValue"); }
        set { PlayerPrefs.SetInt("StarCountValue", value); }
    }
    #endregion

    #region AboutSale
    public static int SalePopTimesInEquipmentScene
    {
        get { return PlayerPrefs.GetInt("SalePopTimesInEquipmentScene"); }
        set { PlayerPrefs.SetInt("SalePopTimesInEquipmentScene", value); }
    }
    #endregion

    #region AboutSkill
    public static int CurSkillIndex
    {
        get { return PlayerPrefs.GetInt("CurSkillIndex"); }
        set { PlayerPrefs.SetInt("CurSkillIndex", value); }
    }

    public static string Skill_1_Name
    {
        get { return PlayerPrefs.GetString("Skill_1_Name"); }
        set { PlayerPrefs.SetString("Skill_1_Name", value); }
    }
    public static string Skill_2_Name
    {
        get { return PlayerPrefs.GetString("Skill_2_Name"); }
        set { PlayerPrefs.SetString("Skill_2_Name", value); }
    }
    public static string Skill_3_Name
    {
        get { return PlayerPrefs.GetString("Skill_3_Name"); }
        set { PlayerPrefs.SetString("Skill_3_Name", value); }
    }

    private static void InitiateSkillData()
    {
        // Resets the three skill slots to their default names and CurSkillIndex to 0.
        Skill_1_Name = "AttackSmall";
        Skill_2_Name = "AttackBig";
        Skill_3_Name = "Block";
        CurSkillIndex = 0;
    }

    #endregion

    #region AboutEquipment
    /// <summary>
    /// 获取或设置当前装备套组
    /// </summary>
    public static int CurEquipSuit
    {
        get { return PlayerPrefs.GetInt("CurEquipSuit"); }
        set { PlayerPrefs.SetInt("CurEquipSuit", value); }
    }

    /// <summary>
    /// 获取某套装备拥有情况
    /// </summary>
    /// <param name="ID">套装ID</param>
    /// <returns></returns>
    public static bool GetHaveSuit(int ID)
    {
        return GetBool("HaveSuit_" + ID);
    }

    /// <summary>
    /// 设置某套装备的拥有情况
    /// </summary>
    /// <param name="ID">套装ID</param>
    /// <param name="haveEquipment"></param>
    public static void SetHaveSuit(int ID, bool haveEquipment)
    {
        // Gaining suit 2 also raises willSale_2_Show. Setting false, or setting any other suit,
        // leaves that flag alone, so the all-false pass in InitiateEquipmentPrefs never raises it.
        if (ID == 2 && haveEquipment)
        {
            willSale_2_Show = true;
        }
        SetBool("HaveSuit_" + ID, haveEquipment);
    }

    /// <summary>
    /// 获取套装等级
    /// </summary>
    /// <param name="SuitID">套装ID</param>
    /// <returns></returns>
    public static int GetSuitLevel(int SuitID)
    {
        return PlayerPrefs.GetInt("SuitLevel_" + SuitID);
    }

    /// <summary>
    /// 设置套装等级
    /// </summary>
    /// <param name="SuitID">套装ID</param>
    /// <param name="SuitLevel">套装等级</param>
    public static void SetSuitLevel(int SuitID, int SuitLevel)
    {
        PlayerPrefs.SetInt("SuitLevel_" + SuitID, SuitLevel);
    }

    /// <summary>
    /// The key joins type and ID, e.g. type 3 and ID 12 give JustHaveEquipment_3_12, so the same ID
    /// under two types is stored separately.
    /// </summary>
    public static bool GetJustHaveEquipment(int equipmentType,int ID)
    {
        return GetBool("JustHaveEquipment_" + equipmentType + "_" + ID);
    }

    public static void SetJustHaveEquipment(int equipmentType, int ID, bool isJustHave)
    {
        SetBool("JustHaveEquipment_" + equipmentType + "_" + ID, isJustHave);
    }

    public static void InitiateEquipmentPrefs()
    {
        // Marks every suit in CSV_EquipmentDic as not owned, then grants suit 1. The false pass
        // must run first, or it would undo the grant when suit 1 is in the table.
        CurEquipSuit = 1;
        System.Collections.Generic.Dictionary<int, CSV_Equipment> euipmentDic = CSVManager.Instance.CSV_EquipmentDic;
        foreach (System.Collections.Generic.KeyValuePair<int, CSV_Equipment> kvp in euipmentDic)
        {
            SetHaveSuit(kvp.Key, false);
        }
        SetHaveSuit(1, true);
    }
    #endregion

    #region AboutNews
    public static bool PayNews
    {
        get { return GetBool("payNews"); }
        set { SetBool("payNews", value); }
    }
    /// <summary>
    /// 获取某消息是否已经显示
    /// </summary>
    /// <param name="index">消息ID</param>
    /// <returns></returns>
    public static bool GetOnceNews(int index)
    {
        return GetBool("OnceNews_" + index);
    }
    /// <summary>
    /// 设置某消息是否显示
    /// </summary>
    /// <param name="index">消息ID</param>
    /// <param name="havesShowed">是否已经显示</param>
    public static void SetOnceNews(int index, bool havesShowed)
    {
        SetBool("OnceNews_" + index, havesShowed);
    }

    public static void InitiateNews()
    {
        // Only news of NewsType 1 has its shown flag reset; other types keep whatever is stored,
        // which on a fresh install already reads false.
        foreach (System.Collections.Generic.KeyValuePair<int, CSV_News> item in CSVManager.Instance.CSV_NewsDic)
        {
            if (item.Value.NewsType == 1)
            {
                SetOnceNews(item.Key, false);
            }
        }
    }
    #endregion

    #region AboutChest
    /// <summary>
    /// 保存某宝箱是否已经领取的状态
    /// </summary>
    /// <param name="city"></param>
    /// <param name="index"></param>
    /// <param name="hasGet"></param>
    public static void SetChesterState(int city, int index, bool hasGet)
    {
        // One flag per city and chest index, e.g. city 2, index 3 is stored as ChesterState_2_3.
        SetBool("ChesterState_" + city + "_" + index, hasGet);
    }

    public static bool GetChesterState(int city, int index)
    {
        return GetBool("ChesterState_" + city + "_" + index);
    }
    #endregion

    #region AboutDoubleBonus
    /// <summary>
    /// 获取或设置双倍奖励次数
    /// </summary>
    public static int DoubleBonusCount
    {
        get { return PlayerPrefs.GetInt("DoubleBonusCount"); }
        set { PlayerPrefs.SetInt("DoubleBonusCount", value); }
    }
    #endregion

    #region AboutGameLevel
    public static void SetAllLevelState(LevelState levelState,int cityID,int level)
    {
        // Stores the enum as its integer value; GetAllLevelState casts it back, so a level never
        // written reads as the LevelState whose value is 0.
        PlayerPrefs.SetInt("RegularLevel_" + cityID + "_" + level, (int)levelState);
    }

    public static LevelState GetAllLevelState(int cityID, int level)
    {
        return (LevelState)PlayerPrefs.GetInt("RegularLevel_" + cityID + "_" + level);
    }

    private static void InitiateLevelState()
    {
        // Both bounds are exclusive, so this locks cities 1 to 7 with levels 1 to 6 each, 42
        // entries in all.
        for (int i = 1; i < 8; i++)
        {
            for (int j = 1; j < 7; j++)
            {
                SetAllLevelState(LevelState.Lock, i, j);

            }
        }

    }

    public static void SetLevelStarCountState(int City,int Level,int starCount)
    {
        PlayerPrefs.SetInt("LevelStarCountState_" + City + "_" + Level, starCount);
    }

    public static int GetLevelStarCountState(int City, int Level)
    {
        return PlayerPrefs.GetInt("LevelStarCountState_" + City + "_" + Level);
    }
    #endregion

    #region AboutNewbieGuide
    /// <summary>
    /// 获取或设置宝箱表演的阶段
    /// </summary>
    public static GuideState ChestGuideState
    {
        get { return (GuideState)PlayerPrefs.GetInt("ChestGuideState"); }
        set { PlayerPrefs.SetInt("ChestGuideState", (int)value); }
    }

    /// <summary>
    /// 获取或设置竞技场介绍的阶段
    /// </summary>
    public static GuideState ArenaButtonState
    {
        get { return (GuideState)PlayerPrefs.GetInt("ArenaButtonState"); }
        set { PlayerPrefs.SetInt("ArenaButtonState", (int)value); }
    }

    /// <summary>
    /// 获取或设置装备升级的引导
    /// </summary>
    public static GuideState EquipLevelUpGuideState
    {
        get { return (GuideState)PlayerPrefs.GetInt("EquipLevelUpGuideState"); }
        set { PlayerPrefs.SetInt("EquipLevelUpGuideState", (int)value); }
    }

    public static bool isFirstInReactionGame
    {
        get { return GetBool("isFirstInReactionGame"); }
        set { SetBool("isFirstInReactionGame", value); }
    }
    #endregion

    #region AboutSale
    /// <summary>
    /// 弹出限时促销的日期
    /// </summary>
    public static System.DateTime SaleData
    {
        get
        {
            // Rebuilds the stored date at 19:00, since the setter keeps no time of day. Reading
            // before any date is stored passes year, month and day 0 to DateTime and throws
            // ArgumentOutOfRangeException; InitiatePlayerPrefsData stores one on first run.
            System.DateTime saveData = new System.DateTime
                (
                PlayerPrefs.GetInt("SaleData_Year"),
                PlayerPrefs.GetInt("SaleData_Month"),
                PlayerPrefs.GetInt("SaleData_Day")
                ).AddHours(19);
            return saveData;
        }
        set
        {
            PlayerPrefs.SetInt("SaleData_Year", value.Year);
            PlayerPrefs.SetInt("SaleData_Month", value.Month);
            PlayerPrefs.SetInt("SaleData_Day", value.Day);
        }
    }

    /// <summary>
    /// 是否是首次软件退出后的首次运行时弹出限时促销
    /// </summary>
    public static bool hasSaleFirstShow
    {
        // The property name and the stored key differ; code that reads the key directly must use
        // hasSaleFirstBackShow.
        get { return GetBool("hasSaleFirstBackShow"); }
        set { SetBool("hasSaleFirstBackShow", value); }
    }

    public static bool hasSaleFirstGuideShow
    {
        get { return GetBool("hasSaleFirstGuideShow"); }
        set { SetBool("hasSaleFirstGuideShow", value); }
    }

    /// <summary>
    /// 第五关过关后会出促销
    /// </summary>
    public static bool willSalePassLevel_5_Show
    {
        get { return GetBool("willSalePassLevel_5_Show"); }
        set { SetBool("willSalePassLevel_5_Show", value); }
    }

    /// <summary>
    /// 购入套装后会出促销
    /// </summary>
    public static bool willSale_2_Show
    {
        get { return GetBool("willSale_2_Show"); }
        set { SetBool("willSale_2_Show", value); }
    }
    #endregion

    #region AboutFlurryAnalytics
    public static bool Flurry_IsFirstPlay
    {
        get { return GetBool("Flurry_IsFirstPlay"); }
        set { SetBool("Flurry_IsFirstPlay", value); }
    }
    public static bool Flurry_HasGetChestReward
    {
        get { return GetBool("Flurry_HasGetChestReward"); }
        set { SetBool("Flurry_HasGetChestReward", value); }
    }

    public static bool Flurry_GetFirstEnter(int city,int level)
    {
        // The underscore between city and level keeps the keys distinct, e.g. city 1 level 12
        // gives Flurry_FirstEnter1_12 and city 11 level 2 gives Flurry_FirstEnter11_2.
        string key = string.Format("Flurry_FirstEnter{0}_{1}", city, level);
        return GetBool(key);
    }

    public static void Flurry_SetFirstEnter(int city, int level,bool value)
    {
        string key = string.Format("Flurry_FirstEnter{0}_{1}", city, level);
        SetBool(key,value);
    }

    public static bool Flurry_GetFirstWin(int city, int level)
    {
        string key = string.Format("Flurry_FirstWin{0}_{1}", city, level);
        return GetBool(key);
    }

    public static void Flurry_SetFirstWin(int city, int level, bool value)
    {
        string key = string.Format("Flurry_FirstWin{0}_{1}", city, level);
        SetBool(key, value);
    }

    public static bool Flurry_FirstEquipment
    {
        get { return GetBool("Flurry_FirstEquipment"); }
        set { SetBool("Flurry_FirstEquipment", value); }
    }
    public static bool Flurry_FirstLevelClick
    {
        get { return GetBool("Flurry_FirstLevelClick"); }
        set { SetBool("Flurry_FirstLevelClick", value); }
    }
    public static bool Flurry_FirstLevelEnGarde
    {
        get { return GetBool("Flurry_FirstLevelEnGarde"); }
        set { SetBool("Flurry_FirstLevelEnGarde", value); }
    }
    public static bool Flurry_FirstInitiatveUpgrade
    {
        get { return GetBool("Flurry_FirstInitiatveUpgrade"); }
        set { SetBool("Flurry_FirstInitiatveUpgrade", value); }
    }
    #endregion

    #region AboutCheck
    /// <summary>
    /// 安装应用的那天
    /// </summary>
    public static System.DateTime InstallTime
    {
        // Only the date is kept; GetDataTime reads it back at 19:00 of that day.
        get { return GetDataTime("InstallTime"); }
        set { SetDataTime("InstallTime", value); }
    }

    /// <summary>
    /// 计算已安装应用的天数
    /// </summary>
    /// <returns></returns>
    public static int HowManyDaysSpend()
    {
        // TimeSpan.Days truncates toward zero, and InstallTime reads back at 19:00. Installed on
        // day D, the result is 0 until 19:00 on day D+1 and 1 from then on. Before 19:00 on day D
        // itself, the span is negative but still truncates to 0.
        System.DateTime now = System.DateTime.Now;
        int days = now.Subtract(InstallTime).Days;
        return days;
    }

    /// <summary>
    /// 已安装应用的天数
    /// </summary>
    public static int DaysSpend
    {
        // Holds the day count last acted on by SceneManager.LoadScene; when HowManyDaysSpend rises
        // above it, the next 19:00 boundary has been crossed.
        get { return PlayerPrefs.GetInt("DaysSpend"); }
        set { PlayerPrefs.SetInt("DaysSpend", value); }
    }
    #endregion

    #region About&methods

    /// <summary>
    /// 设置DateTime
    /// </summary>
    /// <param name="name">主体名</param>
    /// <param name="dataTime">要保存的时间</param>
    private static void SetDataTime(string name, System.DateTime dataTime)
    {
        // Only year, month and day are saved, under name_Year, name_Month and name_Day; the time
        // of day is dropped.
        PlayerPrefs.SetInt(name + "_Year", dataTime.Year);
        PlayerPrefs.SetInt(name + "_Month", dataTime.Month);
        PlayerPrefs.SetInt(name + "_Day", dataTime.Day);
    }

    /// <summary>
    /// 获取DateTime
    /// </summary>
    /// <param name="name">主体名</param>
    /// <returns></returns>
    private static System.DateTime GetDataTime(string name)
    {
        int year = PlayerPrefs.GetInt(name + "_Year");
        int month = PlayerPrefs.GetInt(name + "_Month");
        int day = PlayerPrefs.GetInt(name + "_Day");
        // The hour is fixed at 19, the same as SaleData's AddHours(19), so both stored dates read
        // back at 19:00.
        return new System.DateTime(year, month, day,19,0,0);
    }

    /// <summary>
    /// 在后一天开始运行，每日刷新数据
    /// </summary>
    public static void UpdateNextDayTask()
    {
        // Resets the per-day counters to 0; SceneManager.LoadScene calls this once
        // HowManyDaysSpend exceeds DaysSpend.
        SalePopTimesInEquipmentScene = 0;
        DoubleBonusCount = 0;
    }
    #endregion

    #region AboutBool

    /// <summary>
    /// 读取某字段的Bool值
    /// </summary>
    /// <param name="name">要读取的字段名</param>
    /// <returns></returns>
    private static bool GetBool(string name)
    {
        // Only a stored 1 reads true; a missing key reads 0, and any other integer also reads
        // false.
        return (PlayerPrefs.GetInt(name) == 1) ? true : false;
    }

    /// <summary>
    /// 设置某字段的bool值
    /// </summary>
    /// <param name="name">要设置的字段名</param>
    /// <param name="value">将要设置的值</param>
    private static void SetBool(string name, bool value)
    {
        if (value)
        {
            // Writes only 0 or 1, which keeps GetBool's test exact.
            PlayerPrefs.SetInt(name, 1);
        }
        else
        {
            PlayerPrefs.SetInt(name, 0);
        }
    }
    #endregion

    /// <summary>
    /// 测试用数据
    /// </summary>
    public static void Test()
    {
        // Sets each currency to 50000, gives cities 1 to 7, levels 1 to 6 three stars in the
        // Challenged state, and marks city 8 level 1 as AnimationShow.
        Gold = 50000;
        Diamond = 50000;
        for (int i = 1; i < 8; i++)
        {
            for (int j = 1; j < 7; j++)
            {
                SetLevelStarCountState(i, j, 3);
                SetAllLevelState(LevelState.Challenged, i, j);
            }
        }
        SetAllLevelState(LevelState.AnimationShow, 8, 1);
    }


    /// <summary>
    /// 游戏以第一次打开
    /// </summary>
    public static void InitiatePlayerPrefsData()
    {
        // Runs only while hasInitiatePlayerPrefs is false. Because that flag is written last, an
        // exception partway through leaves it false, and the whole setup runs again on the next
        // call.
        if (!hasInitiatePlayerPrefs)
        {

            openBgm = true;
            openPush = true;
            Gold = 0;
            Diamond = 0;
            NewbieGuide_1 = true;
            NewbieGuide_2 = true;
            // The CSVManager tables must already be loaded, because equipment, news and ranking
            // setup read CSV_EquipmentDic, CSV_NewsDic and CSV_NameDic.
            InitiateEquipmentPrefs();
            InitiateNews();
            InitiateLevelState();
            InitiateSkillData();
            Skill_1_Name = "AttackSmall";
            Skill_2_Name = "AttackBig";
            Skill_3_Name = "Block";
            PlayerName = "You";
            playerHeadIcon = "touxiang_1";
            // Must come after InitiateLevelState, which locks city 1 level 1 along with the rest;
            // swapping the two would leave every level locked.
            SetAllLevelState(LevelState.AnimationShow, 1, 1);
            InitiateRankingInfo();
            hasRate = false;
            // SaleData and InstallTime keep only the date, so both read back as today at 19:00.
            SaleData = System.DateTime.Now;
            IsNewUser = true;
            isFirstInReactionGame = true;
            InstallTime = System.DateTime.Now;
            // Zero equals HowManyDaysSpend until 19:00 on the next day, so no daily reset runs
            // before then.
            DaysSpend = 0;
            
            hasInitiatePlayerPrefs = true;
        }
    }

}
