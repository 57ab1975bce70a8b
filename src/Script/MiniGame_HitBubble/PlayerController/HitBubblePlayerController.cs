/*
 * Drives the mini-game character through the FSM base. UI button callbacks record press flags and
 * switch into move or attack states. Each FixedUpdate, after the base step, StateChange returns
 * finished states to Idle or starts a move while a button is still held. curEnumState mirrors the
 * active state so the callbacks and StateChange can decide without inspecting the state object,
 * and it is set alongside each ChangeState. At game end, WinAnimationChange plays Win or Lose and
 * IsWinAnimationDone is polled until that clip finishes.
 */
using UnityEngine;

public class HitBubblePlayerController : FSMController
{
    /// <summary>
    /// Must stay in step with every ChangeState, because each decision below reads it.
    /// </summary>
    public CharactorState curEnumState = CharactorState.Idle;

    /// <summary>
    /// Held flags from the latest callbacks. StateChange reads them to start or end moves.
    /// </summary>
    private bool isMoveFoward;
    private bool isMoveBack;
    private MoveFowardState moveFowardState;
    private MoveBackState moveBackState;
    private Rigidbody myRigidBody;
    private bool isWin;

    #region UI事件相关函数
    /// <summary>
    /// A press while moving in either direction or in a ready Idle switches to MoveBack. A release
    /// only clears the state's own flag when MoveBack is active.
    /// </summary>
    public void MoveBackMethod(bool isPressed)
    {
        if(CanClickMove()&&isPressed)
        {
            curEnumState = CharactorState.MoveBack;
            ChangeState(moveBackState);
        }

        if(curEnumState == CharactorState.MoveBack && isPressed == false)
        {
            moveBackState.isPressed = false;
        }

        isMoveBack = isPressed;
    }

    /// <summary>
    /// Mirror of MoveBackMethod for the forward direction and state.
    /// </summary>
    public void MoveFowardMethod(bool isPressed)
    {
        if(CanClickMove() && isPressed)
        {
            curEnumState = CharactorState.MoveFoward;
            ChangeState(moveFowardState);
        }

        if (curEnumState == CharactorState.MoveFoward && isPressed == false)
        {
            moveFowardState.isPressed = false;
        }
        isMoveFoward = isPressed;
    }

    /// <summary>
    /// Attacks start only from a move or from an Idle whose state allows changing.
    /// </summary>
    public void AttackMethod(bool isPressed)
    {
        if(isPressed && IsNormalState())
        {
            curEnumState = CharactorState.Attack;
            ChangeState(stateDic["AttackSmall"]);
        }
    }
    #endregion
    private void Start()
    {
        // States must be registered before InitiateData and SetPlayerProperty read stateDic.
        this.RegisterAllOfState(true);
        InitiateData();
        SetPlayerProperty();
    }

    /// <summary>
    /// Order: the base FSM step, then the transitions, then the velocity is cleared.
    /// </summary>
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        StateChange();
        VelocityLimit();
    }

    /// <summary>
    /// 统一设置状态动画的播放速度，并且根据地形设置相应速度倍数（百分比）
    /// </summary>
    private void SetPlayerProperty()
    {
        //设置地形相关（只减速）
        float scale = transform.localScale.x ;
        //设置角色相关
        float attackSpeed = 0.3f;
        float moveSpeed = 0.3f;

        // The keys "Retreat", "MoveBack" and "MoveForward" get moveSpeed and all others get
        // attackSpeed. Both are 0.3, so only changing one of them makes a difference.
        foreach (string key in stateDic.Keys)
        {
            if (key == "Retreat" || key == "MoveBack"||key == "MoveForward")
            {
                stateDic[key].SetAnimationSpeed(moveSpeed, scale);
            }
            else
            {
                stateDic[key].SetAnimationSpeed(attackSpeed, scale);
            }
        }
    }

    #region 动画中调用的方法
    public void PlayMoveBigEffect()
    {
        MonoSingleton<AudioManager>.Instance.PlayerMove(true);
    }

    public void PlayMoveSmallEffect()
    {
        MonoSingleton<AudioManager>.Instance.PlayerMove(false);
    }

    public void PlayAttackEffect()
    {
        MonoSingleton<AudioManager>.Instance.PlayerAttack();
    }
    #endregion

    #region 辅助功能
    /// <summary>
    /// True while moving, or while idle in a state that allows changing.
    /// </summary>
    private bool IsNormalState()
    {
        if (curEnumState == CharactorState.MoveFoward)
        {
            return true;
        }
        else if (curEnumState == CharactorState.MoveBack)
        {
            return true;
        }
        else if (curEnumState == CharactorState.Idle && curState.canChangeState)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same conditions as IsNormalState, used to gate move presses.
    /// </summary>
    private bool CanClickMove()
    {
        if (curEnumState == CharactorState.MoveFoward)
        {
            return true;
        }
        else if (curEnumState == CharactorState.MoveBack)
        {
            return true;
        }
        else if (curEnumState == CharactorState.Idle && curState.canChangeState)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Attack returns to Idle as soon as its state allows. A move returns to Idle once its button
    /// is released. From Idle, forward is chosen over back when both are held.
    /// </summary>
    private void StateChange()
    {
        switch (curEnumState)
        {
            case CharactorState.Attack:
                if (curState.canChangeState)
                {
                    BackToIdelState();
                }
                break;
            case CharactorState.MoveFoward:
                if (curState.canChangeState)
                {
                    if(!isMoveFoward)
                    {
                        BackToIdelState();
                    }
                }
                break;
            case CharactorState.MoveBack:
                if (curState.canChangeState)
                {
                    if(!isMoveBack)
                    {
                        BackToIdelState();
                    }
                }
                break;
            case CharactorState.Idle:
                if(curState.canChangeState && isMoveFoward && curEnumState != CharactorState.MoveFoward)
                {
                    curEnumState = CharactorState.MoveFoward;
                    ChangeState(stateDic["MoveForward"]);
                }
                else if(curState.canChangeState && isMoveBack && curEnumState != CharactorState.MoveBack)
                {
                    curEnumState = CharactorState.MoveBack;
                    ChangeState(stateDic["MoveBack"]);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Used by every path back to Idle, so the enum and the state stay matched.
    /// </summary>
    private void BackToIdelState()
    {
        ChangeState(stateDic["Idle"]);
        curEnumState = CharactorState.Idle;
    }
    #endregion

    #region 清理游戏时的胜利或失败状态
    /// <summary>
    /// Crossfades over 0.2 s. isWin is stored so IsWinAnimationDone checks the clip that was
    /// played.
    /// </summary>
    public void WinAnimationChange(bool isWin)
    {
        if(isWin)
        {
            animation.CrossFade("Win", 0.2f);
        }
        else
        {
            animation.CrossFade("Lose", 0.2f);
        }
        this.isWin = isWin;
    }
   

    public bool IsWinAnimationDone
    {
        get
        {
            // A normalized time of 0 or above 0.9 counts as done. Example: 0.95 returns true and
            // 0.5 returns false.
            string animationClipName = isWin ? "Win" : "Lose";
            float curTime = animation[animationClipName].normalizedTime;
            return (curTime == 0) || (curTime > 0.9f);
        }
       
    }
    #endregion

    /// <summary>
    /// 速度限制
    /// </summary>
    private void VelocityLimit()
    {
        // Clears any velocity the rigidbody picked up each physics step.
        myRigidBody.velocity = Vector3.zero;
    }
    private void InitiateData()
    {
        // The `as` casts yield null if the registered states are of another type.
        moveFowardState = stateDic["MoveForward"] as MoveFowardState;
        moveBackState = stateDic["MoveBack"] as MoveBackState;
        myRigidBody = GetComponent<Rigidbody>();
    }
}
