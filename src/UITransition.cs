using UnityEngine;

/// <summary>
/// One timed change of a panel, counted in real time so menus keep working while the game is
/// paused. Playing in activates this object at once; an out-play deactivates it when the time is
/// up. The end is raised as OnTransitionFinished and sent upwards as OnTransitionInFinished or
/// OnTransitionOutFinished.
/// </summary>
public class UITransition : MonoBehaviour
{
	public static System.Action<UITransition, bool> OnTransitionStart = delegate (UITransition a, bool b) { };
	public static System.Action<UITransition, bool> OnTransitionFinished = delegate (UITransition a, bool b) { };

	/// <summary>
	/// Transitions playing now. A replay while running is not counted twice, and a transition
	/// stopped, disabled or destroyed before its end is counted down.
	/// </summary>
	public static int runningCount = 0;

	/// <summary>
	/// Seconds of real time; zero or less ends the transition on the call that plays it.
	/// </summary>
	public float duration = 0.3f;

	private bool mRunning;
	private bool mTransitionIn;
	private float mEndTime;


	void Update()
	{
		if(mRunning && Time.realtimeSinceStartup >= mEndTime)
		{
			Finish();
		}
	}


	void OnDisable()
	{
		Stop();
	}


	/// <summary>
	/// Any other transition running on this object is stopped first, so a Show right after a Hide
	/// wins. An out-play on an object that is already inactive does nothing.
	/// </summary>
	public void Play(bool transitionIn)
	{
		foreach(UITransition other in GetComponents<UITransition>())
		{
			if(other != this)
			{
				other.Stop();
			}
		}

		if(transitionIn)
		{
			gameObject.SetActive(true);
		}

		// Update never runs under an inactive parent, so nothing is started there.
		if(!gameObject.activeInHierarchy)
		{
			return;
		}

		if(!mRunning)
		{
			mRunning = true;
			runningCount++;
		}

		mTransitionIn = transitionIn;
		mEndTime = Time.realtimeSinceStartup + duration;
		OnTransitionStart(this, transitionIn);

		if(duration <= 0f)
		{
			Finish();
		}
	}


	/// <summary>
	/// Ends a running transition without finishing it: no deactivation and no finish messages.
	/// </summary>
	void Stop()
	{
		if(mRunning)
		{
			mRunning = false;
			runningCount--;
		}
	}


	/// <summary>
	/// The count goes down first, so the deactivation's OnDisable does not count it again. The
	/// message goes upwards while the object is still active (messages skip inactive objects), and
	/// the static event comes after the deactivation, so a listener that plays this object in again
	/// is not undone.
	/// </summary>
	void Finish()
	{
		if(!mRunning)
		{
			return;
		}

		bool transitionIn = mTransitionIn;
		mRunning = false;
		runningCount--;

		if(transitionIn)
		{
			SendMessageUpwards("OnTransitionInFinished", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			SendMessageUpwards("OnTransitionOutFinished", SendMessageOptions.DontRequireReceiver);
			gameObject.SetActive(false);
		}

		OnTransitionFinished(this, transitionIn);
	}
}
