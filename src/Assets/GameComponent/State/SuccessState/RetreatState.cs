/*
 * Plays the Retreat clip and slides the character backward along a curve (leftward for players,
 * rightward otherwise). The state may end once the clip stops or passes 0.9 normalized time.
 */
using UnityEngine;

public class RetreatState : BaseState {
	private Animation animation;
	private Transform transform;
	private bool isPlayer;

	//retreat反应动画转换点
	private float changeNormalizedTime = 0.9f;
	private float moveSpeed=1;
	public RetreatState(){
	}
	//在这修改状态
	public override void ExcuteState(){
		float time = animation[AnimationEnum.Retreat.ToString()].normalizedTime;
		if (isPlayer) {
			transform.Translate(curve.Evaluate(time)*moveSpeed*Vector3.left* Time.fixedDeltaTime,Space.World);
		}else{
			transform.Translate(curve.Evaluate(time)*moveSpeed*Vector3.right * Time.fixedDeltaTime,Space.World);
		}
		if (!animation.IsPlaying(AnimationEnum.Retreat.ToString()) || time > changeNormalizedTime) {
			canChangeState = true;
		}
	}
	public override void EnterState (){
		// Not restarted if already playing, so re-entering keeps the clip's progress.
		if (!animation.IsPlaying(AnimationEnum.Retreat.ToString())) {
			animation.CrossFade(AnimationEnum.Retreat.ToString(),GameData.AnimationCrossFadeTime);
		}
	}
	public override void ExitState (){
		canChangeState = false;
		// base.ExitState is empty; only canChangeState needs clearing, since this state sets no
		// other flag.
		base.ExitState ();
	}
	public void InitiateData (Animation animation,Transform trans,bool isPlayer,AnimationCurvesManager curves){
		this.animation = animation;
		transform = trans;
		this.isPlayer = isPlayer;
		curve = curves.Retreat;
	}
	public override void SetAnimationSpeed (float extraSpeed,float modelScale){
		// extraSpeed 0.5 and modelScale 1 give a moveSpeed of 1.5 and a clip speed of 1.5.
		moveSpeed = (extraSpeed + 1)* modelScale;
		animation[AnimationEnum.Retreat.ToString()].speed = extraSpeed + 1;
	}
	public override void UpdateCurve (AnimationCurvesManager curves){
		curve = curves.Retreat;
	}
	protected override void InitiateStateName (){
		stateName = AnimationEnum.Retreat.ToString();
	}
}
