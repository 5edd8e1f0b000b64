/*
 * Each frame copies the Player-tagged object's x position into the runner's distance, except while
 * the runner's debug flag is set.
 */
using UnityEngine;

[RequireComponent(typeof(Runner))]
public class RunnerDistanceFromPlayer : MonoBehaviour 
{
	private GameObject mPlayer;
	private Runner mRunner;
	
	void Awake()
	{
		mPlayer = GameObject.FindGameObjectWithTag("Player");
		mRunner = GetComponent<Runner>();
		
	}
	
	void Update()
	{
		if(mPlayer && false == mRunner.debugEnabled)
			mRunner.distance = mPlayer.transform.position.x;
		
	}
}
