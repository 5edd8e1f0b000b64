// Stand-in for PlayMaker's PlayMakerFSM component: runs the state machine on its GameObject.
// Host-only: AddState, AddTransition and AddGlobalTransition declare the graph that the scene file
// would hold.
using System;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	// The graph is declared per object by the host; an instantiated copy gets its own copy of it.
	private Fsm mFsm;
	[NonSerialized] private bool mFsmStarted;

	/// <summary>
	/// The active state's name; empty when none runs (before Start, or while disabled).
	/// </summary>
	public string ActiveStateName
	{
		get { return OwnGraph().ActiveStateName; }
	}

	/// <summary>
	/// Host-only: a state and its actions. The first state added is the start state.
	/// </summary>
	public void AddState(string name, params FsmStateAction[] actions)
	{
		OwnGraph().AddState(name, actions);
	}

	/// <summary>
	/// Host-only: in state from, event goes to state to.
	/// </summary>
	public void AddTransition(string from, string eventName, string to)
	{
		OwnGraph().AddTransition(from, eventName, to);
	}

	/// <summary>
	/// Host-only: from any state, event goes to state to.
	/// </summary>
	public void AddGlobalTransition(string eventName, string to)
	{
		OwnGraph().AddGlobalTransition(eventName, to);
	}

	/// <summary>
	/// Handled now, or after the state being entered is in; ignored while disabled or inactive.
	/// </summary>
	public void SendEvent(string eventName)
	{
		if (!mFsmStarted || !enabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		OwnGraph().Event(eventName);
	}

	private Fsm OwnGraph()
	{
		if (mFsm == null)
		{
			mFsm = new Fsm(this);
		}
		else if (!mFsm.IsOwnedBy(this))
		{
			mFsm = mFsm.CopyFor(this);
		}
		return mFsm;
	}

	void Start()
	{
		mFsmStarted = true;
		OwnGraph().Restart();
	}

	void OnEnable()
	{
		// Enabled again: back to the start state.
		if (mFsmStarted)
		{
			OwnGraph().Restart();
		}
	}

	void OnDisable()
	{
		OwnGraph().Stop();
	}

	void Update()
	{
		OwnGraph().Update();
	}
}
