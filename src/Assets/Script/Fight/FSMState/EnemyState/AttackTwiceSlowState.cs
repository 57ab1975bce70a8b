/*
 * Slow double-attack state for player or enemy. It plays AttackTwiceSlow and slides the owner
 * along its facing axis by a curve scaled by moveSpeed. The clip's normalized time is split into
 * windows: scoring is open from 0.19 to 0.32 and from 0.61 to 0.81, and the state may be left from
 * 0.81 on. ExitState clears every flag, so each entry starts closed.
 */
using UnityEngine;

public class AttackTwiceSlowState : BaseState
{
    private Animation animation;
    private Transform transform;
    private bool isPlayer;

    private PlayerController playerController;
    private EnemyController enmeyController;

    private bool hasResetPreventAttackMore = false;
    private float moveSpeed = 1;

    public AttackTwiceSlowState() { }

    public void InitiateData(Animation animation, Transform transform, bool isPlayer, AnimationCurvesManager curves)
    {
        this.animation = animation;
        this.transform = transform;
        this.isPlayer = isPlayer;
        curve = curves.AttackTwiceSlow;
        if (isPlayer)
        {
            playerController = transform.GetComponent<PlayerController>();
        }
        else
        {
            enmeyController = transform.GetComponent<EnemyController>();
        }
    }

    public override void UpdateCurve(AnimationCurvesManager curves)
    {
        curve = curves.AttackTwiceSlow;
    }

    public override void EnterState()
    {
        if (!animation.IsPlaying(AnimationName.AttackTwiceSlow))
        {
            animation.CrossFade(AnimationName.AttackTwiceSlow, GameData.AnimationCrossFadeTime);
        }
    }
    public override void ExitState()
    {
        canChangeState = false;
        canGetScore = false;
        hasResetPreventAttackMore = false;
    }
    public override void ExcuteState()
    {
        float normalizedTime = animation[AnimationName.AttackTwiceSlow].normalizedTime;
        if (isPlayer)
        {
            transform.Translate(curve.Evaluate(normalizedTime) * moveSpeed * Vector3.right * Time.fixedDeltaTime);
        }
        else
        {
            transform.Translate(curve.Evaluate(normalizedTime) * moveSpeed * Vector3.left * Time.fixedDeltaTime);
        }

        // Before the first window nothing scores while the clip plays; if the clip has already
        // stopped, the state may be left.
        if (normalizedTime < 0.19f)
        {
            if (animation.IsPlaying(AnimationName.AttackTwiceSlow))
                canGetScore = false;
            else
                canChangeState = true;
        }
        else if (normalizedTime < 0.32f)
        {
            canGetScore = true;
        }
        else if (normalizedTime < 0.61f)
        {
            canGetScore = false;
        }
        else if (normalizedTime < 0.81f)
        {
            // At the second window the owner's preventAttackMore is set true once per entry; the
            // flag keeps it from repeating on every step of the window.
            if (!hasResetPreventAttackMore)
            {
                hasResetPreventAttackMore = true;

                if (isPlayer)
                {
                    if (playerController) playerController.preventAttackMore = true;
                }
                else
                    enmeyController.preventAttackMore = true;
            }
            canGetScore = true;
        }
        else
        {
            // canGetScore is not cleared here, so it stays as the last window left it until
            // ExitState.
            canChangeState = true;
        }
    }

    public override void SetAnimationSpeed(float extraSpeed, float modelScale)
    {
        animation[AnimationName.AttackTwiceSlow].speed = extraSpeed + 1;
        moveSpeed = (extraSpeed + 1) * modelScale;
    }

    protected override void InitiateStateName()
    {
        stateName = AnimationName.AttackTwiceSlow;
    }
}
