/*
 * Plays the BrokenAttack clip and moves the character along a curve scaled by moveSpeed, rightward
 * for players and leftward otherwise. Normalized time sets a scoring window and an end point, and
 * ExitState clears both flags.
 */
using UnityEngine;

public class BrokenAttackState : BaseState {
	private Animation animation;
	private Transform transform;

	private bool isPlayer;
	private float moveSpeed = 1;

	public BrokenAttackState(){
	}
	public void InitiateData (Animation animation,Transform transform,bool isPlayer,AnimationCurvesManager curves){
		this.animation = animation;
		this.transform = transform;
		this.isPlayer = isPlayer;
		curve = curves. BrokenAttack;
	}
	public override void UpdateCurve (AnimationCurvesManager curves){
		curve = curves.BrokenAttack;
	}
	public override void EnterState (){
		if (!animation.IsPlaying(AnimationEnum.BrokenAttack.ToString())) {
			animation.CrossFade(AnimationEnum.BrokenAttack.ToString(),GameData.AnimationCrossFadeTime);
		}
	}
	public override void ExitState (){
		canChangeState = false;
		canGetScore =false;
	}
	public override void ExcuteState(){
		float time = animation[AnimationEnum.BrokenAttack.ToString()].normalizedTime;
		if (isPlayer) {
			transform.Translate(curve.Evaluate(time) * moveSpeed *Vector3.right * Time.fixedDeltaTime,Space.World);
		}else{
			transform.Translate(curve.Evaluate(time) * moveSpeed *Vector3.left * Time.fixedDeltaTime,Space.World);
		}
		// Scores between 0.43 and 0.71; otherwise the state may end once the clip stops or passes
		// 0.9. Nothing here resets canGetScore after 0.71, so it stays true until ExitState.
		if (time >0.43f && animation[AnimationEnum.BrokenAttack.ToString()].normalizedTime <0.71f) {
			canGetScore = true;
		}else if(!animation.IsPlaying(AnimationEnum.BrokenAttack.ToString())||time > 0.9f){
			canChangeState = true;
		}
	}
	public override void SetAnimationSpeed (float extraSpeed,float modelScale){
		animation[AnimationEnum.BrokenAttack.ToString()].speed = extraSpeed + 1;
		// The speed factor times the model scale: extraSpeed 0 and scale 1 give 1, and extraSpeed
		// 1 with scale 0.5 also gives 1.
		moveSpeed =(extraSpeed + 1) * modelScale;
	}
	protected override void InitiateStateName (){
		stateName = AnimationEnum.BrokenAttack.ToString();
	}
}
