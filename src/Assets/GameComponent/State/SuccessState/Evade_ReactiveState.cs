/*
 * A counter after a dodge: it plays Evade_Reactive and moves forward along a curve. It raises
 * E_playerAttack once per entry and uses normalized time windows for invulnerability, scoring and
 * release.
 */
using UnityEngine;

public class Evade_ReactiveState : BaseState  {
	public event Void_NoneHandler E_playerAttack;

	//reactive 里都会有 attack
	private bool hasAttack;
	private Animation animation;
	private Transform transform;

	private bool isPlayer;
	private float moveSpeed = 1;
	public Evade_ReactiveState (){
	}
	public override void EnterState (){
		if (!animation.IsPlaying(AnimationEnum.Evade_Reactive.ToString())) {
			animation.CrossFade(AnimationEnum.Evade_Reactive.ToString(),GameData.AnimationCrossFadeTime);
		}
	}
	public override void ExitState (){
		canChangeState = false;
		canGetScore =false;
		canBeHit = true;
		hasAttack = false;
	}
	public override void ExcuteState(){
		float time = animation[AnimationEnum.Evade_Reactive.ToString()].normalizedTime;
		if (isPlayer) {
			transform.Translate(Vector3.right * curve.Evaluate(time) * moveSpeed* Time.fixedDeltaTime,Space.World);
		}else if(!isPlayer){
			transform.Translate(Vector3.left * curve.Evaluate(time) * moveSpeed * Time.fixedDeltaTime,Space.World);
		}

		// Fires on the first step that has a subscriber; hasAttack resets in ExitState, so the
		// next entry fires again.
		if (E_playerAttack!=null &&!hasAttack) {
			E_playerAttack();
			hasAttack = true;
		}
		// Windows: below 0.31 the character cannot be hit and does not score, and is released
		// early if the clip is stopped; 0.31–0.45 is hittable and scores; 0.45–0.8 does not score;
		// from 0.8 the state may end.
		if (time < 0.31f) {
			if (animation.IsPlaying(AnimationEnum.Evade_Reactive.ToString())) {
				canBeHit = false;
				canGetScore = false;
			}else{
				canChangeState = true;
			}
		} else if (time <0.45f) {//not necessary to add ,just let it be more smooth
			canBeHit = true;
			canGetScore = true;
		}else if(time < 0.8f){
			canGetScore = false;
		}else{
			canChangeState = true;
		}
	}
	public void InitiateData(Animation animation,Transform transform,bool isPlayer,AnimationCurvesManager curves){
		this.animation = animation;
		this.isPlayer = isPlayer;
		this.transform = transform;
		curve = curves.Evade_Reactive;
	}
	public override void SetAnimationSpeed (float extraSpeed,float modelScale){
		animation[AnimationEnum.Evade_Reactive.ToString()].speed = extraSpeed + 1;
		// extraSpeed 0.25 and modelScale 2 give a clip speed of 1.25 and a moveSpeed of 2.5.
		moveSpeed =(extraSpeed + 1) * modelScale;
	}
	public override void UpdateCurve (AnimationCurvesManager curves){
		curve = curves.Evade_Reactive;
	}
	protected override void InitiateStateName (){
		stateName = AnimationEnum.Evade_Reactive.ToString();
	}
}
