/*
 * Previews the selected level and runs the load sequence when play is pressed. When an unlocked
 * level is selected, the panel fills in the title, target text, stars or crown, icon and objective
 * bar, then transitions to the preview. Pressing play sets mPlayLevel and goes back. When the
 * preview's out-transition ends the loading set is shown, and its in-transition triggers
 * LevelManager.Load. OnLevelReady hides the loading set, and when that out-transition ends the
 * loaded scene is activated and mPlayLevel is cleared.
 */
using UnityEngine;

public class PanelMissionPreview : MonoBehaviour 
{
	public string surviveMessage;
	public string collectAllMessage;
	public TransitionSet missionPreview;
	public TransitionSet loading;
	public UILabel titleLabel;
	public UILabel missionTargetLabel;
	public GameObject krownRoot;
	public GameObject krown;
	public GameObject starsRoot;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public UISprite iconMission;
	public UISprite missionObjectiveBar;

	private Level mLevel;
	/// <summary>
	/// True from the play click until the loaded scene is activated; while false, finished
	/// transitions of the preview or loading sets start no load.
	/// </summary>
	private bool mPlayLevel;


	void OnEnable()
	{
		LevelManager.OnLevelSelected += OnLevelSelected;
		UITransition.OnTransitionFinished += OnTransitionFinished;
		LevelManager.OnLevelReady += OnLevelReady;
	}



	void OnDisable()
	{
		LevelManager.OnLevelSelected -= OnLevelSelected;
		UITransition.OnTransitionFinished -= OnTransitionFinished;
		LevelManager.OnLevelReady -= OnLevelReady;
	}


	void OnLevelReady()
	{
		if(loading)
		{
			loading.Hide();
		}
	}


	void OnTransitionFinished(UITransition transition, bool transitionIn)
	{
		// Both missionPreview and loading are read for every finished transition, so both need to
		// be assigned while this panel is enabled.
		if(transition == missionPreview.transitionOut && !transitionIn)
		{
			if(mPlayLevel && loading)
			{
				loading.Show();
			}
		}
		else if(transition == loading.transitionIn || transition == loading.transitionOut)
		{
			if(transitionIn)//Fade in completed
			{
				if(mPlayLevel && mLevel)
				{
					// Loading starts only after the loading screen has fully transitioned in.
					LevelManager.instance.Load(mLevel);
				}
			}
			else//Fade out
			{
				if(mPlayLevel)
				{
					mPlayLevel = false;
					// Activation waits until the loading screen, hidden by OnLevelReady, has
					// finished its out-transition.
					LevelManager.instance.ActivateLoadedScene();
				}
			}
		}
	}


	void OnLevelSelected(Level level)
	{
		mLevel = level;
		
		// A locked level is still stored in mLevel, but no preview is shown.
		if(!mLevel.isLocked)
		{
			SetLevelInfo();
			UITransitionManager.MakeTransition(missionPreview, null);
		}
	}


	void SetLevelInfo()
	{
		if(!mLevel)
		{
			return;
		}

		string missionTarget = string.Empty;
		
		//Change components
		krownRoot.SetActive(false);
		starsRoot.SetActive(false);
		
		if(mLevel.missionType == LevelData.MissionType.Score 
		   || mLevel.missionType == LevelData.MissionType.Fish
		   || mLevel.missionType == LevelData.MissionType.Rats
		   || mLevel.missionType == LevelData.MissionType.Pigeons
		   || mLevel.missionType == LevelData.MissionType.Animals
		   || mLevel.missionType == LevelData.MissionType.Dogs)
		{
			// Only the first missionTarget entry is shown, so a target of 30 reads "x 30"; an
			// empty array leaves the text empty.
			if(mLevel.missionTarget.Length > 0)
			{
				missionTarget = "x " + mLevel.missionTarget[0].ToString();
			}
			starsRoot.SetActive(true);
			
			// qualitativeScore lights stars cumulatively, so a value of 2 shows star1 and star2.
			star1.SetActive(mLevel.qualitativeScore >= 1);
			star2.SetActive(mLevel.qualitativeScore >= 2);
			star3.SetActive(mLevel.qualitativeScore >= 3);
		}
		else
		{
			// Survive gets its own message; every other crown-group type gets collectAllMessage.
			if(mLevel.missionType == LevelData.MissionType.Survive)
			{
				missionTarget = surviveMessage;
			}
			else
			{
				missionTarget = collectAllMessage;
			}
			
			krownRoot.SetActive(true);
			krown.SetActive(mLevel.qualitativeScore >= 1);
		}
		
		if(titleLabel)
		{
			titleLabel.text = mLevel.name;
		}
		
		if(missionTargetLabel)
		{
			missionTargetLabel.text = missionTarget;
		}
		
		if(iconMission)
		{
			// Types with no branch here, such as Dogs, keep whatever sprite the previous level
			// set.
			if(mLevel.missionType == LevelData.MissionType.Score)
			{
				iconMission.spriteName = "icon_kcal";
			}
			else if(mLevel.missionType == LevelData.MissionType.Rats)
			{
				iconMission.spriteName = "icon_rat";
			}
			else if(mLevel.missionType == LevelData.MissionType.Fish)
			{
				iconMission.spriteName = "icon_fish";
			}
			else if(mLevel.missionType == LevelData.MissionType.Pigeons)
			{
				iconMission.spriteName = "icon_pigeon";
			}
			else if(mLevel.missionType == LevelData.MissionType.Animals)
			{
				iconMission.spriteName = "icon_pigeon_rat";
			}
			else if(mLevel.missionType == LevelData.MissionType.Survive)
			{
				iconMission.spriteName = "icon_survive";
			}
			else if(mLevel.missionType == LevelData.MissionType.AllFish)
			{
				iconMission.spriteName = "icon_fish";
			}
			else if(mLevel.missionType == LevelData.MissionType.AllPigeons)
			{
				iconMission.spriteName = "icon_pigeon";
			}
		}
		
		if(missionObjectiveBar)
		{
			// Animals and Survive share the kcal objective bar.
			if(mLevel.missionType == LevelData.MissionType.Score)
			{
				missionObjectiveBar.spriteName = "mission_objective_bar_kcal";
			}
			else if(mLevel.missionType == LevelData.MissionType.Rats)
			{
				missionObjectiveBar.spriteName = "mission_objective_bar_rats";
			}
			else if(mLevel.missionType == LevelData.MissionType.Fish)
			{
				missionObjectiveBar.spriteName = "mission_objective_bar_fish";
			}
			else if(mLevel.missionType == LevelData.MissionType.Pigeons)
			{
				missionObjectiveBar.spriteName = "mission_objective_bar_pigeon";
			}
			else if(mLevel.missionType == LevelData.MissionType.Animals)
			{
				missionObjectiveBar.spriteName = "mission_objective_bar_kcal";
			}
			else if(mLevel.missionType == LevelData.MissionType.Survive)
			{
				missionObjectiveBar.spriteName = "mission_objective_bar_kcal";
			}
			else if(mLevel.missionType == LevelData.MissionType.AllFish)
			{
				missionObjectiveBar.spriteName = "mission_objective_bar_fish";
			}
			else if(mLevel.missionType == LevelData.MissionType.AllPigeons)
			{
				missionObjectiveBar.spriteName = "mission_objective_bar_pigeon";
			}
		}
	}
	
	
	public void OnPlayClick()
	{
		mPlayLevel = true;
		UITransitionManager.GoBack();
	}
}
