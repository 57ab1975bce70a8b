/*
 * Small-attack state shared by player and enemy. It plays AttackSmall and, on each execute step,
 * slides the owner along its facing axis (right for the player, left for the enemy) by a curve
 * sampled at the clip's normalized time. Scoring opens past 0.35 of the clip, and the state may be
 * left past 0.7 or when the clip stops. ExitState closes both flags. InitiateData must run before
 * EnterState.
 */
using UnityEngine;

public class AttackState_1 : BaseState
{
    private Animation animation;
    private Transform transform;
    private bool isPlayer;
    private float moveEndNormalizedTime = 0.35f;
    private float moveSpeed = 1f;

    public AttackState_1() { }

    public override void EnterState()
    {
        if (!animation.IsPlaying(AnimationName.AttackSmall))
        {
            animation.CrossFade(AnimationName.AttackSmall, GameData.AnimationCrossFadeTime);
        }
    }
    public override void ExitState()
    {
        canChangeState = false;
        canGetScore = false;
    }
    public override void ExcuteState()
    {
        float normalizedTime = animation[AnimationName.AttackSmall].normalizedTime;
        if (isPlayer)
        {
            transform.Translate(Vector3.right * curve.Evaluate(normalizedTime) * moveSpeed * Time.fixedDeltaTime);
        }
        else if (!isPlayer)
        {
            transform.Translate(Vector3.left * curve.Evaluate(normalizedTime) * moveSpeed * Time.fixedDeltaTime);
        }

        if (!animation.IsPlaying(AnimationName.AttackSmall) || normalizedTime > 0.7f)
        {
            canChangeState = true;
        }
        else if (normalizedTime > moveEndNormalizedTime)
        {
            canGetScore = true;
        }
    }
    protected override void InitiateStateName()
    {
        stateName = AnimationName.AttackSmall;
    }

    /// <summary>
    /// The speed factor is 1 plus the table's extra speed; extra 0.5 at scale 2 gives a 1.5× clip
    /// and a move factor of 3.
    /// </summary>
    public override void SetAnimationSpeed(float extraSpeed, float modelScale)
    {
        animation[AnimationName.AttackSmall].speed = extraSpeed + 1;
        moveSpeed = (extraSpeed + 1) * modelScale;
    }

    public void InitiateData(Animation animation, Transform trans, bool isPlayer, AnimationCurvesManager curves)
    {
        this.animation = animation;
        this.transform = trans;
        this.isPlayer = isPlayer;
        curve = curves.AttackSmall;
    }

    public override void UpdateCurve(AnimationCurvesManager curves)
    {
        curve = curves.AttackSmall;
    }
}
