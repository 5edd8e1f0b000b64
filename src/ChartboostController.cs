/*
 * Shows a Chartboost interstitial two seconds after a mission fails or completes, at most one
 * every secondsBetweenAds seconds. Enabling initializes the SDK with the Android credentials and
 * subscribes to the mission events; disabling destroys the session and unsubscribes. An
 * interstitial is cached at Start and after every show attempt.
 */
using UnityEngine;
using System.Collections;
using Chartboost;
using System.Collections.Generic;

public class ChartboostController: MonoBehaviour
{
	public string iosAppId;
	public string iosAppSig;
	
	public string androidAppId;
	public string androidAppSig;
	
	private float mLastAdTime;
	public int secondsBetweenAds = 90;
	
	void Start()
	{
		CBBinding.cacheInterstitial("Default");
	}
	
	private void OnMissionFail(int score, LevelController.LevelFailType failType)
	{
		ShowInterstitialDelayed(2.0f);
	}
	
	private void OnMissionComplete(int score, int stars, LevelController.LevelSuccessType successType)
	{
		ShowInterstitialDelayed(2.0f);
	}
	
	public void ShowInterstitial()
	{
		ShowInterstitialDelayed(0.0f);
	}
	
	public void ShowInterstitialDelayed(float delay)
	{
		StartCoroutine(ShowInterstitialCoroutine(delay));
	}
	
	private IEnumerator ShowInterstitialCoroutine(float delay)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		
		// send only 1 ad every x seconds
		if (Time.time - mLastAdTime >= secondsBetweenAds)
		{
			mLastAdTime = Time.time;
			CBBinding.showInterstitial("Default");
		}	
		
		CBBinding.cacheInterstitial("Default");
	}
	
	private void Update()
	{
		// handle clicking of 'back' button
		if (CBBinding.isImpressionVisible() && (Input.GetKeyUp(KeyCode.Escape)))
		{
			CBBinding.onBackPressed();
		}
	}

	private void OnEnable()
	{
		CBBinding.init(androidAppId, androidAppSig);
		LevelController.OnMissionFail += OnMissionFail;
		LevelController.OnMissionComplete += OnMissionComplete;
	}

	private void OnDisable()
	{
		CBBinding.destroy();
		LevelController.OnMissionFail -= OnMissionFail;
		LevelController.OnMissionComplete -= OnMissionComplete;
	}

    void OnApplicationPause(bool paused)
	{
        CBBinding.pause(paused);
	}
}
