/*
 * Steps the character forward by playing MoveSmall and, if the step is held long enough, switching
 * to MoveBig. Each fixed step reads normalized time to move along a curve sampled at its
 * fractional part, decide when the state may end, and restore the playback speed if it was changed
 * elsewhere. Unlike the backward step, animationSpeedRatio starts at 1.3, so the clip plays even
 * before SetAnimationSpeed runs.
 */
using UnityEngine;

public class MoveFowardState : BaseState {
	private Animation animation;
	private Transform transform;

	private bool isPlayer;
	//是否按着状态，因为anchor点让动画迟滞了一会，所以需要多加判断
	public bool isPressed;
	//动作的特点是先快后慢，所以要用第二个curve还进行移动
	public AnimationCurve moveBigCurve;
	/// <summary>
	/// Normalized time at entry; progress is how far time has risen above it.
	/// </summary>
	private float StartNormalizedTime;
	//计算当前圈数使用
	private int curRound;

	private float lastFrame_Small_NormalizedTime;
	private float deltaNormalizedTime;

	//small切换大的判定
	private float moveSmallNormalizedTime = 0.6f;//判定点
	private float moveSmallDetectNormalizedTime = 0.5f;//检测点，也就是倾向于检测点(但不一定保证)
	private bool isMoveSmall = true;

	//播放的速度比，为了控制其不要太流畅
	private float animationSpeedRatio = 1.3f;
	private float moveBigAnimationSpeed;
	private float moveSpeed=1;

	public MoveFowardState(){
	}
	public override void EnterState (){
		isPressed = true;
		StartNormalizedTime = animation[AnimationEnum.MoveSmall.ToString()].normalizedTime;
		// A clip already playing at this speed is continued, and curRound becomes the truncated
		// entry time.
		if (!animation.IsPlaying(AnimationEnum.MoveSmall.ToString())||animation[AnimationEnum.MoveSmall.ToString()].speed != animationSpeedRatio) {
			animation[AnimationEnum.MoveSmall.ToString()].speed = animationSpeedRatio;
			animation.CrossFade(AnimationEnum.MoveSmall.ToString(),0.1f);
			curRound = -1;
		}else{
			curRound =(int)StartNormalizedTime;
		}
	}
	public override void ExcuteState(){
		if (isMoveSmall) {
			float time = animation[AnimationEnum.MoveSmall.ToString()].normalizedTime;
			float unitTime = animation[AnimationEnum.MoveSmall.ToString()].normalizedTime % 1;
			// Example: entry 0.2 and time 1.75 give a progress of 1.55, over 0.5, and a unitTime
			// of 0.75, over 0.6, so a held step switches to the big step.
			if (time-StartNormalizedTime  > moveSmallDetectNormalizedTime  && unitTime > moveSmallNormalizedTime && isPressed) {
				//speed 改变
				animation[AnimationEnum.MoveBig.ToString()].speed = moveBigAnimationSpeed;
				animation.CrossFade(AnimationEnum.MoveBig.ToString(),GameData.AnimationCrossFadeTime);
				canChangeState = true;
				isMoveSmall = false;
			}else if (!animation.IsPlaying(AnimationEnum.MoveSmall.ToString()) || (unitTime > moveSmallNormalizedTime &&(int)time > curRound)){
				canChangeState = true;
			}
			if (isPlayer) {
				transform.Translate(Vector3.right*Time.fixedDeltaTime * curve.Evaluate(unitTime) *moveSpeed,Space.World);
			}else{
				transform.Translate(Vector3.left*Time.fixedDeltaTime * curve.Evaluate(unitTime) * moveSpeed,Space.World);
			}
			if (!animation.IsPlaying(AnimationEnum.MoveSmall.ToString())||animation[AnimationEnum.MoveSmall.ToString()].speed != animationSpeedRatio) {
				animation[AnimationEnum.MoveSmall.ToString()].speed = animationSpeedRatio;
				// Resumes by extrapolating one step: last 1.20 with delta 0.03 restarts at 1.23.
				animation[AnimationEnum.MoveSmall.ToString()].normalizedTime = lastFrame_Small_NormalizedTime + deltaNormalizedTime;
				animation.CrossFade(AnimationEnum.MoveSmall.ToString());
			} else {
				// Recorded only while playback is undisturbed, so the saved delta is a normal
				// per-step advance.
				deltaNormalizedTime = time - lastFrame_Small_NormalizedTime;
				lastFrame_Small_NormalizedTime = time;
			}
		}else {//big step
			float time = animation[AnimationEnum.MoveBig.ToString()].normalizedTime % 1;
			//关联，speed变动会导致transform移动错误
			if (isPlayer) {
				transform.Translate(Vector3.right*Time.fixedDeltaTime * moveBigCurve.Evaluate(time) *moveSpeed,Space.World);
			}else{
				transform.Translate(Vector3.left*Time.fixedDeltaTime * moveBigCurve.Evaluate(time) *moveSpeed,Space.World);
			}
		}

	}
	public override void ExitState (){
		canChangeState = false;
		isMoveSmall = true;
	}
	protected override void InitiateStateName (){
		stateName = AnimationEnum.MoveForward.ToString();
	}

	public override void SetAnimationSpeed (float extraSpeed,float modelScale){
		moveBigAnimationSpeed = 1+extraSpeed;
		moveSpeed = (1+extraSpeed) * modelScale;

		// Rounded to two places: extraSpeed 0 keeps 1.3, and 0.5 gives 1.8.
		animationSpeedRatio = (float)System.Math.Round(extraSpeed+1.3,2);
	}
	public void InitiateData(Animation anima,Transform trans,bool isPlayer,AnimationCurvesManager curves){
		animation = anima;
		transform = trans;
		this.isPlayer = isPlayer;
		curve = curves.MoveSmall;
		moveBigCurve = curves.MoveBig;
	}
	public override void UpdateCurve (AnimationCurvesManager curves){
		curve = curves.MoveSmall;
		moveBigCurve = curves.MoveBig;
	}
}
