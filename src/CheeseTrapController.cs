/*
 * A trap that plays Closing the first time the cat hits it, and returns to Idle at Start and on
 * each level restart.
 */
using UnityEngine;

public class CheeseTrapController : MonoBehaviour
{
	private bool mTriggered;
	private Animator mAnim;
	
	private void Awake()
	{
		mAnim = this.GetComponentInChildren<Animator>();
	}
	
	private void Start()
	{
		Init();
	}
	
	private void OnEnable()
	{
		LevelController.OnLevelRestart += OnLevelRestart;
	}
	
	private void OnDisable()
	{
		LevelController.OnLevelRestart -= OnLevelRestart;	
	}
	
	private void OnLevelRestart()
	{
		Init();
	}
	
	private void Init()
	{
		mTriggered = false;
		if (mAnim)
		{
			mAnim.Play("Idle");
		}
	}

	private void OnCatHit()
	{
		// mTriggered stops repeated hits from restarting the closing animation.
		if (!mTriggered)
		{
			mTriggered = true;

			if (mAnim)
			{
				mAnim.Play("Closing");
			}
		}
	}
}
