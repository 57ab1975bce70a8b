/*
 * A block that can turn into a counter. It first plays Block_Block, and during that clip's guard
 * window the character cannot be hit and the defence trigger is on. If ChangeReactive is called
 * inside the counter window, it crossfades to Block_Reactive and raises E_playerAttack once. It
 * then moves along a curve with a scoring window. ExitState turns the trigger off and clears every
 * flag except isBlock.
 */
using UnityEngine;

public class Block_ReactiveState : BaseState {
	private Animation animation;
	private	Transform transform;
	private bool isPlayer;

	//是否是防御状态
	private bool isBlock = true;
	//是否需要改变状态
	private bool changeAttack;

	//防御box
	private BoxCollider denfenceTrigger;
	public event Void_NoneHandler E_playerAttack;

	//有关于is block的判定
	private float BlockStartNormalizedTime = 0.07f;
	private bool isBlockTriggerShow = false;
	private float BlockEndNormalizedTime = 0.65f;

	//有关于转化成 attack的判定
	private float BlockChangeTime = 0.7f;
	private float BlockToAttackTime = 0.35f;

	//有关于反应状态的判定
	private float attackDetectiveStartTime = 0.53f;
	private float attackDetectiveEndTime = 0.88f;
	private float ReactiveEndTime = 0.75f;

	private float moveSpeed = 1;
	public Block_ReactiveState (){
	}
	public override void EnterState (){

		//相当于block的起始动画
		if (!animation.IsPlaying(AnimationEnum.Block_Block.ToString())) {
			animation.CrossFade(AnimationEnum.Block_Block.ToString(),GameData.AnimationCrossFadeTime);
			// isBlock is reset only here, so it keeps its old value if Block_Block is already
			// playing on entry.
			isBlock = true;
		}
	}
	public override void ExitState (){
		canBeHit = true;
		canGetScore = false;
		canChangeState = false;
		changeAttack = false;
		denfenceTrigger.enabled = false;
		isBlockTriggerShow = false;
	}

	//可以改变状态
	public override void ExcuteState(){
		//block
		if (isBlock) {
			float time = animation[AnimationEnum.Block_Block.ToString()].normalizedTime;

			if (time > BlockStartNormalizedTime && time < BlockEndNormalizedTime) {
				canBeHit = false;
				// isBlockTriggerShow keeps the trigger from being toggled on every step.
				if (!isBlockTriggerShow) {
					denfenceTrigger.enabled = true;
					isBlockTriggerShow = true;
				}
			}else{
				if (isBlockTriggerShow) {
					denfenceTrigger.enabled = false;
					isBlockTriggerShow = false;
				}
				canBeHit = true;
			}
			// Example: a request made at time 0.5 switches at once, while one made at 0.2 waits
			// until time passes 0.35.
			if (time < BlockChangeTime && time > BlockToAttackTime) {
				//change state to attack
				if (changeAttack) {
					//reset it
					changeAttack = false;
					isBlock = false;
					canBeHit = true;

					animation.CrossFade(AnimationEnum.Block_Reactive.ToString(),GameData.AnimationCrossFadeTime);

					denfenceTrigger.enabled = false;

					if (E_playerAttack!=null) {
						E_playerAttack();
					}
					denfenceTrigger.enabled=false;
					isBlockTriggerShow = false;
				}
			}else if(!animation.IsPlaying(AnimationEnum.Block_Block.ToString())|| time > BlockChangeTime){
				// A pending counter request keeps the state from being released here.
				if (!changeAttack) {
					canChangeState = true;
				}
			}
		}else{
			float time = animation[AnimationEnum.Block_Reactive.ToString()].normalizedTime;
			if (isPlayer) {
				transform.Translate(curve.Evaluate(time) * moveSpeed *Vector3.right * Time.fixedDeltaTime,Space.World);
			}else{
				transform.Translate(curve.Evaluate(time) * moveSpeed *Vector3.left * Time.fixedDeltaTime,Space.World);
			}
			// Scores between 0.53 and 0.88, while the state may end from 0.75, before that window
			// closes.
			if (time > attackDetectiveStartTime && time < attackDetectiveEndTime) {
				canGetScore = true;
			}else if(time > attackDetectiveEndTime){
				canGetScore = false;
			}
			if (!animation.IsPlaying(AnimationEnum.Block_Reactive.ToString())|| time > ReactiveEndTime) {
				canChangeState = true;
			}
		}
	}
	/// <summary>
	/// True only in the block phase while canBeHit is false, which this class sets only inside the
	/// 0.07–0.65 guard window.
	/// </summary>
	public bool CanChangeReactive(){
		if (isBlock) {
			if (!canBeHit) {
				return true;
			}
		}
		return false;
	}
	//for ai
	public void ChangeReactive(){
		changeAttack = true;
	}
	public void InitiateData (Animation animation,Transform transform,bool isPlayer,
		AnimationCurvesManager curves,BoxCollider denfenceTrigge){
		this.animation = animation;
		this.transform = transform;
		this.isPlayer = isPlayer;
		curve = curves.Block_Reactive;
		this.denfenceTrigger = denfenceTrigge;

	}
	//因为使用攻防转化的机制所以攻击状态每次必须更新攻击曲线
	public override void UpdateCurve (AnimationCurvesManager curves){
		curve = curves.Block_Reactive;
	}
	public override void SetAnimationSpeed (float extraSpeed,float modelScale){
		animation[AnimationEnum.Block_Reactive.ToString()].speed = extraSpeed + 1;
		moveSpeed =(extraSpeed + 1) * modelScale;
	}
	protected override void InitiateStateName (){
		stateName = AnimationEnum.Block_Reactive.ToString();
	}
}
