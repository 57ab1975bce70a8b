/*
 * Drives the player fighter as a state machine. The button handlers pick a state from stateDic and
 * set curEnumState, and each FixedUpdate clamps velocity, applies any pending jump-back and
 * returns finished actions to Idle before the base class updates the current state. ScoreDetector
 * components in the player's hierarchy call GetScore and SetPrepareJumpBackAndIsBlock and read
 * canGetScore and preventAttackMore, which this class restores when actions end. Score goes to the
 * newbie-guide model or the fight model, depending on PlayerPrefsManager.NewbieGuide_1. A
 * jump-back that does not come from a block also pushes the linked enemy into BeAttacked and ends
 * by raising canReset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : FSMController
{
	public CharactorState curEnumState;
	public Vector3 bornPoint;
	public EnemyController enemyController;
	private Material playerMaterial;
	public bool canReset;
	private Rigidbody m_RigidBody;
	private FightModel fightModel;
	public bool canPressButton;
	private Material scoreLampMaterial;
	public bool prepareJumpBack;
	public bool isBlockJumpBack;
	private NewbieGuideModel newbieModel;
	private MoveFowardState moveFowardState;
	private MoveBackState moveBackState;
	[SerializeField]
	private ScoreDetector[] scoreDetectors;
	private Judgment judgment;
	private bool isMoveFoward;
	private bool isMoveBack;
	[SerializeField]
	private ParticleSystem defenceParticle;
	[SerializeField]
	private ParticleSystem scoreParticle;
	private bool isWinAnimation;
	public bool canGetScore = true;
	public bool preventAttackMore = true;

	public event Void_BoolHandler E_MoveFowardChange;

	public event Void_BoolHandler E_MoveBackChange;

	public event Void_BoolHandler E_AttackChange;

	public event Void_BoolHandler E_SkillChange;

	public event Void_BoolHandler E_BlockChange;

	/// <summary>
	/// States are registered in Awake so that OnEnable, which runs next, can already fetch
	/// stateDic["Idle"]. Button input stays ignored until something sets canPressButton to true.
	/// </summary>
	private void Awake()
	{
		RegistAllState();
		canPressButton = false;
	}

	private void Start()
	{
		InitiateData();
		m_RigidBody = transform.rigidbody;
		playerMaterial = ResourcesManager.LoadMaterial("PlayerScore");
		ScoreShow.ScoreChange(0, playerMaterial);
		scoreLampMaterial = transform.Find("ScoreLamp").GetComponent<SkinnedMeshRenderer>().material;
		// Only one of newbieModel and fightModel is fetched, and GetScore branches on the same
		// flag, so the flag must not change between Start and scoring.
		if (PlayerPrefsManager.NewbieGuide_1)
		{
			newbieModel = Singleton<MVC_MainController>.Instance.GetModel<NewbieGuideModel>("NewbieGuide");
		}
		else
		{
			fightModel = Singleton<MVC_MainController>.Instance.GetModel<FightModel>("FightUI");
		}
		SetPlayerProperty();
	}

	/// <summary>
	/// Each time the component is enabled again, for example after ResetCharactor disables it, the
	/// fighter restarts in Idle and its score detectors reopen.
	/// </summary>
	private void OnEnable()
	{
		curEnumState = CharactorState.Idle;
		ChangeState(stateDic["Idle"]);
		ScoreDetectorsSet(true);
	}

	/// <summary>
	/// Velocity is zeroed first, and a pending jump-back is applied before StateChanger reads
	/// curEnumState. base.FixedUpdate runs last, on whatever state was chosen.
	/// </summary>
	protected override void FixedUpdate()
	{
		VelocityLimit();
		SetJumpBackState();
		StateChanger();
		base.FixedUpdate();
	}

	public void PlayAttackEffect()
	{
		MonoSingleton<AudioManager>.Instance.PlayerAttack();
	}

	public void PlayMoveBigEffect()
	{
		MonoSingleton<AudioManager>.Instance.PlayerMove(true);
	}

	public void PlayMoveSmallEffect()
	{
		MonoSingleton<AudioManager>.Instance.PlayerMove(false);
	}

	public void ScoreParticleShow(Vector3 position)
	{
		// The particle starts only when it is idle, so a second hit during playback neither moves
		// it nor restarts it.
		if (!scoreParticle.isPlaying)
		{
			scoreParticle.transform.position = position;
			scoreParticle.Play();
		}
	}

	public void DefenceParticleShow()
	{
		if (!defenceParticle.isPlaying)
		{
			defenceParticle.Play();
		}
	}

	/// <summary>
	/// The argument is stored inverted in isOthersGetScore: true lets this side's detectors score
	/// again, and false blocks them.
	/// </summary>
	public void ScoreDetectorsSet(bool canGetScore)
	{
		if (canGetScore)
		{
			for (int i = 0; i < scoreDetectors.Length; i++)
			{
				scoreDetectors[i].isOthersGetScore = false;
			}
		}
		else
		{
			for (int i = 0; i < scoreDetectors.Length; i++)
			{
				scoreDetectors[i].isOthersGetScore = true;
			}
		}
	}

	private void SetPlayerProperty()
	{
		float scale = transform.localScale.x;
		float attackSpeed = Singleton<PlayerInfo>.Instance.playerAttackSpeed;
		float moveSpeed = Singleton<PlayerInfo>.Instance.playerMoveSpeed;
		foreach (KeyValuePair<string, BaseState> pair in stateDic)
		{
			// Movement states use the move speed and all others use the attack speed; each state
			// also receives the transform's x scale.
			if (pair.Key == "Retreat" || pair.Key == "MoveBack" || pair.Key == "MoveForward")
			{
				pair.Value.SetAnimationSpeed(moveSpeed, scale);
			}
			else
			{
				pair.Value.SetAnimationSpeed(attackSpeed, scale);
			}
		}
	}

	public Block_ReactiveState GetBlock_ReactiveState()
	{
		return stateDic["Block_Reactive"] as Block_ReactiveState;
	}

	public BlockState GetBlockState()
	{
		return stateDic["Block"] as BlockState;
	}

	/// <summary>
	/// Puts the fighter back at bornPoint in Idle with physics restored. It then disables the
	/// component, so FixedUpdate stops until it is enabled again and OnEnable runs.
	/// </summary>
	public void ResetCharactor()
	{
		gameObject.transform.position = bornPoint;
		curEnumState = CharactorState.Idle;
		ChangeState(stateDic["Idle"]);
		rigidbody.isKinematic = false;
		prepareJumpBack = false;
		enabled = false;
	}

	private void VelocityLimit()
	{
		// While the body is not kinematic, any velocity the rigidbody picks up is cancelled every
		// physics step.
		if (!rigidbody.isKinematic && m_RigidBody.velocity != Vector3.zero)
		{
			m_RigidBody.velocity = Vector3.zero;
		}
	}

	public void SetBlockReactiveAndBlockStateDelay()
	{
		for (int i = 0; i < scoreDetectors.Length; i++)
		{
			scoreDetectors[i].SetBlockReactiveAndBlockState();
		}
	}

	/// <summary>
	/// Raises the active model's score, refreshes the score display and lights the score lamp for
	/// 0.8 s.
	/// </summary>
	public void GetScore()
	{
		if (PlayerPrefsManager.NewbieGuide_1)
		{
			newbieModel.PlayerScore++;
			ScoreShow.ScoreChange(newbieModel.PlayerScore, playerMaterial);
		}
		else
		{
			fightModel.PlayerScore++;
			ScoreShow.ScoreChange(fightModel.PlayerScore, playerMaterial);
		}
		StartCoroutine(ScoreLampActive());
	}

	public void SetPrepareJumpBackAndIsBlock(bool prepareJumpBack, bool isBlockJumpBack)
	{
		this.prepareJumpBack = prepareJumpBack;
		this.isBlockJumpBack = isBlockJumpBack;
	}

	public void SetJumpBackState()
	{
		// A pending jump-back waits for a suitable moment and prepareJumpBack is cleared only once
		// it is applied, so the request carries across steps. After a blocked hit it starts as
		// soon as the current state allows a change.
		if (prepareJumpBack)
		{
			if (isBlockJumpBack)
			{
				if (curState.canChangeState)
				{
					curEnumState = CharactorState.JumpBack;
					ChangeState(stateDic["BeAttacked"]);
					prepareJumpBack = false;
				}
			}
			else if (curEnumState == CharactorState.Idle)
			{
				curEnumState = CharactorState.JumpBack;
				ChangeState(stateDic["BeAttacked"]);
				enemyController.ResetAIData();
				enemyController.curEnumState = CharactorState.JumpBack;
				enemyController.ChangeState(enemyController.stateDic["BeAttacked"]);
				if (GameData.gameMode != GameMode.Time)
				{
					rigidbody.isKinematic = true;
					enemyController.rigidbody.isKinematic = true;
				}
				prepareJumpBack = false;
			}
		}
	}

	/// <summary>
	/// Finished actions return to Idle once curState.canChangeState allows it, and moves end only
	/// after their button is released. In Idle, a held move button restarts movement, with forward
	/// checked first; the held flags are recorded even while canPressButton is false.
	/// </summary>
	private void StateChanger()
	{
		switch (curEnumState)
		{
		case CharactorState.Attack:
			if (curState.canChangeState)
			{
				preventAttackMore = true;
				BackToBaseState();
			}
			break;
		case CharactorState.Skill:
			if (curState.canChangeState)
			{
				preventAttackMore = true;
				BackToBaseState();
			}
			break;
		case CharactorState.MoveFoward:
			if (!moveFowardState.isPressed && curState.canChangeState)
			{
				BackToBaseState();
			}
			break;
		case CharactorState.MoveBack:
			if (!moveBackState.isPressed && curState.canChangeState)
			{
				BackToBaseState();
			}
			break;
		case CharactorState.Idle:
			if (curState.canChangeState && isMoveFoward && curEnumState != CharactorState.MoveFoward)
			{
				curEnumState = CharactorState.MoveFoward;
				ChangeState(stateDic["MoveForward"]);
			}
			else if (curState.canChangeState && isMoveBack && curEnumState != CharactorState.MoveBack)
			{
				curEnumState = CharactorState.MoveBack;
				ChangeState(stateDic["MoveBack"]);
			}
			break;
		case CharactorState.Block:
			if (curState.canChangeState)
			{
				BackToBaseState();
			}
			break;
		// For a jump-back from a scoring hit, buttons lock in Regular and ChampionShip, the
		// component disables except in Time mode and canReset is raised. For a jump-back from a
		// block, only the score flags are restored and the Idle state is told it follows a block.
		case CharactorState.JumpBack:
			if (curState.canChangeState)
			{
				preventAttackMore = true;
				if (!isBlockJumpBack)
				{
					if (GameData.gameMode == GameMode.Regular || GameData.gameMode == GameMode.ChampionShip)
					{
						canPressButton = false;
					}
					SetJudgmentUntillJumpBack();
					if (GameData.gameMode != GameMode.Time)
					{
						enabled = false;
					}
					DelayReset(true);
				}
				else
				{
					DelayReset(false);
					(stateDic["Idle"] as IdleState).isBlockJumpBack = true;
				}
				BackToBaseState();
			}
			break;
		}
	}

	/// <summary>
	/// If a judgment exists and its rule reports the game done, the component stops and the
	/// judgment is told the jump-back has happened. isWin is not used here.
	/// </summary>
	private void SetJudgmentUntillJumpBack()
	{
		bool isWin;
		if (judgment != null && judgment.curRule.IsGameDone(out isWin))
		{
			enabled = false;
			judgment.hasJumpBack = true;
		}
	}

	private void InitiateData()
	{
		moveBackState = stateDic["MoveBack"] as MoveBackState;
		moveFowardState = stateDic["MoveForward"] as MoveFowardState;
		judgment = Camera.main.GetComponent<Judgment>();
	}

	private IEnumerator ScoreLampActive()
	{
		// Tints the lamp green at 0.6 alpha, then makes it fully transparent after 0.8 s.
		scoreLampMaterial.SetColor("_TintColor", new Color(0f, 1f, 0f, 0.6f));
		yield return new WaitForSeconds(0.8f);
		scoreLampMaterial.SetColor("_TintColor", new Color(0f, 1f, 0f, 0f));
	}

	private void BackToBaseState()
	{
		curEnumState = CharactorState.Idle;
		ChangeState(stateDic["Idle"]);
		canGetScore = true;
	}

	private void DelayReset(bool isSetReset)
	{
		if (isSetReset)
		{
			canReset = true;
		}
		canGetScore = true;
		ScoreDetectorsSet(true);
		preventAttackMore = true;
	}

	private void RegistAllState()
	{
		ExtentionMethod.RegisterAllOfState(this, true);
	}

	/// <summary>
	/// Allows an action while moving, or while in Idle once the Idle state permits a change.
	/// CanClickMove below uses the same conditions.
	/// </summary>
	private bool IsNormalState()
	{
		if (curEnumState == CharactorState.MoveFoward)
		{
			return true;
		}
		if (curEnumState == CharactorState.MoveBack)
		{
			return true;
		}
		if (curEnumState == CharactorState.Idle && curState.canChangeState)
		{
			return true;
		}
		return false;
	}

	private bool CanClickMove()
	{
		if (curEnumState == CharactorState.MoveFoward)
		{
			return true;
		}
		if (curEnumState == CharactorState.MoveBack)
		{
			return true;
		}
		if (curEnumState == CharactorState.Idle && curState.canChangeState)
		{
			return true;
		}
		return false;
	}

	public void ChangeGameFinishAnimation(bool isWin)
	{
		if (isWin)
		{
			animation.CrossFade("Win", 0.1f);
			isWinAnimation = true;
		}
		else
		{
			animation.CrossFade("Lose", 0.1f);
			isWinAnimation = false;
		}
	}

	public bool IsGameFinishAnimationDone
	{
		get
		{
			float time;
			if (isWinAnimation)
			{
				time = animation["Win"].normalizedTime;
			}
			else
			{
				time = animation["Lose"].normalizedTime;
			}
			// Counts as done when the clip's normalized time is 0 or past 0.9; for example, 0.95
			// is done and 0.5 is not.
			if (time == 0f || time > 0.9f)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// isMoveFoward records the button even when presses are ignored, so StateChanger can start
	/// moving later from Idle. Releasing the button while moving clears the state's isPressed,
	/// which lets StateChanger return to Idle.
	/// </summary>
	public void MoveFowrd(GameObject button, bool isPress)
	{
		if (canPressButton)
		{
			if (CanClickMove() && isPress)
			{
				curEnumState = CharactorState.MoveFoward;
				ChangeState(stateDic["MoveForward"]);
			}
			if (curEnumState == CharactorState.MoveFoward && !isPress)
			{
				moveFowardState.isPressed = false;
			}
			E_MoveFowardChange(isPress);
		}
		isMoveFoward = isPress;
	}

	public void MoveBack(GameObject button, bool isPress)
	{
		if (canPressButton)
		{
			if (CanClickMove() && isPress)
			{
				curEnumState = CharactorState.MoveBack;
				ChangeState(stateDic["MoveBack"]);
			}
			if (curEnumState == CharactorState.MoveBack && !isPress)
			{
				moveBackState.isPressed = false;
			}
			E_MoveBackChange(isPress);
		}
		isMoveBack = isPress;
	}

	/// <summary>
	/// Attack enters the state named by PlayerPrefsManager.Skill_1_Name, and Skill and Block
	/// likewise use Skill_2_Name and Skill_3_Name. When an enemy is linked, it is flagged
	/// isPlayerAttack.
	/// </summary>
	public void Attack(GameObject button, bool isPress)
	{
		if (canPressButton)
		{
			if (IsNormalState() && isPress)
			{
				curEnumState = CharactorState.Attack;
				ChangeState(stateDic[PlayerPrefsManager.Skill_1_Name]);
				if (enemyController)
				{
					enemyController.isPlayerAttack = true;
				}
			}
			E_AttackChange(isPress);
		}
	}

	public void Skill(GameObject button, bool isPress)
	{
		if (canPressButton)
		{
			if (IsNormalState() && isPress)
			{
				curEnumState = CharactorState.Skill;
				ChangeState(stateDic[PlayerPrefsManager.Skill_2_Name]);
				if (enemyController)
				{
					enemyController.isPlayerAttack = true;
				}
			}
			E_SkillChange(isPress);
		}
	}

	public void Block(GameObject button, bool isPress)
	{
		if (canPressButton)
		{
			if (IsNormalState() && isPress)
			{
				curEnumState = CharactorState.Block;
				ChangeState(stateDic[PlayerPrefsManager.Skill_3_Name]);
			}
			E_BlockChange(isPress);
		}
	}

	/// <summary>
	/// Clears the held-direction flags so that a stale button state does not restart movement from
	/// Idle.
	/// </summary>
	public void ResetDir()
	{
		isMoveFoward = false;
		isMoveBack = false;
	}
}
