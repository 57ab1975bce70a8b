/*
 * Turns weapon contact into points for whichever fighter owns this object; Awake picks the side by
 * whether the root is tagged Player. Contact arrives from trigger callbacks, where stay checks run
 * only while the opposing body tag is inside. Detectors marked isRayCastScript also cast rays each
 * frame along the path that two tracking points moved since the last frame. Both routes feed one
 * decision method per side, which checks evade, broken attack, reactive block, hittable target and
 * plain block, then updates score, jump-back and guard flags and plays effects.
 */
using UnityEngine;
using System.Collections;

public class ScoreDetector : MonoBehaviour
{
	public delegate void DetectHandler(Collider other);

	public delegate void DetectOtherHandler(bool isTrigger, Collider other);

	private PlayerController player;
	private EnemyController enemy;
	private Block_ReactiveState blockReactiveState;
	private BlockState blockState;
	private bool isEnter;
	public bool isNormalDetector;
	[SerializeField]
	private bool isRayCastScript;
	private int rayLayer;
	[HideInInspector]
	public bool isOthersGetScore;
	private AudioManager audioManager;
	private bool isRaycastCollision;
	private Transform[] rayCastPoints;
	private Vector3[] lastPositions;

	public event DetectHandler E_StayDetect;

	public event DetectHandler E_EnterDetect;

	public event DetectHandler E_ExitDetect;

	private event DetectOtherHandler E_RaycastDetect;

	private void Awake()
	{
		audioManager = MonoSingleton<AudioManager>.Instance;
		// Player-side detectors react to EnemyBody colliders and cast rays against layer 15, and
		// enemy-side ones react to PlayerBody and layer 20.
		if (transform.root.CompareTag("Player"))
		{
			player = transform.root.GetComponent<PlayerController>();
			E_StayDetect += PlayerWeaponDetect;
			E_EnterDetect += PlayerWeaponDetect;
			E_EnterDetect += PlayerEnterDetect;
			E_ExitDetect += PlayerExitDetect;
			if (isRayCastScript)
			{
				E_RaycastDetect += PlayerWeaponDetectMethod;
			}
			rayLayer = 15;
		}
		else
		{
			enemy = transform.root.GetComponent<EnemyController>();
			E_StayDetect += EnemyWeaponDetect;
			E_EnterDetect += EnemyWeaponDetect;
			E_EnterDetect += EnemyEnterDetect;
			E_ExitDetect += EnemyExitDetect;
			if (isRayCastScript)
			{
				E_RaycastDetect += EnemyWeaponDetectMethod;
			}
			rayLayer = 20;
		}
	}

	private void Start()
	{
		SetBlockReactiveAndBlockState();
		InitiateRayCastSet();
	}

	private void OnTriggerEnter(Collider other)
	{
		E_EnterDetect(other);
	}

	private void OnTriggerExit(Collider other)
	{
		E_ExitDetect(other);
	}

	private void OnTriggerStay(Collider other)
	{
		// Stay events are forwarded only between the opposing body's enter and exit callbacks.
		if (isEnter)
		{
			E_StayDetect(other);
		}
	}

	private void Update()
	{
		// E_RaycastDetect is subscribed only when isRayCastScript is set, which matches this
		// guard. Every frame's result is passed on, and the decision method ignores it when no
		// collision was found.
		if (isRayCastScript)
		{
			Collider hitCollider = RayCastUpdateMethod();
			E_RaycastDetect(isRaycastCollision, hitCollider);
		}
	}

	/// <summary>
	/// Normal detectors find Point_1 and Point_2 under a parent reached from the bone: Bone003 uses
	/// its grandparent, Bone002 its parent and Bone001 itself. Other detectors use their own first
	/// two children. lastPositions starts at the current positions, so the first sweep has zero
	/// length.
	/// </summary>
	private void InitiateRayCastSet()
	{
		if (!isRayCastScript)
		{
			return;
		}
		rayCastPoints = new Transform[2];
		lastPositions = new Vector3[2];
		Transform pointParent = null;
		if (transform.name == "Bone003")
		{
			pointParent = transform.parent.parent;
		}
		else if (transform.name == "Bone002")
		{
			pointParent = transform.parent;
		}
		else if (transform.name == "Bone001")
		{
			pointParent = transform;
		}
		if (isNormalDetector)
		{
			for (int i = 0; i < rayCastPoints.Length; i++)
			{
				rayCastPoints[i] = pointParent.Find("Point_" + (i + 1));
				lastPositions[i] = rayCastPoints[i].position;
			}
		}
		else
		{
			for (int i = 0; i < rayCastPoints.Length; i++)
			{
				rayCastPoints[i] = transform.GetChild(i);
				lastPositions[i] = rayCastPoints[i].position;
			}
		}
	}

	/// <summary>
	/// For each point, a ray runs from last frame's position toward its current one over the
	/// distance moved; a point going from (0,1,0) to (0,1,0.3) casts 0.3 units along +z. All stored
	/// positions update in both outcomes, so each frame sweeps only new motion. The first collider
	/// hit is returned, or null if nothing is hit.
	/// </summary>
	private Collider RayCastUpdateMethod()
	{
		isRaycastCollision = false;
		for (int i = 0; i < lastPositions.Length; i++)
		{
			Vector3 offset = rayCastPoints[i].position - lastPositions[i];
			RaycastHit hit;
			// Shifting 1 by rayLayer limits the ray to that single layer.
			LayerMask mask = 1 << rayLayer;
			if (Physics.Raycast(lastPositions[i], offset.normalized, out hit, offset.magnitude, mask.value))
			{
				isRaycastCollision = true;
				for (int j = 0; j < lastPositions.Length; j++)
				{
					lastPositions[j] = rayCastPoints[j].position;
				}
				return hit.collider;
			}
		}
		for (int i = 0; i < lastPositions.Length; i++)
		{
			lastPositions[i] = rayCastPoints[i].position;
		}
		return null;
	}

	/// <summary>
	/// Waits one frame, then shows the score particle on the fighter that was hit: isPlayer true
	/// means an enemy-side detector hit the player.
	/// </summary>
	private IEnumerator delayFXShow(bool isPlayer, Collider trigger)
	{
		yield return 0;
		if (isPlayer)
		{
			enemy.playerController.ScoreParticleShow(CalculateScoreParticlePos(trigger));
		}
		else
		{
			player.enemyController.ScoreParticleShow(CalculateScoreParticlePos(trigger));
		}
	}

	private Vector3 CalculateScoreParticlePos(Collider trigger)
	{
		// Casts 50 units along the detector's local -x axis on the ray layer and uses the hit
		// point. With no hit, it falls back to the point on the trigger's bounds nearest this
		// detector.
		Vector3 direction = -transform.right.normalized;
		Ray ray = new Ray(transform.position, direction);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 50f, 1 << rayLayer))
		{
			return hit.point;
		}
		return trigger.ClosestPointOnBounds(transform.position);
	}

	/// <summary>
	/// Caches the opposing fighter's Block_Reactive and Block states;
	/// PlayerController.SetBlockReactiveAndBlockStateDelay can refresh them.
	/// </summary>
	public void SetBlockReactiveAndBlockState()
	{
		if (transform.root.CompareTag("Player"))
		{
			if (player.enemyController != null)
			{
				blockReactiveState = player.enemyController.GetBlock_ReactiveState();
				blockState = player.enemyController.GetBlockState();
			}
		}
		else if (enemy.playerController != null)
		{
			blockReactiveState = enemy.playerController.GetBlock_ReactiveState();
			blockState = enemy.playerController.GetBlockState();
		}
	}

	private void PlayerEnterDetect(Collider other)
	{
		if (other.CompareTag("EnemyBody"))
		{
			isEnter = true;
		}
	}

	private void PlayerExitDetect(Collider other)
	{
		if (other.CompareTag("EnemyBody"))
		{
			isEnter = false;
		}
	}

	private void EnemyEnterDetect(Collider other)
	{
		if (other.CompareTag("PlayerBody"))
		{
			isEnter = true;
		}
	}

	private void EnemyExitDetect(Collider other)
	{
		if (other.CompareTag("PlayerBody"))
		{
			isEnter = false;
		}
	}

	private void EnemyWeaponDetect(Collider other)
	{
		EnemyWeaponDetectMethod(other.CompareTag("PlayerBody"), other);
	}

	private void PlayerWeaponDetect(Collider other)
	{
		PlayerWeaponDetectMethod(other.CompareTag("EnemyBody"), other);
	}

	/// <summary>
	/// The order of checks sets priority: an evading target only uses up the swing, and a
	/// BrokenAttack scores even against a block. A reactive block comes before a plain hit, a
	/// hittable target then scores, and anything else counts as a block. A scoring hit stops the
	/// target from scoring back and closes the attacker's detectors until DelayReset reopens them.
	/// </summary>
	private void EnemyWeaponDetectMethod(bool isCollision, Collider other)
	{
		// preventAttackMore true means the current swing may still register. Every branch sets it
		// false so a swing counts once, and the attacker restores it when the action ends.
		if (!isOthersGetScore && isCollision && enemy.preventAttackMore && enemy.canGetScore && enemy.curState.canGetScore)
		{
			if (enemy.playerController.curState.stateName == "Evade_Reactive")
			{
				enemy.preventAttackMore = false;
			}
			else if (enemy.curState.stateName == "BrokenAttack")
			{
				enemy.GetScore();
				enemy.SetPrepareJumpBackAndIsBlock(true, false);
				enemy.preventAttackMore = false;
				enemy.playerController.canGetScore = false;
				enemy.ScoreDetectorsSet(false);
				StartCoroutine(delayFXShow(true, other));
				audioManager.PlaySoundEffect("BeHitted");
				audioManager.PlaySoundEffect("ScoreMachine", 0.2f);
			}
			else if (blockReactiveState.CanChangeReactive())
			{
				blockReactiveState.ChangeReactive();
				enemy.preventAttackMore = false;
				enemy.playerController.DefenceParticleShow();
				audioManager.PlaySoundEffect("Block2");
			}
			else if (enemy.playerController.curState.canBeHit)
			{
				enemy.GetScore();
				enemy.preventAttackMore = false;
				enemy.SetPrepareJumpBackAndIsBlock(true, false);
				enemy.playerController.canGetScore = false;
				enemy.ScoreDetectorsSet(false);
				StartCoroutine(delayFXShow(true, other));
				audioManager.PlaySoundEffect("BeHitted");
				audioManager.PlaySoundEffect("ScoreMachine", 0.2f);
			}
			else
			{
				// A plain block makes the attacker jump back, except from AttackTwice and
				// AttackTwice_Slow.
				if (enemy.curState.stateName != "AttackTwice" && enemy.curState.stateName != "AttackTwice_Slow")
				{
					enemy.SetPrepareJumpBackAndIsBlock(true, true);
				}
				enemy.preventAttackMore = false;
				enemy.playerController.DefenceParticleShow();
				blockState.FinishAnimationFoward();
				audioManager.PlaySoundEffect("Block");
			}
			isRaycastCollision = false;
		}
	}

	/// <summary>
	/// Mirrors EnemyWeaponDetectMethod for the player's weapon, adding "Point" sounds on scoring
	/// hits.
	/// </summary>
	private void PlayerWeaponDetectMethod(bool isCollision, Collider other)
	{
		if (!isOthersGetScore && isCollision && player.preventAttackMore && player.canGetScore && player.curState.canGetScore)
		{
			if (player.enemyController.curState.stateName == "Evade_Reactive")
			{
				player.preventAttackMore = false;
			}
			else if (player.curState.stateName == "BrokenAttack")
			{
				player.GetScore();
				player.SetPrepareJumpBackAndIsBlock(true, false);
				player.preventAttackMore = false;
				player.enemyController.canGetScore = false;
				player.ScoreDetectorsSet(false);
				StartCoroutine(delayFXShow(false, other));
				audioManager.PlaySoundEffect("Point", 0.5f);
				audioManager.PlaySoundEffect("BeHitted");
				audioManager.PlaySoundEffect("ScoreMachine", 0.2f);
			}
			else if (blockReactiveState.CanChangeReactive())
			{
				blockReactiveState.ChangeReactive();
				player.preventAttackMore = false;
				player.enemyController.DefenceParticleShow();
				audioManager.PlaySoundEffect("Block2");
			}
			else if (player.enemyController.curState.canBeHit)
			{
				player.GetScore();
				player.preventAttackMore = false;
				player.SetPrepareJumpBackAndIsBlock(true, false);
				player.enemyController.canGetScore = false;
				player.ScoreDetectorsSet(false);
				StartCoroutine(delayFXShow(false, other));
				audioManager.PlaySoundEffect("BeHitted");
				audioManager.PlaySoundEffect("ScoreMachine", 0.2f);
				audioManager.PlaySoundEffect("Point", 0.4f);
			}
			else
			{
				audioManager.PlaySoundEffect("Block");
				player.preventAttackMore = false;
				player.enemyController.DefenceParticleShow();
				if (player.curState.stateName != "AttackTwice" && player.curState.stateName != "AttackTwice_Slow")
				{
					player.SetPrepareJumpBackAndIsBlock(true, true);
				}
				blockState.FinishAnimationFoward();
			}
			isRaycastCollision = false;
		}
	}
}
