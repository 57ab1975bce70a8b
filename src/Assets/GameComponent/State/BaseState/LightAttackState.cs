/*
 * A stationary quick attack timed on the LightAttack clip: it does not score before 0.14, scores
 * until 0.57, and becomes free to change after 0.6.
 */
using UnityEngine;

public class LightAttackState : BaseState {
	private Animation animation;
	public LightAttackState(){
	}
	public override void EnterState (){
		if (!animation.IsPlaying(AnimationEnum.LightAttack.ToString())) {
			animation.CrossFade(AnimationEnum.LightAttack.ToString(),GameData.AnimationCrossFadeTime);
		}
	}
	public override void ExitState (){
		canChangeState = false;
		canGetScore = false;
	}
	public override void ExcuteState(){
		float time = animation[AnimationEnum.LightAttack.ToString()].normalizedTime;
		if (time < 0.14) {//startF
			// If the clip is not playing this early, the state is released at once instead of
			// waiting for the later windows.
			if (animation.IsPlaying(AnimationEnum.LightAttack.ToString())) {
				canGetScore = false;
			}else{
				canChangeState = true;
			}
		} else if (time <0.57) {//executingF
			canGetScore = true;
		}else if(time > 0.6f){//recoverF
			canChangeState = true;
		}
	}
	public override void SetAnimationSpeed (float extraSpeed,float modelScale){
		// Only the clip speed changes; modelScale is unused because this state does not move the
		// character.
		animation[AnimationEnum.LightAttack.ToString()].speed = extraSpeed + 1;
	}
	protected override void InitiateStateName (){
		stateName = AnimationEnum.LightAttack.ToString();
	}
	public void InitiateData(Animation animation){
		this.animation = animation;
	}
}
