/*
 * Blocks by playing the Block clip while the character cannot be hit and the defence trigger is
 * enabled; ExitState reverts both. FinishAnimationFoward can skip the middle of the clip.
 */
using UnityEngine;

public class BlockState : BaseState {
	private Animation animation;

	/// <summary>
	/// Past this normalized time, or once the clip stops, the state may end.
	/// </summary>
	private float normalizeTime =0.75f;
	//作用范围
	private float BlockStartTime = 0.12f;
	private float BlockEndTime =0.76f;
	//是否需要紧迫脚步
	private bool finishFoward;
	//防御盒子
	private BoxCollider denfenceTrigger;

	public BlockState(){

	}
	//加快脚步
	public void FinishAnimationFoward(){
		finishFoward = true;
	}
	public override void EnterState (){
		//animation
		animation.CrossFade(AnimationEnum.Block.ToString(),GameData.AnimationCrossFadeTime);
		//make player can not be hit
		canBeHit =false;
		//block trigger appear
		if (denfenceTrigger!=null) {
			denfenceTrigger.enabled = true;
		}
	}
	public override void ExitState (){
		canChangeState = false;
		//can be hit 
		canBeHit = true;
		finishFoward = false;
		//block trigger disappear 
		if (denfenceTrigger!=null) {
			denfenceTrigger.enabled = false;
		}
	}
	public override void ExcuteState(){
		float time = animation[AnimationEnum.Block.ToString()].normalizedTime;
		if (!animation.IsPlaying(AnimationEnum.Block.ToString())||time > normalizeTime) {
			canChangeState = true;
		}

		// Acts once per request, and only while time is between 0.12 and 0.76.
		if (finishFoward && time > BlockStartTime && time < BlockEndTime) {
			finishFoward = false;
			// Jumps to 0.66: a request at time 0.3 skips ahead, and canChangeState follows once
			// time passes 0.75.
			animation[AnimationEnum.Block.ToString()].normalizedTime = BlockEndTime-0.1f;
		}
	}
	protected override void InitiateStateName (){
		stateName = AnimationEnum.Block.ToString();
	}
	public void InitiateData(Animation anima,BoxCollider denfenceTrigger){
		animation = anima;
		this.denfenceTrigger = denfenceTrigger;
	}
}
