/*
 * Runs an automated opponent for the reaction minigame on top of the state machine. Start
 * registers the idle, attack, skill, block and retreat states. ChangeAttackState and
 * ChangeDefenceState act only while idle. Each FixedUpdate lets the base machine advance, then
 * returns to Idle once the running state allows a change.
 */
using UnityEngine;

public class ReactionAnimator : FSMController {
	
	//当前状态
	enum  CurState
	{
		Attack,
		AttackMove,
		Defence,
		DefenceMove,
		Idle
	}
	
	CurState curEnumState;
	
	//距离控制
	float leftBorder = -4f;
	float rightBorder = 4f;
	
	void Start () 
	{
		InitiateData();
		RegisterAllOfState();
	}
	
	protected override void FixedUpdate ()
	{
		base.FixedUpdate();
		StateChange();
	}
	
	//动画事件
	public void PlayMoveBigEffect()
	{
		MonoSingleton<AudioManager>.Instance.PlayerMove(true);
	}
	
	public void PlayMoveSmallEffect()
	{
		MonoSingleton<AudioManager>.Instance.PlayerMove(false);
	}
	
	public void PlayAttackEffect()
	{
		MonoSingleton<AudioManager>.Instance.PlayerAttack();
	}
	
	void InitiateData()
	{
		curEnumState = CurState.Idle;
	}
	
	
	//统一管理
	void StateChange()
	{
		// All non-idle tags are handled alike; the enum mainly records that something was chosen,
		// so the idle checks in the public methods can refuse new actions.
		switch(curEnumState)
		{
		case CurState.Attack:
		case CurState.AttackMove:
		case CurState.Defence:
		case CurState.DefenceMove:
			if(curState.canChangeState)//如果当前状态可以变换，这里指得是没有连续性动作，就回到Idle状态
				BackToIdelState();//回到
			break;
		case CurState.Idle:
			break;
		}
	}
	
	void BackToIdelState()
	{
		ChangeState(stateDic["Idle"]);
		curEnumState = CurState.Idle;
	}
	
	public void ChangeAttackState()
	{
		if(curEnumState == CurState.Idle)
		{
			if(transform.position.x < rightBorder)//左边地界
			{
				// 40% chance of the big wind-up attack, otherwise the small one.
				if(Random.value < 0.4f)//大前摇攻击
				{
					curEnumState = CurState.AttackMove;
					ChangeState(stateDic["AttackBig"]);
				}
				else//小前摇攻击
				{
					curEnumState = CurState.Attack;
					ChangeState(stateDic["AttackSmall"]);
				}
			}
			else//反制状态，不让玩家无限制冲上来
			{
				curEnumState = CurState.Attack;
				ChangeState(stateDic["AttackSmall"]);
			}
		}
	}
	
	/// <summary>
	/// 赢得比赛，显示的动作
	/// </summary>
	/// <param name="isWin"></param>
	public void WinAnimationChange(bool isWin)
	{
		if(isWin)
			animation.CrossFade("Win", GameData.AnimationCrossFadeTime);
		else
			animation.CrossFade("Lose", GameData.AnimationCrossFadeTime);

		// Remembered so that IsWinAnimationDone checks the same clip that was cross-faded.
		isWinShow = isWin;
	}

	bool isWinShow;

	/// <summary>
	/// 胜败动画是不是播放完毕
	/// </summary>
	public bool IsWinAnimationDone{get{
			
			string name = isWinShow ? "Win" : "Lose";
			float curTime = animation[name].normalizedTime;

			// A normalizedTime of 0 or above 0.9 counts as done, so the last tenth of the clip is
			// treated as finished.
			return curTime == 0 || curTime > 0.9f;
	}}

	
	public void ChangeDefenceState()
	{
		if(curEnumState == CurState.Idle)
		{
			if(transform.position.x > leftBorder)//右边地界
			{
				if(Random.value < 0.6f)//后退过程中，躲闪状态
				{
					curEnumState = CurState.DefenceMove;
					ChangeState(stateDic["Retreat"]);
				}
				else//后退过程中，先格档状态
				{
					curEnumState = CurState.DefenceMove;
					ChangeState(stateDic["Retreat"]);
				}
			}
			else
			{
				curEnumState = CurState.Defence;
				ChangeState(stateDic["Block"]);
			}
		}
	}
	
	void RegisterAllOfState()
	{
		// Curves come from the AnimationCurvesManager on the AnimationCurve prefab and are shared
		// by the attack, skill and retreat states; block gets none.
		AnimationCurvesManager animCurveManager = ResourcesManager.LoadPrefab("AnimationCurve").GetComponent<AnimationCurvesManager>();
		
		//idle
		IdleState idleState = new IdleState();
		idleState.InitiateData(animation);
		RegisterState(idleState);
		
		//attack
		AttackState_1 attackState = new AttackState_1();
		attackState.InitiateData(animation, transform, true, animCurveManager);
		RegisterState(attackState);
		
		//skill
		SkillState_1 skillStateOne = new SkillState_1();
		skillStateOne.InitiateData(animation, transform, true, animCurveManager);
		RegisterState(skillStateOne);
		
		//block
		BlockState blockState = new BlockState();
		blockState.InitiateData(animation, null);
		RegisterState(blockState);
		
		//retreat
		RetreatState retreatState = new RetreatState();
		retreatState.InitiateData(animation, transform, true, animCurveManager);
		RegisterState(retreatState);
	}
}
