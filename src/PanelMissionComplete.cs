/*
 * Drives the end-of-mission panel for both failure and success. Either event fills in the labels,
 * hides every crown, star and particle object, picks the stars or crown group by mission type, and
 * shows the panel; when the panel's in-transition finishes, ActivateStars reveals the result. The
 * retry, close and next buttons each hide the panel and wait for OnTransitionOutFinished to set
 * mTransitionOutFinished. They then restart or exit the level through GameManager, and retry first
 * adds a half-second fade.
 */
using UnityEngine;
using System.Collections;

public class PanelMissionComplete : MonoBehaviour 
{
	public TransitionSet missionComplete;
	public TransitionSet fade;
	public GameObject completedContent;
	public GameObject failedContent;
	public UILabel titleLabel;
	public UILabel scoreLabel;
	public UILabel bestScoreLabel;
	public GameObject krownRoot;
	public GameObject krown;
	public GameObject starsRoot;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject star1Particles;
	public GameObject star2Particles;
	public GameObject star3Particles;
	public GameObject smokeParticles;

	/// <summary>
	/// Star count from the last result; zero marks a failure and makes ActivateStars play smoke
	/// instead of stars.
	/// </summary>
	private int mStarsToShow;
	/// <summary>
	/// Cleared by HideTransition and set by OnTransitionOutFinished; the button coroutines poll it
	/// once per frame.
	/// </summary>
	private bool mTransitionOutFinished;


	void OnEnable()
	{
		LevelController.OnMissionFail += OnMissionFail;
		LevelController.OnMissionComplete += OnMissionComplete;
	}


	void OnDisable()
	{
		LevelController.OnMissionFail -= OnMissionFail;
		LevelController.OnMissionComplete -= OnMissionComplete;
	}


	IEnumerator ActivateStars()
	{
		if(mStarsToShow == 0)//Fail level
		{
			smokeParticles.SetActive(true);
			smokeParticles.particleSystem.Play();
		}
		else if(krownRoot.activeSelf)//Crown level
		{
			// Crown levels reuse star2Particles for their effect.
			krown.SetActive(true);
			star2Particles.SetActive(true);
			star2Particles.particleSystem.Play();
		}
		else//Stars level
		{
			// Stars appear half a second apart: with mStarsToShow = 2, star1 shows at once, star2
			// at 0.5 s, and star3 with its particles stays inactive at 1 s.
			star1.SetActive(mStarsToShow >= 1);
			star1Particles.SetActive(mStarsToShow >= 1);
			star1Particles.particleSystem.Play();
			
			yield return new WaitForSeconds(0.5f);

			star2.SetActive(mStarsToShow >= 2);
			star2Particles.SetActive(mStarsToShow >= 2);
			star2Particles.particleSystem.Play();

			yield return new WaitForSeconds(0.5f);

			star3.SetActive(mStarsToShow >= 3);
			star3Particles.SetActive(mStarsToShow >= 3);
			star3Particles.particleSystem.Play();
		}
	}


	/// <summary>
	/// Starts the reveal; it depends on SetLevelInfo having already run for this result.
	/// </summary>
	public void OnTransitionInFinished()
	{
		StartCoroutine(ActivateStars());
	}


	public void OnTransitionOutFinished()
	{
		mTransitionOutFinished = true;
	}


	void SetLevelInfo(int score, int stars)
	{
		mStarsToShow = stars;
		// Labels read LevelManager's current level, and bestScoreLabel shows that level's stored
		// score rather than the score passed in.
		Level level = LevelManager.instance.currentLevel;

		if(titleLabel)
		{
			titleLabel.text = LevelManager.instance.currentLevel.name;
		}

		if(scoreLabel)
		{
			scoreLabel.text = "Score: " + score.ToString() + " Kcal.";
		}

		if(bestScoreLabel)
		{
			bestScoreLabel.text = "Best: " + level.score.ToString() + " Kcal.";
		}

		//Hide all objects
		krownRoot.SetActive(false);
		starsRoot.SetActive(false);
		krown.SetActive(false);
		star1.SetActive(false);
		star2.SetActive(false);
		star3.SetActive(false);
		star1Particles.SetActive(false);
		star2Particles.SetActive(false);
		star3Particles.SetActive(false);
		smokeParticles.SetActive(false);

		//Show what it's needed
		if(level.missionType == LevelData.MissionType.Score 
		   || level.missionType == LevelData.MissionType.Fish
		   || level.missionType == LevelData.MissionType.Rats
		   || level.missionType == LevelData.MissionType.Pigeons
		   || level.missionType == LevelData.MissionType.Animals
		   || level.missionType == LevelData.MissionType.Dogs)
		{
			// The six counted mission types use the stars group; every other type shows the crown
			// group instead.
			starsRoot.SetActive(true);
		}
		else
		{
			krownRoot.SetActive(true);
		}
	}


	void OnMissionFail(int score, LevelController.LevelFailType failType)
	{
		// A failure is passed on as zero stars, which ActivateStars treats as the smoke case.
		SetLevelInfo(score, 0);

		completedContent.SetActive(false);
		failedContent.SetActive(true);
		missionComplete.Show();
	}


	void OnMissionComplete(int score, int stars, LevelController.LevelSuccessType successType)
	{
		SetLevelInfo(score, stars);

		completedContent.SetActive(true);
		failedContent.SetActive(false);
		missionComplete.Show();
	}

	
	void HideTransition()
	{
		// Reset before Hide, so that an out-transition that finished earlier cannot release a
		// waiting coroutine too soon.
		mTransitionOutFinished = false;

		if(missionComplete)
		{
			missionComplete.Hide();
		}
	}

	
	IEnumerator RetryCoroutine()
	{
		HideTransition();
		
		while(!mTransitionOutFinished)
		{
			yield return null;
		}

		if(fade)
		{
			fade.Show();
			// The fade stays up for half a second, then hides as the level restarts.
			yield return new WaitForSeconds(0.5f);
			fade.Hide();
		}

		GameManager.instance.LevelRestart();
	}


	IEnumerator CloseCoroutine()
	{
		HideTransition();
		
		while(!mTransitionOutFinished)
		{
			yield return null;
		}
		
		GameManager.instance.LevelExit();
	}


	IEnumerator NextCoroutine()
	{
		HideTransition();
		
		while(!mTransitionOutFinished)
		{
			yield return null;
		}
		
		// Same steps as CloseCoroutine. After a completed mission, the flag armed in
		// PanelLevelSelect selects the next level once the top bar transitions back in.
		GameManager.instance.LevelExit();
	}

	
	public void OnRetryClick()
	{
		StartCoroutine(RetryCoroutine());
	}
	
	
	public void OnCloseClick()
	{
		StartCoroutine(CloseCoroutine());
	}


	public void OnNextClick()
	{
		StartCoroutine(NextCoroutine());
	}
}
