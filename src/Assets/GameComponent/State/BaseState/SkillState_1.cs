/*
 * Plays the AttackBig clip as a lunge. The character moves along a curve until 0.78 normalized
 * time and scores from 0.53, and the state may end after 0.78 or whenever the clip is not playing.
 */
using UnityEngine;

public class SkillState_1 : BaseState {
	private Animation animation;
	private Transform transform;

	private bool isPlayer;
	//移动到
	private float MoveLastNormalizedTime = 0.78f;
	private float AttackNormalizedTime = 0.53f;

	private float moveSpeed=1;

	public SkillState_1(){

	}
	public override void EnterState (){
		if (!animation.IsPlaying(AnimationName.AttackBig)) {
			animation.CrossFade(AnimationName.AttackBig,GameData.AnimationCrossFadeTime);
		}
	}
	public override void ExitState (){
		canChangeState = false;
		canGetScore = false;
	}
	public override void ExcuteState(){
		float time = animation[AnimationName.AttackBig].normalizedTime;
		// Movement stops at 0.78, and the state becomes changeable from then on.
		if (time < MoveLastNormalizedTime) {
			if (animation.IsPlaying(AnimationName.AttackBig)) {
				if (isPlayer) {
					transform.Translate(Vector3.right * curve.Evaluate(time)* moveSpeed *Time.fixedDeltaTime,Space.World);
				}else if(!isPlayer){
					transform.Translate(Vector3.left * curve.Evaluate(time)* moveSpeed *Time.fixedDeltaTime,Space.World);
				}
			}else{
				canChangeState = true;
			}
		}else{
			canChangeState = true;
		}
		// This check sits outside the movement branch, so scoring stays on from 0.53 until
		// ExitState and overlaps the change window.
		if (time > AttackNormalizedTime) {
			canGetScore = true;
		}
	}
	public override void SetAnimationSpeed (float extraSpeed,float modelScale){
		moveSpeed = (extraSpeed +1)*modelScale;
		// extraSpeed 1 and modelScale 1 give a clip speed of 2 and a moveSpeed of 2.
		animation[AnimationName.AttackBig].speed = extraSpeed + 1;
	}
	protected override void InitiateStateName (){
		stateName = AnimationName.AttackBig;
	}
	public void InitiateData(Animation animation,Transform trans,bool isPlayer,AnimationCurvesManager curves){
		this.animation = animation;
		transform = trans;
		this.isPlayer = isPlayer;
		curve = curves.AttackBig;
	}
	public override void UpdateCurve (AnimationCurvesManager curves){
		curve = curves.AttackBig;
	}
}
