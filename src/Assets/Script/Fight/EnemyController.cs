/*
 * Drives the opponent fighter. Each physics step it zeroes rigidbody drift, returns finished
 * attack, skill, block and jump-back states to Idle, and starts any queued jump back. It then runs
 * the base state machine and, unless it is waiting after a jump back, the AI. The AI is tuned from
 * an enemy row, a behaviour row and a skill group in CSVManager, chosen by the guide flags, game
 * mode, city, level and round. Attack wind-up, cooldown, movement and idle timers advance per step
 * and steer later steps back into the same branch until they expire. Points go to FightModel, or
 * to NewbieGuideModel during the first guide.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EnemyController : FSMController
{
    /// <summary>
    /// Row key into CSV_EnemyDic, picked in InitiateAIData; the two guide flags force 99 and 100.
    /// </summary>
    private int enemyID;
    [SerializeField]
    private ScoreDetector[] scoreDetectors;
    [SerializeField]
    private ParticleSystem defenceParticle;
    [SerializeField]
    private ParticleSystem scoreParticle;
    /// <summary>
    /// Position ResetCharactor moves the enemy back to.
    /// </summary>
    public Vector3 bornPoint;
    /// <summary>
    /// Raised by DelayReset after an unblocked jump back; nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool canReset = false;
    /// <summary>
    /// Coarse label kept beside the state object; StateChanger and IsNormalState switch on it, so
    /// each ChangeState call in this class is paired with setting it.
    /// </summary>
    public CharactorState curEnumState;
    /// <summary>
    /// Set back to true when an attack, skill or jump back ends, on reset and on enable; nothing
    /// here sets it false.
    /// </summary>
    public bool preventAttackMore = true;
    /// <summary>
    /// Reopened on return to Idle, in DelayReset and on enable; ScoreDetectorsSet's parameter of
    /// the same name leaves this field alone.
    /// </summary>
    public bool canGetScore = true;
    private Judgment judgment;
    private Material enemyScoreMaterial;
    private Material scoreLampMaterial;
    /// <summary>
    /// When false, CanGetScore lets the enemy start attacks only while its score is below 2.
    /// </summary>
    private bool canWin;
    private bool isWinAnimation;
    /// <summary>
    /// True once the cooldown between attack decisions has elapsed; cleared after each in-range
    /// decision and restored by ResetAIData.
    /// </summary>
    private bool attackIntervalOver = true;
    private Rigidbody m_RigidBody;
    private Transform playerTransform;
    private FightModel fightModel;
    private int behaviorID;
    /// <summary>
    /// Queued through SetPrepareJumpBackAndIsBlock and consumed by SetJumpBackState on a later
    /// physics step, once its conditions hold.
    /// </summary>
    public bool prepareJumpBack;
    public bool isBlockJumpBack;
    /// <summary>
    /// While true, FixedUpdate stops before EnemyAI, so states keep running but no new decisions
    /// are made; cleared only by ResetCharactor.
    /// </summary>
    private bool enemyWait = false;
    private CSV_SkillGroup skillData;
    private CSV_AIBehavior curBehavior;
    /// <summary>
    /// Seconds counted toward curBehavior.AttackIntervalTime while attackIntervalOver is false.
    /// </summary>
    private float attackIntervalTime;
    /// <summary>
    /// curMoveTime, curIdleTime and curAttackTime double as mode flags: a positive value makes the
    /// next EnemyAI step resume that activity, and each returns to 0 once its random limit is
    /// passed.
    /// </summary>
    private float curMoveTime;
    private float curIdleTime;
    /// <summary>
    /// Limits drawn from the behaviour row's MoveRandomRange and IdleTimeRange for the current move
    /// or idle.
    /// </summary>
    private float moveRandomTime;
    private float idleRandomTime;
    /// <summary>
    /// Wind-up delay drawn from FindEnemyTimeRange before an attack is committed.
    /// </summary>
    private float attackInterval;
    private float curAttackTime;
    /// <summary>
    /// Raised from outside when the player attacks; canChangeBlockState clears it on the next AI
    /// step whether or not a block is chosen.
    /// </summary>
    public bool isPlayerAttack = false;
    public PlayerController playerController;
    private NewbieGuideModel newbieModel;

    /// <summary>
    /// Awake runs before OnEnable, which already looks up stateDic["Idle"], so state registration
    /// has to stay here.
    /// </summary>
    private void Awake()
    {
        RegistAllState();
    }

    private void Start()
    {
        curEnumState = CharactorState.Idle;
        m_RigidBody = transform.rigidbody;
        enemyScoreMaterial = ResourcesManager.LoadMaterial("EnemyScore");
        // Shows a score of 0 on the enemy's score material at the start of the fight.
        ScoreShow.ScoreChange(0, enemyScoreMaterial);
        scoreLampMaterial = transform.Find("ScoreLamp").GetComponent<SkinnedMeshRenderer>().material;

        // Only one of newbieModel and fightModel is assigned; CanGetScore and GetScore choose
        // between them with the same flag.
        if (PlayerPrefsManager.NewbieGuide_1)
        {
            newbieModel = Singleton<MVC_MainController>.Instance.GetModel<NewbieGuideModel>("NewbieGuide");
        }
        else
        {
            fightModel = Singleton<MVC_MainController>.Instance.GetModel<FightModel>("FightUI");
        }

        // playerController must already be set, because InitiateAIData reads its transform.
        InitiateAIData();

        // The enemy cannot win during the second guide or in the first three levels of city 1.
        if (PlayerPrefsManager.NewbieGuide_2)
        {
            canWin = false;
        }
        else if (GameData.CurCityID == 1 && GameData.Level <= 3)
        {
            canWin = false;
        }
        else
            canWin = true;

        judgment = Camera.main.GetComponent<Judgment>();
    }

    protected override void FixedUpdate()
    {
        // Drift is cleared and finished or queued states are resolved first, so base.FixedUpdate
        // and EnemyAI see the new state in the same step.
        VelocityLimit();
        StateChanger();
        SetJumpBackState();
        base.FixedUpdate();

        if (enemyWait)
        {
            return;
        }

        EnemyAI();
    }

    /// <summary>
    /// Re-arms the enemy after ResetCharactor disabled it: Idle, score detectors open, flags reset.
    /// The first guide skips all of this.
    /// </summary>
    void OnEnable()
    {
        if (!PlayerPrefsManager.NewbieGuide_1)
        {
            curEnumState = CharactorState.Idle;
            ChangeState(stateDic["Idle"]);
            ScoreDetectorsSet(true);
            canGetScore = true;
            preventAttackMore = true;
        }
    }

    public void ChangeGameFinishAnimation(bool isWin)
    {
        if (isWin)
        {
            animation.CrossFade("Win", 0.1f);
            isWinAnimation = true;
        }
        else
        {
            animation.CrossFade("Lose", 0.1f);
            isWinAnimation = false;
        }
    }

    /// <summary>
    /// Reads the clip ChangeGameFinishAnimation started, tracked by isWinAnimation; a
    /// normalizedTime of 0 or past 0.9 counts as done.
    /// </summary>
    public bool IsGameFinishAnimationDone
    {
        get
        {
            float time;
            if (isWinAnimation)
            {
                time = animation["Win"].normalizedTime;
            }
            else
                time = animation["Lose"].normalizedTime;
            if (time == 0 || time > 0.9f)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Loads the suit's textures onto the EnemyCloth and EnemyMask materials; for example, suit 3
    /// uses Cloth_3 and Mask_3.
    /// </summary>
    public void ChangeEnemyCloth(int SuitID)
    {
        ResourcesManager.LoadMaterial("EnemyCloth").mainTexture = ResourcesManager.LoadTexture("Cloth_" + SuitID);
        ResourcesManager.LoadMaterial("EnemyMask").mainTexture = ResourcesManager.LoadTexture("Mask_" + SuitID);
    }

    public void RandomEnemyCloth()
    {
        // The integer Random.Range excludes its upper bound, so suits 2 to 5 are picked.
        int cSuitID = UnityEngine.Random.Range(2, 6);

        ChangeEnemyCloth(cSuitID);
    }

    //动画动作
    public void PlayMoveBigEffect()
    {
        MonoSingleton<AudioManager>.Instance.EnemyMove(true);
    }

    public void PlayMoveSmallEffect()
    {
        MonoSingleton<AudioManager>.Instance.EnemyMove(false);
    }

    public void PlayAttackEffect()
    {
        MonoSingleton<AudioManager>.Instance.EnemyAttack();
    }

    /// <summary>
    /// Forwards to every score detector.
    /// </summary>
    public void SetBlockReactiveAndBlockStateDelay()
    {
        for (int i = 0; i < scoreDetectors.Length; i++)
        {
            scoreDetectors[i].SetBlockReactiveAndBlockState();
        }
    }

    //粒子
    public void ScoreParticleShow(Vector3 position)
    {
        // A particle that is already playing is neither moved nor restarted, so a second hit
        // during the effect shows nothing new.
        if (!scoreParticle.isPlaying)
        {
            scoreParticle.transform.position = position;
            scoreParticle.Play();
        }
    }

    public void DefenceParticleShow()
    {
        if (!defenceParticle.isPlaying)
        {
            defenceParticle.Play();
        }
    }

    /// <summary>
    /// Each detector gets isOthersGetScore as the inverse of the argument.
    /// </summary>
    public void ScoreDetectorsSet(bool canGetScore)
    {
        if (canGetScore)
        {
            for (int i = 0; i < scoreDetectors.Length; i++)
            {
                scoreDetectors[i].isOthersGetScore = false;
            }
        }
        else
        {
            for (int i = 0; i < scoreDetectors.Length; i++)
            {
                scoreDetectors[i].isOthersGetScore = true;
            }
        }
    }

    /// <summary>
    /// The move states Retreat, MoveBack and MoveForward take the enemy row's MoveSpeed, and every
    /// other registered state takes AttackSpeed. Each also receives the model's x scale.
    /// </summary>
    private void SetEnemyProperty()
    {
        float scale = transform.localScale.x;
        CSV_Enemy enemyInfo = CSVManager.Instance.CSV_EnemyDic[enemyID];
        float attackSpeed = enemyInfo.AttackSpeed;
        float moveSpeed = enemyInfo.MoveSpeed;

        foreach (var pair in stateDic)
        {
            if (pair.Key == "Retreat" || pair.Key == "MoveBack" || pair.Key == "MoveForward")
            {
                pair.Value.SetAnimationSpeed(moveSpeed, scale);
            }
            else
            {
                pair.Value.SetAnimationSpeed(attackSpeed, scale);
            }
        }
    }

    public void InitiateAIData()
    {
        playerTransform = playerController.transform;

        if (PlayerPrefsManager.NewbieGuide_1)
        {
            enemyID = 99;
        }
        else if (PlayerPrefsManager.NewbieGuide_2)
        {
            enemyID = 100;
        }
        else if (GameData.gameMode != GameMode.Ranking)
        {
            // Level 6 picks its enemy by round: rounds 1 to 3 use EnemyID entries 5 to 7, and any
            // other round leaves enemyID unchanged. Other levels index by level minus one, so
            // level 2 uses EnemyID[1], truncated from float to int.
            if (GameData.Level == 6)
            {
                int roundNumber = Singleton<MVC_MainController>.Instance.GetModel<FightModel>("FightUI").curRound;
                switch (roundNumber)
                {
                    case 1:
                        enemyID = (int)CSVManager.Instance.CSV_CityDic[GameData.CurCityID].EnemyID[5];
                        break;
                    case 2:
                        enemyID = (int)CSVManager.Instance.CSV_CityDic[GameData.CurCityID].EnemyID[6];
                        break;
                    case 3:
                        enemyID = (int)CSVManager.Instance.CSV_CityDic[GameData.CurCityID].EnemyID[7];
                        break;
                    default:
                        break;
                }
            }
            else
                enemyID = (int)CSVManager.Instance.CSV_CityDic[GameData.CurCityID].EnemyID[GameData.Level - 1];
        }
        else
        {
            enemyID = CSVManager.Instance.CSV_RankingDic[GameData.rankingLevel].EnemyID;
        }

        // The enemy row links to its behaviour and skill-group rows; a missing key throws from the
        // dictionary lookup.
        CSV_Enemy enemyInfo = CSVManager.Instance.CSV_EnemyDic[enemyID];

        behaviorID = enemyInfo.AIBehavior;
        curBehavior = CSVManager.Instance.CSV_AIBehaviorDic[behaviorID];
        skillData = CSVManager.Instance.CSV_SkillGroupDic[enemyInfo.SkillGroup];

        // Speeds are applied only after the rows are known, so calling InitiateAIData again
        // re-tunes every state.
        SetEnemyProperty();
    }

    /// <summary>
    /// Gates starting an attack. It always allows one when canWin is true; otherwise only while the
    /// enemy score is 0 or 1.
    /// </summary>
    private bool CanGetScore()
    {
        if (canWin)
        {
            return true;
        }
        else if ((PlayerPrefsManager.NewbieGuide_1 ? newbieModel.EnemyScore : fightModel.EnemyScore) < 2)
        {
            return true;
        }
        return false;
    }

    private void EnemyAI()
    {
        // Priority: a block reaction wins and clears all timers, and a pending wind-up blocks
        // every other decision until the attack is committed.
        if (BlockControll())
        {
            ResetAIData();
            return;
        }
        else if (curAttackTime > 0)
        {
            AttackControll();
            return;
        }

        float distance = DistanceCalculate();
        // Leaving attack range ends the cooldown at once, so re-entering range allows an immediate
        // roll.
        if (distance > curBehavior.AttackRange && !attackIntervalOver)
        {
            attackIntervalTime = 0;
            attackIntervalOver = true;
        }
        // In range, free and off cooldown, the enemy rolls WeightSkillAction; on success it stops
        // in Idle, draws a wind-up and starts counting. The cooldown starts even when the roll
        // fails.
        if (distance < curBehavior.AttackRange && IsNormalState() && attackIntervalOver)
        {
            if (UnityEngine.Random.value < curBehavior.WeightSkillAction && CanGetScore())
            {
                curEnumState = CharactorState.Idle;
                ChangeState(stateDic["Idle"]);
                attackInterval = UnityEngine.Random.Range(curBehavior.FindEnemyTimeRange[0], curBehavior.FindEnemyTimeRange[1]);
                curMoveTime = 0;
                curIdleTime = 0;
                AttackControll();
            }
            attackIntervalOver = false;
            return;
        }
        else if (!attackIntervalOver)
        {
            // The cooldown ends on the first step after the counter exceeds AttackIntervalTime.
            if (attackIntervalTime > curBehavior.AttackIntervalTime)
            {
                attackIntervalTime = 0;
                attackIntervalOver = true;
            }
            else
            {
                // Time.deltaTime read inside FixedUpdate is the fixed step, so all AI counters
                // advance by that amount per call.
                attackIntervalTime += Time.deltaTime;
            }
        }

        // A running move or idle is continued; a new one is chosen only when both counters are 0
        // and the state is normal.
        if (curMoveTime > 0)
        {
            MoveControll();
            return;
        }
        else if (curIdleTime > 0)
        {
            IdleControll();
            return;
        }
        else if (IsNormalState())
        {
            ChoiceIdleOrMove(distance);
            return;
        }
    }

    /// <summary>
    /// Clears every AI timer and the pending player-attack flag, leaving the cooldown over, so the
    /// next step makes a fresh decision.
    /// </summary>
    public void ResetAIData()
    {
        isPlayerAttack = false;
        curAttackTime = 0;
        curMoveTime = 0;
        curIdleTime = 0;
        attackIntervalTime = 0;
        attackIntervalOver = true;
    }

    private void ChoiceIdleOrMove(float distance)
    {
        // During the first guide no idle or move is ever started here.
        if (PlayerPrefsManager.NewbieGuide_1)
        {
            return;
        }

        // The idle weight is a parabola in distance: 0.1 at 0, 0.45 at 2, above 1 from about 3.2
        // up to 3.5 (the enemy always idles there), 0.65 at 3.5 and 0.1 at 6.
        float weightIdle;
        if (distance < 3.5f)
        {
            weightIdle = 0.088f * distance * distance + 0.1f;
        }
        else
        {
            weightIdle = 0.088f * (6 - distance) * (6 - distance) + 0.1f;
        }

        if (UnityEngine.Random.value > weightIdle)
        {
            moveRandomTime = UnityEngine.Random.Range(curBehavior.MoveRandomRange[0], curBehavior.MoveRandomRange[1]);
            // The chance to step forward is distance/6; at distance 3 it is 0.5.
            float moveForwardChance = distance / 6;
            if (UnityEngine.Random.value < moveForwardChance)//前移
            {
                curEnumState = CharactorState.MoveFoward;
                ChangeState(stateDic["MoveForward"]);
            }
            else//后移
            {
                curEnumState = CharactorState.MoveBack;
                ChangeState(stateDic["MoveBack"]);
            }
            // One call here makes the counter positive, so later steps resume the move through
            // EnemyAI.
            MoveControll();
        }
        else
        {
            idleRandomTime = UnityEngine.Random.Range(curBehavior.IdleTimeRange[0], curBehavior.IdleTimeRange[1]);
            IdleControll();
        }
    }

    /// <summary>
    /// Idling changes no state; it only holds off new move choices until curIdleTime passes
    /// idleRandomTime. An in-range attack roll is still checked first.
    /// </summary>
    private void IdleControll()
    {
        if (curIdleTime > idleRandomTime)
        {
            curIdleTime = 0;
        }
        else
        {
            curIdleTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// A move ends only when its time is up and the state is normal, and then it drops back to
    /// Idle.
    /// </summary>
    private void MoveControll()
    {
        if (curMoveTime > moveRandomTime && IsNormalState())
        {
            ChangeState(stateDic["Idle"]);
            curEnumState = CharactorState.Idle;
            curMoveTime = 0;
        }
        else
        {
            curMoveTime += Time.deltaTime;
        }
    }

    private float DistanceCalculate()
    {
        return Vector3.Distance(playerTransform.position, transform.position);
    }

    /// <summary>
    /// Counts the wind-up; once it passes attackInterval, the attack is committed and curAttackTime
    /// returns to 0.
    /// </summary>
    private void AttackControll()
    {
        if (curAttackTime > attackInterval)
        {
            AttackMethodCommit();
        }
        else
        {
            curAttackTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Skill_1 is chosen with probability SkillWeight_1 and labelled Attack; otherwise Skill_2 is
    /// chosen and labelled Skill. A weight of 0.7, for example, gives Skill_1 70% of the time.
    /// Skill names must be keys of stateDic.
    /// </summary>
    private void AttackMethodCommit()
    {
        if (UnityEngine.Random.value < skillData.SkillWeight_1)
        {
            ChangeState(stateDic[skillData.Skill_1]);
            curEnumState = CharactorState.Attack;
        }
        else
        {
            ChangeState(stateDic[skillData.Skill_2]);
            curEnumState = CharactorState.Skill;
        }
        curAttackTime = 0;
    }

    private bool BlockControll()
    {
        if (canChangeBlockState())
        {
            curEnumState = CharactorState.Block;
            ChangeState(stateDic[skillData.Skill_3]);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Blocks with probability SkillWeight_3, but only while idle or moving in a state that can
    /// change; otherwise that player attack is dropped for blocking.
    /// </summary>
    private bool canChangeBlockState()
    {
        if (isPlayerAttack)
        {
            if (IsNormalState() && UnityEngine.Random.value < skillData.SkillWeight_3)
            {
                isPlayerAttack = false;
                return true;
            }
            isPlayerAttack = false;
            return false;
        }
        return false;
    }

    private void StateChanger()
    {
        switch (curEnumState)
        {
            // Attack, skill and block end as soon as their state reports canChangeState; Idle and
            // the move states are left to the AI.
            case CharactorState.Attack:
                if (curState.canChangeState)
                {
                    preventAttackMore = true;
                    BackToNormalState();
                }
                break;
            case CharactorState.Skill:
                if (curState.canChangeState)
                {
                    preventAttackMore = true;
                    BackToNormalState();
                }
                break;
            case CharactorState.Idle:
                break;
            case CharactorState.MoveFoward:
                break;
            case CharactorState.MoveBack:
                break;
            case CharactorState.Block:
                if (curState.canChangeState)
                {
                    BackToNormalState();
                }
                break;
            case CharactorState.JumpBack:
                if (curState.canChangeState)
                {
                    // Unblocked jump back: check whether the game is done, pause the AI outside
                    // Time mode, and raise canReset.
                    if (!isBlockJumpBack)
                    {
                        SetJudgmentUntillJumpBack();

                        if (GameData.gameMode != GameMode.Time)
                        {
                            enemyWait = true;
                        }

                        DelayReset(true);
                    }
                    else
                    {
                        // A blocked jump back returns to fighting without raising canReset.
                        DelayReset(false);
                        (stateDic["Idle"] as IdleState).isBlockJumpBack = true;//JumpBack被阻挡，进入Idle给玩家添加分数
                    }

                    preventAttackMore = true;
                    BackToNormalState();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// When the current rule reports the game done, the enemy waits and judgment records that the
    /// jump back has happened.
    /// </summary>
    private void SetJudgmentUntillJumpBack()
    {
        bool isLose;
        if (judgment != null && judgment.curRule.IsGameDone(out isLose))
        {
            enemyWait = true;
            judgment.hasJumpBack = true;
        }
    }

    /// <summary>
    /// Reopens scoring and returns to Idle.
    /// </summary>
    public void BackToNormalState()
    {
        canGetScore = true;
        curEnumState = CharactorState.Idle;
        ChangeState(stateDic["Idle"]);
    }

    /// <summary>
    /// Returns to bornPoint in Idle with all flags and timers cleared. It then disables the
    /// component, which stops FixedUpdate until OnEnable re-arms it, and makes the body dynamic
    /// again after a jump back.
    /// </summary>
    public void ResetCharactor()//重置
    {
        gameObject.transform.position = bornPoint;
        curEnumState = CharactorState.Idle;
        ChangeState(stateDic["Idle"]);
        prepareJumpBack = false;
        preventAttackMore = true;
        enemyWait = false;
        ResetAIData();
        enabled = false;
        rigidbody.isKinematic = false;
    }

    public void SetPrepareJumpBackAndIsBlock(bool prepareJumpBack, bool isBlockJumpBack)
    {
        this.prepareJumpBack = prepareJumpBack;
        this.isBlockJumpBack = isBlockJumpBack;
    }

    private void SetJumpBackState()
    {
        if (prepareJumpBack)
        {
            // A blocked jump back waits, step by step, until the current state can be interrupted.
            if (isBlockJumpBack)
            {
                if (curState.canChangeState)
                {
                    curEnumState = CharactorState.JumpBack;
                    ChangeState(stateDic["BeAttacked"]);
                    prepareJumpBack = false;
                }
            }
            else if (curEnumState == CharactorState.Idle)
            {
                // An unblocked jump back starts only from Idle and sends the player into
                // BeAttacked too. Outside Time mode both bodies become kinematic, which also keeps
                // VelocityLimit off them.
                curEnumState = CharactorState.JumpBack;
                ChangeState(stateDic["BeAttacked"]);
                ResetAIData();

                playerController.curEnumState = CharactorState.JumpBack;
                playerController.ChangeState(playerController.stateDic["BeAttacked"]);
                if (GameData.gameMode != GameMode.Time)
                {
                    rigidbody.isKinematic = true;
                    playerController.rigidbody.isKinematic = true;
                }

                prepareJumpBack = false;
            }
        }
    }

    #region ResetCharactor
    //在 JumpBack 后，禁用角色

    private void DelayReset(bool isSetReset)
    {
        // Runs immediately when the jump back ends. It reopens the detectors for scoring and
        // raises canReset only when asked.
        ScoreDetectorsSet(true);

        if (isSetReset)
        {
            canReset = true;
        }
        canGetScore = true;
        preventAttackMore = true;
    }
    #endregion

    /// <summary>
    /// Position changes come from transform moves such as the attack states' Translate, so any
    /// rigidbody velocity is wiped every step while the body is dynamic.
    /// </summary>
    private void VelocityLimit()
    {
        if (!rigidbody.isKinematic)
        {
            if (m_RigidBody.velocity != Vector3.zero)
            {
                m_RigidBody.velocity = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Normal means Idle, MoveFoward or MoveBack with a state that reports canChangeState; attack,
    /// skill, block and jump back never count.
    /// </summary>
    private bool IsNormalState()
    {
        if (curEnumState == CharactorState.MoveFoward && curState.canChangeState)
        {
            return true;
        }
        if (curEnumState == CharactorState.MoveBack && curState.canChangeState)
        {
            return true;
        }
        if (curEnumState == CharactorState.Idle && curState.canChangeState)
        {
            return true;
        }
        return false;
    }

    //BeHitState
    public void GetScore()
    {
        // Adds one point to the active model, redraws the score and flashes the lamp.
        if (PlayerPrefsManager.NewbieGuide_1)
        {
            newbieModel.EnemyScore++;
            ScoreShow.ScoreChange(newbieModel.EnemyScore, enemyScoreMaterial);
        }
        else
        {
            fightModel.EnemyScore++;
            ScoreShow.ScoreChange(fightModel.EnemyScore, enemyScoreMaterial);
        }
        StartCoroutine(ScoreLampActive());
    }

    public Block_ReactiveState GetBlock_ReactiveState()
    {
        // The as-cast yields null if the state under that key is of another type.
        return stateDic["Block_Reactive"] as Block_ReactiveState;
    }

    public BlockState GetBlockState()
    {
        return stateDic["Block"] as BlockState;
    }

    //标志灯闪烁
    private IEnumerator ScoreLampActive()
    {
        // Red at 0.6 alpha for 0.8 s, then fully transparent; overlapping calls each clear the
        // colour at their own end.
        scoreLampMaterial.SetColor("_TintColor", new Color(1, 0, 0, 0.6f));
        yield return new WaitForSeconds(0.8f);
        scoreLampMaterial.SetColor("_TintColor", new Color(1, 0, 0, 0f));
    }

    private void RegistAllState()
    {
        ExtentionMethod.RegisterAllOfState(this, false);
    }
}
