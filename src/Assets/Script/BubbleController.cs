/*
 * Bubbles are pooled objects that drift each frame along a fixed down-and-left direction after
 * BubbleShow places them at one of the first three spawn positions. A bubble stops when a weapon
 * hits it or when it sinks below groundHeight, and in both cases it returns to the pool 0.1 s
 * later. InitiateData must run before a bubble is shown, because it supplies the pool, the player
 * and the manager and computes the direction. A hit adds score through the manager, while reaching
 * the ground lowers FaultTimes and shows a miss.
 */
using UnityEngine;
using System.Collections;

public class BubbleController : MonoBehaviour
{
	private bool hasTouchSomething;
	private bool canMove;
	private Vector3 velocityDirection;
	private float Angle = 70f;
	private float velocityValue = 1f;
	private float groundHeight = 0.2f;
	private BubbleObjectPool pool;
	private HitBubblePlayerController playerConroller;
	private HitBubblesManager manager;

	private void Start()
	{
		velocityValue = CSVManager.Instance.CSV_BubbleGameDic[7].Parameter1;
	}

	private void Update()
	{
		VelocityControll();
		GroundDetect();
	}

	private void OnTriggerStay(Collider other)
	{
		// hasTouchSomething keeps a bubble from scoring again on later stay callbacks during the
		// 0.1 s before it is removed.
		if (!hasTouchSomething && other.gameObject.CompareTag("PlayerWeapon") && playerConroller.curEnumState == CharactorState.Attack)
		{
			BeHit();
		}
	}

	private void GroundDetect()
	{
		if (!hasTouchSomething)
		{
			if (transform.position.y < groundHeight)
			{
				DropToSometing(true);
			}
		}
	}

	private void VelocityControll()
	{
		if (canMove)
		{
			transform.Translate(Time.deltaTime * velocityDirection * velocityValue, Space.World);
		}
	}

	public void BubbleShow(Vector3[] bornPositions)
	{
		// The integer overload of Random.Range excludes its upper bound, so only indices 0 to 2
		// are picked.
		int index = Random.Range(0, 3);
		transform.position = bornPositions[index];
		gameObject.SetActiveRecursively(true);
		canMove = true;
		hasTouchSomething = false;
	}

	public void BeHit()
	{
		hasTouchSomething = true;
		canMove = false;
		manager.GetScore();
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect("Bomb");
		StartCoroutine(DelayRemove());
	}

	public void DropToSometing(bool scoreReduced)
	{
		hasTouchSomething = true;
		canMove = false;
		if (scoreReduced)
		{
			manager.FaultTimes--;
			manager.UIController.MissShow();
		}
		StartCoroutine(DelayRemove());
	}

	private IEnumerator DelayRemove()
	{
		yield return new WaitForSeconds(0.1f);
		pool.RemoveGameObject(this);
	}

	public void InitiateData(BubbleObjectPool pool, HitBubblePlayerController playerConroller, HitBubblesManager manager)
	{
		this.pool = pool;
		this.playerConroller = playerConroller;
		this.manager = manager;
		// (-1, -tan 70°) is about (-1, -2.75), which normalizes to roughly (-0.34, -0.94), so the
		// bubble falls steeply while drifting left.
		velocityDirection = new Vector3(-1f, -Mathf.Tan(Mathf.Deg2Rad * Angle)).normalized;
	}
}
