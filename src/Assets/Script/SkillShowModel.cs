/*
 * Demonstrates a three-move combo on a display model. Calling ChangeState with three state names
 * starts a coroutine that, at fixed intervals, snaps the model to its starting position, moves the
 * UI light marker and enters each named state in turn, then raises E_SkillShowDone and hides the
 * model. Between moves, FixedUpdate runs the current state and StateChanger sends the model back
 * to Idle once that state allows a change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillShowModel : FSMController
{
	[SerializeField]
	private Transform weaponParent;
	private bool isIdleState;
	private Vector3 orignPos;
	[SerializeField]
	private EquipControllUI equipControllUI;

	public event Void_NoneHandler E_SkillShowDone;

	private void Awake()
	{
		ExtentionMethod.RegisterAllOfState(this, true);
		ChangeState(stateDic["Idle"]);
		orignPos = transform.position;
	}

	private void OnEnable()
	{
		ChangeState(stateDic["Idle"]);
		isIdleState = true;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		StateChanger();
	}

	public void ModelShow(int suitID)
	{
		// Hides every child under weaponParent, then re-enables the parent and only the child
		// named by suitID; suitID 3 shows the child "3".
		gameObject.SetActiveRecursively(true);
		weaponParent.gameObject.SetActiveRecursively(false);
		weaponParent.gameObject.active = true;
		weaponParent.Find(suitID.ToString()).gameObject.active = true;
	}

	public void ModelDisShow()
	{
		gameObject.SetActiveRecursively(false);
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

	public void ChangeState(string stateName1, string stateName2, string stateName3)
	{
		StartCoroutine(DelayAttack(stateName1, stateName2, stateName3));
	}

	/// <summary>
	/// Timeline from the call: light 1 and move one at 0.5 s, light 4 at 2.0 s, light 2 and move
	/// two at 2.5 s, light 4 at 4.0 s, light 3 and move three at 4.5 s, and done at 6.0 s.
	/// </summary>
	private IEnumerator DelayAttack(string stateName1, string stateName2, string stateName3)
	{
		ResetCharactorPos();
		equipControllUI.InitiateData();
		yield return new WaitForSeconds(0.5f);
		equipControllUI.LightPosChange(1);
		switch (stateName1)
		{
		// Block_Reactive has ChangeReactive called on it before it is entered, as ScoreDetector
		// does when it triggers a reactive block.
		case "Block_Reactive":
			Block_ReactiveState blockReactive1 = stateDic[stateName1] as Block_ReactiveState;
			blockReactive1.ChangeReactive();
			ChangeState(blockReactive1);
			// Clearing isIdleState lets StateChanger return the model to Idle when the move
			// finishes.
			isIdleState = false;
			break;
		default:
			ChangeState(stateDic[stateName1]);
			isIdleState = false;
			break;
		}
		yield return new WaitForSeconds(1.5f);
		ResetCharactorPos();
		equipControllUI.LightPosChange(4);
		yield return new WaitForSeconds(0.5f);
		equipControllUI.LightPosChange(2);
		switch (stateName2)
		{
		case "Block_Reactive":
			Block_ReactiveState blockReactive2 = stateDic[stateName2] as Block_ReactiveState;
			blockReactive2.ChangeReactive();
			ChangeState(blockReactive2);
			isIdleState = false;
			break;
		default:
			ChangeState(stateDic[stateName2]);
			isIdleState = false;
			break;
		}
		yield return new WaitForSeconds(1.5f);
		ResetCharactorPos();
		equipControllUI.LightPosChange(4);
		yield return new WaitForSeconds(0.5f);
		equipControllUI.LightPosChange(3);
		switch (stateName3)
		{
		case "Block_Reactive":
			Block_ReactiveState blockReactive3 = stateDic[stateName3] as Block_ReactiveState;
			blockReactive3.ChangeReactive();
			ChangeState(blockReactive3);
			isIdleState = false;
			break;
		default:
			ChangeState(stateDic[stateName3]);
			isIdleState = false;
			break;
		}
		yield return new WaitForSeconds(1.5f);
		E_SkillShowDone();
		ModelDisShow();
	}

	private void ResetCharactorPos()
	{
		transform.position = orignPos;
	}

	private void StateChanger()
	{
		if (!isIdleState && curState.canChangeState)
		{
			ChangeState(stateDic["Idle"]);
			isIdleState = true;
		}
	}
}
