// Stand-in for PlayMaker's Fsm (HutongGames.PlayMaker): the state machine a PlayMakerFSM runs.
// In Unity the graph is scene data; here the host declares it through PlayMakerFSM.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		internal const string finishedEvent = "FINISHED";

		private struct PendingEvent
		{
			public string name;
			// For FINISHED: the visit of the state it belongs to (-1 for a plain event).
			public int entry;
		}

		internal class State
		{
			public string name;
			public FsmStateAction[] actions;
			public Dictionary<string, string> transitions = new Dictionary<string, string>();
			public bool finishedSent;
		}

		private PlayMakerFSM mOwner;
		private List<State> mStates = new List<State>();
		private Dictionary<string, string> mGlobalTransitions = new Dictionary<string, string>();
		private State mActiveState;
		private int mEntry;
		private bool mBusy;
		private Queue<PendingEvent> mQueue = new Queue<PendingEvent>();

		internal Fsm(PlayMakerFSM owner)
		{
			mOwner = owner;
		}

		public GameObject GameObject
		{
			get { return mOwner != null ? mOwner.gameObject : null; }
		}

		internal string ActiveStateName
		{
			get { return mActiveState != null ? mActiveState.name : string.Empty; }
		}

		/// <summary>
		/// The FSM's own GameObject when the option says so (or nothing is given), else the one
		/// given.
		/// </summary>
		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null || ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner)
			{
				return GameObject;
			}
			return ownerDefault.GameObject != null ? ownerDefault.GameObject.Value : null;
		}

		//
		// The graph (declared by the host through PlayMakerFSM)
		//

		internal void AddState(string name, FsmStateAction[] actions)
		{
			if (FindState(name) != null)
			{
				throw new ArgumentException("PlayMaker: state '" + name + "' is declared twice");
			}
			State state = new State();
			state.name = name;
			state.actions = actions ?? new FsmStateAction[0];
			foreach (FsmStateAction action in state.actions)
			{
				action.mFsm = this;
			}
			mStates.Add(state);
		}

		internal void AddTransition(string from, string eventName, string to)
		{
			State state = FindState(from);
			if (state == null)
			{
				throw new ArgumentException("PlayMaker: no state '" + from + "'");
			}
			state.transitions[eventName] = to;
		}

		internal void AddGlobalTransition(string eventName, string to)
		{
			mGlobalTransitions[eventName] = to;
		}

		internal bool IsOwnedBy(PlayMakerFSM owner)
		{
			return ReferenceEquals(mOwner, owner);
		}

		/// <summary>
		/// The graph for the FSM of an instantiated copy: the same states and transitions, each
		/// action copied with its fields as they are (targets the host gave are not remapped).
		/// </summary>
		internal Fsm CopyFor(PlayMakerFSM owner)
		{
			Fsm copy = new Fsm(owner);
			foreach (State state in mStates)
			{
				copy.AddState(state.name, Array.ConvertAll(state.actions, a => a.Copy()));
				copy.FindState(state.name).transitions = new Dictionary<string, string>(state.transitions);
			}
			copy.mGlobalTransitions = new Dictionary<string, string>(mGlobalTransitions);
			return copy;
		}

		private State FindState(string name)
		{
			foreach (State state in mStates)
			{
				if (state.name == name)
				{
					return state;
				}
			}
			return null;
		}

		//
		// Running
		//

		/// <summary>
		/// Enters the start state (the first declared), leaving whatever ran before without exits.
		/// </summary>
		internal void Restart()
		{
			mQueue.Clear();
			mActiveState = null;
			mEntry++;
			if (mStates.Count == 0)
			{
				return;
			}
			bool wasBusy = mBusy;
			mBusy = true;
			Enter(mStates[0]);
			mBusy = wasBusy;
			Drain();
		}

		/// <summary>
		/// Disabled: no active state until the next Restart.
		/// </summary>
		internal void Stop()
		{
			mQueue.Clear();
			mActiveState = null;
			mEntry++;
		}

		internal void Event(string eventName)
		{
			if (mActiveState == null)
			{
				return;
			}
			PendingEvent e = new PendingEvent();
			e.name = eventName;
			e.entry = -1;
			mQueue.Enqueue(e);
			Drain();
		}

		internal void ActionFinished(FsmStateAction action)
		{
			if (mActiveState == null || Array.IndexOf(mActiveState.actions, action) < 0)
			{
				return;
			}
			CheckFinished();
			Drain();
		}

		/// <summary>
		/// Handles queued events in order. Events sent while a state is entered or left wait here
		/// until that is over.
		/// </summary>
		private void Drain()
		{
			if (mBusy)
			{
				return;
			}
			mBusy = true;
			try
			{
				int steps = 0;
				while (mQueue.Count > 0)
				{
					if (++steps > 1000)
					{
						Debug.LogError("PlayMaker: " + mOwner.name + " keeps switching states; events dropped");
						mQueue.Clear();
						break;
					}
					PendingEvent e = mQueue.Dequeue();
					if (mActiveState == null || (e.entry >= 0 && e.entry != mEntry))
					{
						continue;
					}
					State to = FindTarget(e.name);
					if (to != null)
					{
						SwitchTo(to);
					}
				}
			}
			finally
			{
				mBusy = false;
			}
		}

		private State FindTarget(string eventName)
		{
			string to;
			if (!mActiveState.transitions.TryGetValue(eventName, out to) && !mGlobalTransitions.TryGetValue(eventName, out to))
			{
				return null;
			}
			State state = FindState(to);
			if (state == null)
			{
				Debug.LogError("PlayMaker: " + mOwner.name + " has no state '" + to + "' for event " + eventName);
			}
			return state;
		}

		private void SwitchTo(State to)
		{
			State from = mActiveState;
			int entry = mEntry;
			foreach (FsmStateAction action in from.actions)
			{
				Run(action, "OnExit");
				if (mEntry != entry)
				{
					return;
				}
			}
			Enter(to);
		}

		private void Enter(State state)
		{
			mActiveState = state;
			int entry = ++mEntry;
			state.finishedSent = false;
			foreach (FsmStateAction action in state.actions)
			{
				action.mFinished = false;
			}
			foreach (FsmStateAction action in state.actions)
			{
				Run(action, "OnEnter");
				if (mEntry != entry)
				{
					return;
				}
			}
			CheckFinished();
		}

		private void CheckFinished()
		{
			if (mActiveState == null || mActiveState.finishedSent)
			{
				return;
			}
			foreach (FsmStateAction action in mActiveState.actions)
			{
				if (!action.mFinished)
				{
					return;
				}
			}
			mActiveState.finishedSent = true;
			PendingEvent e = new PendingEvent();
			e.name = finishedEvent;
			e.entry = mEntry;
			mQueue.Enqueue(e);
		}

		/// <summary>
		/// Each frame: OnUpdate for the active state's unfinished actions.
		/// </summary>
		internal void Update()
		{
			State state = mActiveState;
			if (state == null)
			{
				return;
			}
			int entry = mEntry;
			foreach (FsmStateAction action in state.actions)
			{
				if (!action.mFinished)
				{
					Run(action, "OnUpdate");
					if (mEntry != entry)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// An action that throws is logged and the FSM goes on, as a script error in Unity does.
		/// </summary>
		private void Run(FsmStateAction action, string step)
		{
			try
			{
				switch (step)
				{
					case "OnEnter":
						action.OnEnter();
						break;
					case "OnUpdate":
						action.OnUpdate();
						break;
					default:
						action.OnExit();
						break;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + action.GetType().Name + "." + step + " in " + mOwner.name + ")\n" + e.StackTrace);
			}
		}
	}
}
