/*
 * Connects a pigeon's PlayMaker state machine to its movement and to level events. Fly tweens the
 * Root child linearly 25 units toward the Fly_target direction, creating the tweener once and
 * restarting it on later flights, and the FSM gets OnFlyEnd on completion. A cat hit is only
 * recorded as a flag; the next Update sends OnEaten to the FSM and pauses the tween. A level
 * restart pauses the tween and sends OnRestart.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Holoville.HOTween;

[RequireComponent(typeof(PlayMakerFSM))]
public class PigeonController : MonoBehaviour 
{
	public float speed = 1.0f;
	public delegate void Action();
	public static Action OnEaten = delegate {};

	private PlayMakerFSM mFsm;
	private Transform root;
	private Transform flyTarget;
	private Tweener tweener;
	private bool catHit;


	void Awake()
	{
		mFsm = GetComponent<PlayMakerFSM>();
		root = transform.Find("Root");
		flyTarget = transform.Find("Fly_target");
	}


	void OnEnable()
	{
		LevelController.OnLevelRestart += OnLevelRestart;
	}


	void OnDisable()
	{
		LevelController.OnLevelRestart -= OnLevelRestart;
	}


	void OnDestroy()
	{
		if(tweener != null)
		{
			tweener.Kill();
		}
	}


	void OnLevelRestart()
	{
		if(tweener != null)
		{
			tweener.Pause();
		}

		mFsm.SendEvent("OnRestart");
	}


	void Fly()
	{
		if(speed <= 0.0f)
		{
			speed = 1.0f;
		}

		Vector3 direction = flyTarget.localPosition.normalized;

		float distance = 25.0f;
		// Duration is distance over speed, so speed 5 gives a 5 s flight; a non-positive speed was
		// reset to 1 above, which keeps this division positive.
		float time = distance/speed;

		if(tweener == null)
		{
			tweener = HOTween.To(root, time, "localPosition", direction*distance);
			tweener.easeType = EaseType.Linear;
			tweener.ApplyCallback(CallbackType.OnComplete, OnComplete);
			// Kept alive after completion so that Restart can replay it; OnDestroy kills it.
			tweener.autoKillOnComplete = false;
		}
		else
		{
			tweener.Restart();
		}
	}


	void Update()
	{
		if(catHit)
		{
			mFsm.SendEvent("OnEaten");

			if(tweener != null)
			{
				tweener.Pause();
			}

			catHit = false;
		}
	}


	void OnEatenEnter()
	{
		OnEaten();
	}


	void OnPlayerInArea()
	{
		mFsm.SendEvent("OnPlayerInArea");
	}


	void OnCatHit()
	{
		catHit = true;
	}


	void OnComplete()
	{
		mFsm.SendEvent("OnFlyEnd");
	}
}
