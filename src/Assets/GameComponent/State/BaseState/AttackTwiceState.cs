/*
 * Drives a two-hit attack from the AttackTwice clip's normalized time, read every fixed step. That
 * time moves the character along a curve, rightward for players and leftward otherwise, and opens
 * the flags a controller polls. ExitState clears every flag for the next use.
 */
using UnityEngine;

public class AttackTwiceState : BaseState {
	private Animation animation;
	private Transform transform;

	private bool isPlayer;
	private float moveSpeed=1;

	private bool hasResetPreventAttackMore;
	private PlayerController playerController;
	private EnemyController enmeyController;

	public AttackTwiceState(){
	}
	/// <summary>
	/// Must run before the first EnterState, because every other method reads animation and
	/// transform.
	/// </summary>
	public void InitiateData (Animation animation,Transform transform,bool isPlayer,AnimationCurvesManager curves){
		this.animation = animation;
		this.transform = transform;
		this.isPlayer = isPlayer;
		//curve设置为攻击时的curve
		curve = curves.AttackTwice; 
		if (isPlayer) {
			playerController = transform.GetComponent<PlayerController>();
		}else{
			enmeyController = transform.GetComponent<EnemyController>();
		}

	}
	public override void UpdateCurve (AnimationCurvesManager curves){
		curve = curves.AttackTwice;
	}
	public override void EnterState (){
		if (!animation.IsPlaying(AnimationEnum.AttackTwice.ToString())) {
			animation.CrossFade(AnimationEnum.AttackTwice.ToString(),GameData.AnimationCrossFadeTime);
		}
	}
	public override void ExitState (){
		canChangeState = false;
		canGetScore =false;
		hasResetPreventAttackMore = false;
	}
	public override void ExcuteState(){
		// Windows by normalized time: below 0.2 only a stopped clip allows a change; 0.2–0.32
		// scores; 0.32–0.59 does not; 0.59–0.82 scores again; from 0.82 the state may end.
		float time = animation[AnimationEnum.AttackTwice.ToString()].normalizedTime;

		if (isPlayer) {
			transform.Translate(curve.Evaluate(time) * moveSpeed *Vector3.right * Time.fixedDeltaTime,Space.World);
		}else{
			transform.Translate(curve.Evaluate(time) * moveSpeed *Vector3.left * Time.fixedDeltaTime,Space.World);
		}
		if (time <0.2f) {
			if (!animation.IsPlaying(AnimationEnum.AttackTwice.ToString())) {
				canChangeState = true;
			}
		}else if (time <0.32f) {
			canGetScore = true;
		}else if(time < 0.59f){
			canGetScore = false;
		}else if (time <0.82f) {
			// The flag makes preventAttackMore get set once per pass through the state instead of
			// on every step.
			if (!hasResetPreventAttackMore) {
				hasResetPreventAttackMore = true;
				if (isPlayer) {
					if (playerController!=null) {
						playerController.preventAttackMore = true;
					}
				}else{
					enmeyController.preventAttackMore = true;
				}
			}
			canGetScore = true;
		}else{
			canChangeState = true;
		}
	}
	public override void SetAnimationSpeed (float extraSpeed,float modelScale){
		animation[AnimationEnum.AttackTwice.ToString()].speed = extraSpeed + 1;
		// For extraSpeed 0.5 and modelScale 2, the clip plays at 1.5 and moveSpeed is 3, so travel
		// keeps pace with the faster clip.
		moveSpeed =(extraSpeed + 1) * modelScale;
	}

	protected override void InitiateStateName (){
		stateName = AnimationEnum.AttackTwice.ToString();
	}
}
