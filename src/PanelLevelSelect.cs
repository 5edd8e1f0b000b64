/*
 * Keeps the level-select top bar and scroll view in step with game events, subscribing in OnEnable
 * and unsubscribing in OnDisable. It remembers the last selected level. A completed mission arms a
 * flag, so that the next time the top bar's in-transition finishes, the scroll view pages to the
 * next level's world and that level is selected. Activating a level disarms the flag and hides the
 * top bar, and exiting a level shows the top bar again.
 */
using UnityEngine;

public class PanelLevelSelect : MonoBehaviour
{
	public TransitionSet levelSelectTop;
	public LevelsScrollView levelsScrollView;
	/// <summary>
	/// Last level reported by LevelManager.OnLevelSelected; it is the base from which GetNextLevel
	/// picks after a mission.
	/// </summary>
	private Level mSelectedLevel;
	private bool mSelectNextLevel;


	void OnEnable()
	{
		GameManager.OnLevelExit += OnLevelExit;
		LevelManager.OnLevelActivated += OnLevelActivated;
		LevelManager.OnLevelSelected += OnLevelSelected;
		UITransition.OnTransitionStart += OnTransitionStart;
		UITransition.OnTransitionFinished += OnTransitionFinished;
		LevelController.OnMissionComplete += OnMissionComplete;
	}


	void OnDisable()
	{
		GameManager.OnLevelExit -= OnLevelExit;
		LevelManager.OnLevelActivated -= OnLevelActivated;
		LevelManager.OnLevelSelected -= OnLevelSelected;
		UITransition.OnTransitionStart -= OnTransitionStart;
		UITransition.OnTransitionFinished -= OnTransitionFinished;
		LevelController.OnMissionComplete -= OnMissionComplete;
	}



	void OnMissionComplete(int score, int stars, LevelController.LevelSuccessType successType)
	{
		mSelectNextLevel = true;
	}


	void OnTransitionStart(UITransition transition, bool transitionIn)
	{
	}


	void OnTransitionFinished(UITransition transition, bool transitionIn)
	{
		// Only the top bar's own in-transition counts, since other panels finish transitions too.
		// mSelectNextLevel is set only by a completed mission and is cleared once used or when a
		// level activates.
		if(transition == levelSelectTop.transitionIn && transitionIn && mSelectNextLevel)
		{
			mSelectNextLevel = false;
			// GetNextLevel works from mSelectedLevel, so this path relies on a level having been
			// selected before the mission began.
			Level nextLevel = LevelManager.instance.GetNextLevel(mSelectedLevel);
			ShowLevelPage(nextLevel);
			LevelManager.instance.SelectLevel(nextLevel);
		}
	}


	void OnLevelSelected(Level level)
	{
		mSelectedLevel = level;
	}


	void ShowLevelPage(Level level)
	{
		// With no scroll view assigned, the page change is skipped but the next level is still
		// selected.
		if(levelsScrollView)
		{
			int worldIndex = LevelManager.instance.GetWorldIndexFromLevel(level);
			levelsScrollView.SelectPage(worldIndex);
		}
	}


	void OnLevelActivated()
	{
		mSelectNextLevel = false;

		if(levelSelectTop)
		{
			levelSelectTop.Hide();
		}
	}

	
	void OnLevelExit()
	{
		if(levelSelectTop)
		{
			levelSelectTop.Show();
		}
	}
	
	
	void OnAndroidBackButton()
	{
		UITransitionManager.GoBack();
	}
}
