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
		if (!animation.IsPlaying("AttackBig")) {
			animation.CrossFade("AttackBig",0.2f);
		}
	}
	public override void ExitState (){
		canChangeState = false;
		canGetScore = false;
	}
	public override void ExcuteState(){
		float time = animation["AttackBig"].normalizedTime;
		if (time < MoveLastNormalizedTime) {
			if (animation.IsPlaying("AttackBig")) {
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
		if (time > AttackNormalizedTime) {
			canGetScore = true;
		}
	}
	public override void SetAnimationSpeed (float extraSpeed,float modelScale){
		moveSpeed = (extraSpeed +1)*modelScale;
		animation["AttackBig"].speed = extraSpeed + 1;
	}
	protected override void InitiateStateName (){
		stateName = "AttackBig";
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
