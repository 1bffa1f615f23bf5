/*
 * Runs a set of states keyed by their STATE number, calling Exit and Enter on each transition and
 * remembering one previous state. Build it with an initial state, or with the empty constructor
 * followed by AddState and StartFSM. Until one of those starts it, CustomUpdate does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSM {
	
	State actualState;
	State lastState;
	
	Dictionary<int,State> dicStates;
	
	bool FSMactive;
	
	public FSM(State initialState){
		dicStates = new Dictionary<int, State>();
		dicStates.Add(initialState.STATE,initialState);
		actualState = initialState;
		lastState = null;
		FSMactive = true;
		actualState.Enter();
	}	
	
	public FSM()
	{
		dicStates = new Dictionary<int, State>();
	}
	
	/// <summary>
	/// -1 stands for no current state.
	/// </summary>
	public int ACTUAL_STATE {get
		{
			if(actualState != null){
				return actualState.STATE;
			}
			return -1;
		}private set{}}
	
	public int LAST_STATE {get
		{
			if(lastState != null){
				return lastState.STATE;
			}
			return -1;
		}private set{}}
	
	/// <summary>
	/// Dictionary.Add throws if a state with the same number is already registered.
	/// </summary>
	public void AddState(State state)
	{
		dicStates.Add(state.STATE,state);
	}
	
	/// <summary>
	/// Does not register the state, so ChangeState can only come back to it if it was also added
	/// with AddState.
	/// </summary>
	public void StartFSM(State state)
	{
		actualState = state;
		lastState = null;
		FSMactive = true;
		actualState.Enter();
	}
	
	/// <summary>
	/// An unknown number is ignored and the current state keeps running.
	/// </summary>
	public void ChangeState(int istate){
		if(dicStates.ContainsKey(istate)){
			actualState.Exit();
			lastState = actualState;
			State newState = dicStates[istate];
			actualState = newState;
			actualState.Enter();
		}

	}
	
	/// <summary>
	/// Swaps the current and last states, so two calls in a row toggle between the same two states.
	/// </summary>
	public void ReturnToLastState()
	{
		actualState.Exit();
		State tempState = actualState;
		actualState = lastState;
		actualState.Enter();
		lastState = tempState;
	}
	
	public void CustomUpdate(float delta)
	{
		if(FSMactive && actualState != null){
			actualState.Execute(delta);
		}
	}

	/// <summary>
	/// Clears only the registry; the current state still receives CustomUpdate.
	/// </summary>
	public void Release()
	{
		dicStates.Clear();	
	}	
}
