/*
 * Plays Idle and counts elapsed time to decide when the state may end; after a block jump-back the
 * wait is the shorter 0.3 seconds.
 */
using UnityEngine;

public class IdleState : BaseState {
	private Animation animation;
	private float time;
	//如果是bloickJumpback就需要大于idle时间，避免正确的出错了
	public bool isBlockJumpBack;
	private float blockTime =0.3f;

	public IdleState(){
	}
	public override void EnterState (){
		animation.CrossFade(AnimationEnum.Idle.ToString(),GameData.AnimationCrossFadeTime);
	}
	public override void ExitState (){
		canChangeState = false;
		// Reset on exit so each visit waits afresh, and isBlockJumpBack must be set again for
		// every visit.
		time = 0;
		isBlockJumpBack = false;
	}
	public override void ExcuteState(){
		time += Time.deltaTime;
		if (!isBlockJumpBack) {
			if (time > GameData.IdelStayTime) {
				canChangeState = true;
			}
		} else if (time > blockTime) {
			canChangeState = true;
		}
	}
	protected override void InitiateStateName (){
		stateName = AnimationEnum.Idle.ToString();
	}
	public void InitiateData(Animation anima){
		animation = anima;
	}
}
