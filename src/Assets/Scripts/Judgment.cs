/*
 * Referees a match. Start picks a Rule from the game mode and freezes both fighters; GameStart
 * unfreezes them and starts the timer for each point. Each frame, Update decides whether the match
 * is over or the point must reset. A finished match runs GameOver, which waits for both finish
 * animations and then records the win or loss, stars, level unlocks and guide states. The Rule
 * subclasses only read the live scores and timer and keep no state of their own.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 裁判：挂在战斗场景的摄像机上
/// 每一分结束后按当前模式的规则判定：比赛继续(双方重置)，或者结束(胜/负)
/// </summary>
public class Judgment : MonoBehaviour
{
    public PlayerController playerController;
    public EnemyController enemyController;
    //比赛结束的那一分，角色后跳已完成(由角色设置)
    public bool hasJumpBack;
    //当前模式的规则
    public Rule curRule;

    private FightController fightController;
    private MyTimer myTimer;
    //比赛进行中：GameStart之后，到一分或比赛结束
    private bool isPlaying;

    void Start()
    {
        fightController = Singleton<MVC_MainController>.Instance.GetController<FightController>("FightUI");
        myTimer = GetComponent<MyTimer>();
        InitiateRule();

        //比赛开始前双方不能行动
        playerController.enabled = false;
        enemyController.enabled = false;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }

        bool isWin;
        // This branch ends the match without checking what IsGameDone returns; only the win flag
        // it writes is used.
        if (hasJumpBack)
        {
            //最后一分的后跳结束
            curRule.IsGameDone(out isWin);
            // GameOver clears isPlaying before its first yield, and that code runs inside
            // StartCoroutine, so the coroutine is started only once per match.
            StartCoroutine(GameOver(isWin));
        }
        else if (myTimer.RemainingTime <= 0 && curRule.IsGameDone(out isWin))
        {
            //时间到，按比分判定
            StartCoroutine(GameOver(isWin));
        }
        else if (playerController.canReset || enemyController.canReset)
        {
            //一分结束
            playerController.canReset = false;
            // Both flags are cleared so the same point is not handled again on the next frame.
            enemyController.canReset = false;

            //限时模式得分后不重置，继续比赛
            if (GameData.gameMode != GameMode.Time)
            {
                // Stopping play and the timer means Update ignores frames until GameStart runs
                // again after the reset.
                isPlaying = false;
                myTimer.TimePause();
                //暗屏时双方回到出生点，然后重新Ready
                fightController.BlackBoardColorTween(fightController.ResetState);
            }
        }
    }

    /// <summary>
    /// 每一分开始(Ready之后)：双方可以行动，开始计时
    /// </summary>
    public void GameStart()
    {
        // Reset flags left over from the previous point are cleared so Update does not treat the
        // new point as already finished.
        playerController.canReset = false;
        enemyController.canReset = false;
        playerController.enabled = true;
        enemyController.enabled = true;
        playerController.canPressButton = true;
        myTimer.TimeStart();
        isPlaying = true;
    }

    /// <summary>
    /// 下一场比赛(锦标赛的下一轮)开始前，重置裁判和时间
    /// </summary>
    public void NextMatchReset()
    {
        isPlaying = false;
        hasJumpBack = false;
        myTimer.TimePause();
        // The timer is paused and set back to the regular length; isPlaying stays false until the
        // next GameStart.
        myTimer.SetLength(GameData.RegularLength);
    }

    void InitiateRule()
    {
        // Each rule keeps references to the model and timer, so it reads live scores rather than
        // values captured here.
        FightModel model = fightController.model;
        switch (GameData.gameMode)
        {
            case GameMode.Time:
                curRule = new TimeRule(model, myTimer);
                break;
            case GameMode.AttackOnce:
            case GameMode.Ranking:
                curRule = new AttackOnceRule(model, myTimer);
                break;
            case GameMode.ChampionShip:
                //锦标赛每轮按常规赛判定，对手总分从第一轮算起
                GameData.EnemyChampionScoreSum = 0;
                curRule = new RegularRule(model, myTimer);
                break;
            case GameMode.Regular:
            // Any mode not listed falls back to the regular rule.
            default:
                curRule = new RegularRule(model, myTimer);
                break;
        }
    }

    /// <summary>
    /// 比赛结束：双方停下播放胜负动画，然后显示结果
    /// </summary>
    IEnumerator GameOver(bool isWin)
    {
        isPlaying = false;
        myTimer.TimePause();
        playerController.canPressButton = false;
        playerController.enabled = false;
        enemyController.enabled = false;
        fightController.UITweenShow(false);

        playerController.ChangeGameFinishAnimation(isWin);
        enemyController.ChangeGameFinishAnimation(!isWin);
        // One frame passes after the finish animations are switched before their done flags are
        // polled.
        yield return 0;
        while (!playerController.IsGameFinishAnimationDone || !enemyController.IsGameFinishAnimationDone)
        {
            yield return 0;
        }

        if (isWin)
        {
            //锦标赛的星星和开启下一个城市在FightController.Win中
            if (GameData.gameMode != GameMode.ChampionShip)
            {
                // Stars come from the final score or time; for example, a regular 3-1 win gives 2.
                GameData.ShowStarCount = curRule.StarCount();
                // Level progress is not saved for ranking matches or while the NewbieGuide_2 flag
                // is set.
                if (GameData.gameMode != GameMode.Ranking && !PlayerPrefsManager.NewbieGuide_2)
                {
                    LevelPass();
                }
            }
            fightController.Win();
            //第一次赢得锦标赛(开启下一个城市)时开启竞技场教学
            if (GameData.gameMode == GameMode.ChampionShip && (fightController.model.curRound == 3 || fightController.model.curRound == 4)
                && PlayerPrefsManager.ArenaButtonState == GuideState.Lock)
            {
                PlayerPrefsManager.ArenaButtonState = GuideState.Guide;
            }
            //金币够升级当前套装时开始升级教学(宝箱教学未完成时不开始)
            int suit = PlayerPrefsManager.CurEquipSuit;
            // Example: with 500 gold and an upgrade cost of 400 at the current suit level, the
            // upgrade guide starts, provided it is still locked and the chest guide is not in
            // progress.
            if (PlayerPrefsManager.EquipLevelUpGuideState == GuideState.Lock && PlayerPrefsManager.ChestGuideState != GuideState.Guide
                && PlayerPrefsManager.Gold >= CSVManager.Instance.CSV_EquipmentDic[suit].UpgradeValue[PlayerPrefsManager.GetSuitLevel(suit)])
            {
                PlayerPrefsManager.EquipLevelUpGuideState = GuideState.Guide;
            }
        }
        else
        {
            fightController.Lose();
        }
    }

    /// <summary>
    /// 过关：开启下一关，星星比之前多时保存
    /// </summary>
    void LevelPass()
    {
        // Levels go up to 6, so winning level 6 unlocks nothing. An already unlocked next level is
        // left as it is; a newly unlocked one is marked for its reveal animation.
        if (GameData.Level < 6 && PlayerPrefsManager.GetAllLevelState(GameData.CurCityID, GameData.Level + 1) == LevelState.Lock)
        {
            PlayerPrefsManager.SetAllLevelState(LevelState.AnimationShow, GameData.CurCityID, GameData.Level + 1);
            //第五关过关后会出促销
            if (GameData.Level == 5)
            {
                PlayerPrefsManager.willSalePassLevel_5_Show = true;
            }
        }

        //第三关过关后第一个宝箱可领，开始宝箱教学
        if (GameData.Level == 3 && PlayerPrefsManager.ChestGuideState == GuideState.Lock)
        {
            PlayerPrefsManager.ChestGuideState = GuideState.Guide;
        }

        // Only a better star count is stored; for example, earning 2 stars after a saved 3 leaves
        // 3.
        if (GameData.ShowStarCount > PlayerPrefsManager.GetLevelStarCountState(GameData.CurCityID, GameData.Level))
        {
            PlayerPrefsManager.SetLevelStarCountState(GameData.CurCityID, GameData.Level, GameData.ShowStarCount);
        }
    }

    #region 规则
    /// <summary>
    /// 比赛规则：判定比赛是否结束，获胜时的星星(ConditionDescription)
    /// </summary>
    public abstract class Rule
    {
        protected FightModel model;
        protected MyTimer timer;

        public Rule(FightModel model, MyTimer timer)
        {
            this.model = model;
            this.timer = timer;
        }

        /// <summary>
        /// 比赛是否结束
        /// </summary>
        /// <param name="isWin">玩家是否获胜</param>
        public abstract bool IsGameDone(out bool isWin);

        /// <summary>
        /// 获胜时得到的星星数
        /// </summary>
        public abstract int StarCount();
    }

    /// <summary>
    /// 常规赛：先得3分获胜，时间到时比分高的获胜
    /// 星星：3-2 一颗，3-1 两颗，3-0 三颗
    /// </summary>
    public class RegularRule : Rule
    {
        public const int WinScore = 3;

        public RegularRule(FightModel model, MyTimer timer) : base(model, timer)
        {
        }

        public override bool IsGameDone(out bool isWin)
        {
            // A tie counts as a loss: at time-out with the score at 2-2, the player does not win.
            isWin = model.PlayerScore > model.EnemyScore;
            // Time-out always ends a regular match, whatever the score.
            return model.PlayerScore >= WinScore || model.EnemyScore >= WinScore || timer.RemainingTime <= 0;
        }

        public override int StarCount()
        {
            // Stars depend only on the enemy score, so even a 2-1 win at time-out earns 2 stars.
            if (model.EnemyScore == 0)
            {
                return 3;
            }
            else if (model.EnemyScore == 1)
            {
                return 2;
            }
            return 1;
        }
    }

    /// <summary>
    /// 限时赛：得分后不重置，时间到时领先的获胜
    /// 星星：领先一分 一颗，两分 两颗，四分(超过TimeLimit) 三颗
    /// </summary>
    public class TimeRule : Rule
    {
        public TimeRule(FightModel model, MyTimer timer) : base(model, timer)
        {
        }

        public override bool IsGameDone(out bool isWin)
        {
            isWin = model.PlayerScore > model.EnemyScore;
            // Scores alone never end a timed match; only the timer does.
            return timer.RemainingTime <= 0;
        }

        public override int StarCount()
        {
            int lead = model.PlayerScore - model.EnemyScore;
            // Three stars need a lead strictly above GameData.TimeLimit. Failing that, a lead of 2
            // or more gives 2 stars, and anything less gives 1.
            if (lead > GameData.TimeLimit)
            {
                return 3;
            }
            else if (lead >= 2)
            {
                return 2;
            }
            return 1;
        }
    }

    /// <summary>
    /// 一击赛(排位赛同)：得1分获胜，对手得OnceAttackLimit分或时间到则失败
    /// 星星：用时少于10秒 三颗，少于20秒 两颗，其余 一颗
    /// </summary>
    public class AttackOnceRule : Rule
    {
        public AttackOnceRule(FightModel model, MyTimer timer) : base(model, timer)
        {
        }

        public override bool IsGameDone(out bool isWin)
        {
            // Any player point is an immediate win. For a loss, the enemy must reach
            // GameData.OnceAttackLimit points or the time must run out.
            isWin = model.PlayerScore > 0;
            return isWin || model.EnemyScore >= GameData.OnceAttackLimit || timer.RemainingTime <= 0;
        }

        public override int StarCount()
        {
            // Stars depend on the time used: 8 seconds gives 3 stars, 15 gives 2, and exactly 20
            // gives 1.
            if (timer.UseTime < 10)
            {
                return 3;
            }
            else if (timer.UseTime < 20)
            {
                return 2;
            }
            return 1;
        }
    }
    #endregion
}
