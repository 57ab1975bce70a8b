using UnityEngine;

/// <summary>
/// Holds the shared tuning curves. ReactionAnimator loads it from the "AnimationCurve" prefab and
/// passes it to its attack, skill and retreat states.
/// </summary>
public class AnimationCurvesManager : MonoBehaviour {
	
	/// <summary>
	/// 小前摇
	/// </summary>
	[SerializeField]
	public AnimationCurve MoveSmall;

	/// <summary>
	/// 大前摇
	/// </summary>
	[SerializeField]
	public AnimationCurve MoveBig;

	/// <summary>
	/// 小攻击
	/// </summary>
	[SerializeField]
	public AnimationCurve AttackSmall;

	/// <summary>
	/// 大攻击
	/// </summary>
	[SerializeField]
	public AnimationCurve AttackBig;

	/// <summary>
	/// 被攻击
	/// </summary>
	[SerializeField]
	public AnimationCurve BeAttacked;

	/// <summary>
	/// 后退
	/// </summary>
	[SerializeField]
	public AnimationCurve Retreat;

	/// <summary>
	/// 格挡反应
	/// </summary>
	[SerializeField]
	public AnimationCurve Block_Reactive;

	/// <summary>
	/// 连续攻击
	/// </summary>
	[SerializeField]
	public AnimationCurve AttackTwice;

	[SerializeField]
	public AnimationCurve BrokenAttack;

	[SerializeField]
	public AnimationCurve AttackTwiceSlow;

	[SerializeField]
	public AnimationCurve Evade_Reactive;
}
