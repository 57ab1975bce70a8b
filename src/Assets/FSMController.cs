/*
 * Runs one current state per physics step and swaps states through ExitState then EnterState;
 * states are registered by stateName, and the first one registered becomes current.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSMController : MonoBehaviour {
	public BaseState curState;
	public Dictionary<string,BaseState> stateDic = new Dictionary<string, BaseState>();

	protected virtual void FixedUpdate(){
		StateExcute();
	}
	public void ChangeState(BaseState state){
		curState.ExitState ();
		curState = state;
		curState.EnterState ();
	}
	protected void StateExcute(){
		if (curState!= null) {
			curState.ExcuteState();
		}
	}
	public void RegisterState(BaseState state){
		if (stateDic.Count == 0) {
			curState = state;
		}
		// Dictionary.Add throws on a duplicate stateName.
		stateDic.Add(state.stateName,state);
	}
}
