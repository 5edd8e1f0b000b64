// Stand-in for UnityEngine.MonoBehaviour and its coroutines, WaitForSeconds and Coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal MonoBehaviour mOwner;
		internal string mName;
		internal bool mDone;
		internal float mWaitUntil = -1f;
		internal object mWaitFor;
		internal int mLastStepFrame = -1;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mStarted;
		internal List<Coroutine> mCoroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		/// <summary>
		/// Only parameterless methods are found here, and no argument can be passed, unlike Unity's
		/// StartCoroutine(string, object), which hands one value to the method.
		/// </summary>
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
		}

		private Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			if (!mGameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mGameObject.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.mOwner = this;
			co.mName = name;
			co.mStack.Push(routine);
			mCoroutines.Add(co);
			Engine.StepCoroutine(co);
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in mCoroutines.ToArray())
			{
				if (co.mName == methodName)
				{
					co.mDone = true;
					mCoroutines.Remove(co);
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in mCoroutines)
			{
				co.mDone = true;
			}
			mCoroutines.Clear();
		}
	}
}
