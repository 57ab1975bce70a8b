/*
 * Base for every fighting state: it holds the movement curve, the hit, change and score flags that
 * a controller polls, and the name used as its registration key.
 */
using UnityEngine;

public abstract class BaseState  {
	public AnimationCurve curve;

	public bool canBeHit = true;
	public bool canChangeState;
	public bool canGetScore;

	public string stateName;

	public abstract void ExcuteState();

	public BaseState (){
		// Calls the subclass override during construction, so stateName is set before the subclass
		// constructor body runs.
		InitiateStateName ();
	}
	//初始化状态名称
	protected abstract void InitiateStateName ();
	//可以不覆盖的函数
	//设置动画播放速度
	public virtual void SetAnimationSpeed(float extraSpeed,float modelScale){
	}
	//进入状态
	public virtual void EnterState(){}
	//退出状态
	public virtual void ExitState(){}

	//可以更新动画曲线，不是所有状态都需要更新
	public virtual void UpdateCurve(AnimationCurvesManager curves){
	}
}
