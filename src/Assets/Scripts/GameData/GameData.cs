/*
 * Holds global game state as static fields shared across scenes. It covers the selected city, mode
 * and level, along with timing and combo limits kept as constants. It also holds championship
 * display flags and the player and enemy move and attack multipliers.
 */
using UnityEngine;

public static class GameData {
	
	public static int SelectCity;//选择的城市
	public static string curCityName;//当前城市名字

	public static GameMode lastGameMode;

	#region PublicData

	//游戏时间
	public const int TimeLength = 30;
	public const int RegularLength = 180;
	public const int AttackOnceLength = 60;
	public const int ReactionGameLength = 20;
	public const int ReactionFaultTimes = 1;

	public const float AnimationCrossFadeTime = 0.2f;
	public const float IdelStayTime = 0.1f;

	//连击器
	public const int OnceAttackLimit = 2;
	public const int TimeLimit = 3;
	public const int ChampionShipLimit = 4;

	//锦标赛，一次获取星星上限个数
	public static bool isShowArena = false;
	public static int EnemyChampionScoreSum = 0;
	public static int ShowStarCount = 0;
	public static bool winNewsShow = false;
	#endregion

	public static int CurCityID = 1;
	/// <summary>
	/// Stores the enum as text, the string form of CityName.America.
	/// </summary>
	public static string lastCityName = CityName.America.ToString();
	//文件保存数据

	public static int Level = 1;

	public static MiniGameMode MiniGameMode = MiniGameMode.Easy;

	public static GameMode gameMode = GameMode.Regular;
	//极速模式排行榜最高记录
	public static int rankingLevel = 100;//策划 排行榜最高记录 

	public static int adsCounter = 0;

	//play Ai系数
	public static float playerMoveRatio = 1;
	public static float playerAttackRatio = 1;
	public static float enemyMoveRatio = 1;
	public static float enemyAttackRatio = 1;

}
