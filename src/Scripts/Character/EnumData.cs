/*
 * Shared constants for the game: enums for character states, animations, game modes, tasks,
 * cities, guides, levels and difficulty, plus string-constant classes naming animations, FSM
 * states, audio clips, CSV tables, object pools, UI modules and achievement texts, and four
 * delegate shapes. Nothing here holds state; other code compares values against these or looks
 * things up by them.
 */
#region character data
/// <summary>
/// Attack is 0, so a CharactorState left at its default reads as Attack.
/// </summary>
public enum CharactorState{
	Attack=0,
	Idle,
	MoveFoward,
	MoveBack,
	Block,
	Skill,
	JumpBack,
}
#endregion

#region animation data
/// <summary>
/// Every value equals its constant's name except StartToIdel, which holds "StartToIdle", and
/// AttackTwiceSlow, which holds "AttackTwice_Slow".
/// </summary>
public static class AnimationName{
	public const string StartToIdel = "StartToIdle";          //start play, think & wait for action
	public const string Idle = "Idle";          //start play, think & wait for action
	public const string MoveSmall = "MoveSmall";
	public const string MoveBig = "MoveBig";
	public const string Block = "Block";
	public const string AttackSmall = "AttackSmall";
	public const string AttackBig = "AttackBig";
	public const string BeAttacked = "BeAttacked";
	public const string Retreat = "Retreat";

	public const string Block_Block = "Block_Block";
	public const string Block_Reactive = "Block_Reactive";

	public const string AttackTwice = "AttackTwice";
	public const string BrokenAttack = "BrokenAttack";
	public const string AttackTwiceSlow = "AttackTwice_Slow";
	public const string Evade_Reactive = "Evade_Reactive";
	public const string LightAttack	 = "LightAttack";
}

//状态机用的动画名(ToString()即动画片段名和状态名)
public enum AnimationEnum{
	/// <summary>
	/// Because the member names are used as strings, renaming a member changes the clip and state
	/// it points to.
	/// </summary>
	Idle = 0,
	MoveSmall,
	MoveBig,
	MoveForward,
	MoveBack,
	Block,
	Block_Block,
	Block_Reactive,
	BeAttacked,
	Retreat,
	AttackTwice,
	BrokenAttack,
	Evade_Reactive,
	LightAttack
}
#endregion

#region battle data
/// <summary>
/// AttackOnce is 0, so it is the default mode.
/// </summary>
public enum GameMode{
	AttackOnce = 0,
	Time,
	Regular,
	ChampionShip,
	Ranking
}
#endregion

#region game main menu
public enum TaskState{
	UnDone = 0,
	Done,
	GetReward
}
#endregion

/// <summary>
/// Numbering starts at 1, so 0 is no named city and a default field holds none; Houston is 8 and
/// Chicago 9.
/// </summary>
public enum CityName{
	America = 1,
	England,
	India,
	Egypt,
	Russia,
	Australia,
	Frence,
	Houston,
	Chicago
}

#region audio
/// <summary>
/// Values follow the CityName spellings, so BGM_French holds "BGM_Frence", BGM_UK holds
/// "BGM_England" and BGM_USA holds "BGM_America".
/// </summary>
public static class AudioName{
	//声音资源(string类型)
	public const string BGM_Menu ="BGM_Menu";
	public const string BGM_Australia ="BGM_Australia";
	public const string BGM_Egypt ="BGM_Egypt";
	public const string BGM_French ="BGM_Frence";
	public const string BGM_India ="BGM_India";
	public const string BGM_Russia ="BGM_Russia";
	public const string BGM_UK ="BGM_England";
	public const string BGM_USA ="BGM_America";
	public const string BGM_MiniGame ="BGM_MiniGame";
}
#endregion

public delegate void Void_IntHandler(int int1);
public delegate void Void_Int_IntHandler(int int1, int int2);
public delegate void Void_BoolHandler(bool boolParameter);
public delegate void Void_NoneHandler();

public static class CSVName{
	public const string CSV_City = "CSV_City";
	public const string CSV_Name = "CSV_Name";
	public const string CSV_Equipment = "CSV_Equipment";
	public const string CSV_News = "CSV_News";
	public const string CSV_ReactionGame = "CSV_ReactionGame";
	public const string CSV_AIBehavior = "CSV_AIBehavior";
	public const string CSV_Enemy = "CSV_Enemy";
	public const string CSV_SkillGroup = "CSV_SkillGroup";
	public const string CSV_Ranking = "CSV_Ranking";
	public const string CSV_BubbleGame = "CSV_BubbleGame";
}

#region achievement
/// <summary>
/// Each mode has three tiers. The attackOnce, regular and time tiers get stricter from 1 to 3; for
/// example, time_1 to time_3 need a lead of one, two, then four points.
/// </summary>
public static class ConditionDescription{
	public const string attackOnce_1 = "win by more than 20s";
	public const string attackOnce_2 = "win by less than 20s";
	public const string attackOnce_3 = "win by less than 10s";
	public const string regular_1 = "win by 3-2";
	public const string regular_2 = "win by 3-1";
	public const string regular_3 = "win by 3-0";
	public const string time_1 = "one point ahead";
	public const string time_2 = "two points ahead";
	public const string time_3 = "four points ahead";
	public const string championship_1 = "win the match";
	public const string championship_2 = "rival's total points less than 4";
	public const string championship_3 = "rival's total points less than 6";
}
#endregion

#region newbieGuide
/// <summary>
/// Lock is 0, so a default GuideState or LevelState reads as locked.
/// </summary>
public enum GuideState{
	Lock = 0,
	Guide,
	Done
}
#endregion

#region ranking
public enum LevelState{
	Lock = 0,
	AnimationShow,
	Challenged
}
#endregion

#region poolName
public static class PoolName{
	public const string AttackIcon = "AttackIcon";
	public const string DefenceIcon = "DefenceIcon";
	public const string WayIcon = "WayIcon";
	public const string Bubble = "Bubble";
}
#endregion

#region UI

public static class MVCName{
	public const string GameMenu = "GameMenu";
	public const string FightUI = "FightUI";
	public const string TaskUI = "TaskUI";
	public const string NewbieGuide = "NewbieGuide";
	public const string Equipment = "Equipment";
	public const string Reaction = "Reaction";
}
#endregion


public enum PointAnimationState{
	None = 0,
	Animation,
	Show
}


#region MiniGameMode
/// <summary>
/// Easy is 0 and so is the default.
/// </summary>
public enum MiniGameMode{
	Easy = 0,
	Normal,
	Hard
}
#endregion

/// <summary>
/// Mirrors AnimationName for state names, with MoveForward, MoveBack and ReadyToIdle in place of
/// the move and start clips; AttackTwiceSlow again maps to "AttackTwice_Slow".
/// </summary>
public static class FSM_Name{
	public const string Idle = "Idle";
	public const string MoveForward = "MoveForward";
	public const string MoveBack = "MoveBack";
	public const string AttackSmall = "AttackSmall";
	public const string AttackBig = "AttackBig";
	public const string BeAttacked = "BeAttacked";
	public const string ReadyToIdle = "ReadyToIdle";
	public const string Block = "Block";
	public const string Retreat = "Retreat";
	public const string Block_Reactive = "Block_Reactive";
	public const string AttackTwice = "AttackTwice";
	public const string BrokenAttack = "BrokenAttack";
	public const string AttackTwiceSlow = "AttackTwice_Slow";
	public const string Evade_Reactive = "Evade_Reactive";
	public const string LightAttack	 = "LightAttack";
}
