/*
 * Plays the BeAttacked clip as a knock-back. The character cannot be hit, slides backward along a
 * curve (leftward for players, rightward otherwise), and may leave at 0.8 normalized time or when
 * the clip stops.
 */
using UnityEngine;

public class JumpBackState : BaseState {
	private Animation animation;
	private Transform transform;
	private bool isPlayer;
	//运动的速度和人物朝向有关
	private float moveFactor;

	//跳动到反转动画完成的一半处
	private float crossFadeTime = 0.8f;
	public JumpBackState(){
	}
	public override void ExcuteState(){
		float time = animation[AnimationEnum.BeAttacked.ToString()].normalizedTime;

		if (isPlayer) {
			transform.Translate(Vector3.left * curve.Evaluate(time) * moveFactor* Time.fixedDeltaTime,Space.World);
		}else{
			transform.Translate(Vector3.right * curve.Evaluate(time) * moveFactor* Time.fixedDeltaTime,Space.World);
		}
		if (!animation.IsPlaying(AnimationEnum.BeAttacked.ToString())|| time > crossFadeTime) {
			canChangeState = true;
		}

	}
	public override void EnterState (){
		canBeHit = false;
		animation.CrossFade(AnimationEnum.BeAttacked.ToString(),0.1f);
	}
	public override void ExitState (){
		canBeHit = true;
		canChangeState = false;
	}
	protected override void InitiateStateName (){
		stateName = AnimationEnum.BeAttacked.ToString();
	}
	public void InitiateData(Animation anima,Transform trans,bool isPlayer,AnimationCurvesManager curves){
		animation = anima;
		transform = trans;
		this.isPlayer = isPlayer;
		curve = curves.BeAttacked;
		// Sampled once here, so slide distance scales with the model's x scale at setup time;
		// UpdateCurve does not refresh it.
		moveFactor = transform.localScale.x;
	}
	public override void UpdateCurve (AnimationCurvesManager curves){
		curve = curves.BeAttacked;
	}
}
