/*
 * In-game HUD. It resets the objective text, stars and mission icon when LevelManager reports a
 * level ready, then unpauses. It updates the score, objective counter and stars from
 * LevelController events. It shows the panel on player wake-up and hides it on mission fail or
 * complete. GameManager's pause event switches the pause content and icon.
 */
using UnityEngine;

public class PanelInGame : MonoBehaviour
{
  public TransitionSet inGame;

  public UILabel scoreLabel;

  public UILabel objectiveLabel;

  public UISprite iconMission;

  public UISprite iconPause;

  public GameObject pauseContent;

  public UISprite[] stars;

  /// <summary>
  /// True from wake-up until the mission fails or completes; only then does an application pause
  /// pause the game.
  /// </summary>
  private bool mPauseAllowed = false;

  private void OnEnable()
  {
    GameManager.OnPause += OnPause;

    LevelController.OnScoreUpdated += OnScoreUpdated;
    LevelController.OnMissionFail += OnMissionFail;
    LevelController.OnMissionComplete += OnMissionComplete;

    PlayerController.OnWakeUp += OnWakeUp;

    LevelManager.OnLevelReady += OnLevelReady;

    LevelController.OnMissionObjectiveScoreUpdated += OnMissionObjectiveScoreUpdated;
  }

  private void OnDisable()
  {
    GameManager.OnPause -= OnPause;

    LevelController.OnScoreUpdated -= OnScoreUpdated;
    LevelController.OnMissionFail -= OnMissionFail;
    LevelController.OnMissionComplete -= OnMissionComplete;

    PlayerController.OnWakeUp -= OnWakeUp;

    LevelManager.OnLevelReady -= OnLevelReady;

    LevelController.OnMissionObjectiveScoreUpdated -= OnMissionObjectiveScoreUpdated;
  }

  private void OnMissionObjectiveScoreUpdated(int score, int max)
  {
    Level level = LevelManager.instance.currentLevel;

    // Survive missions get no counter or stars; the label keeps the empty text set in
    // OnLevelReady.
    if (level.missionType == LevelData.MissionType.Survive)
    {
      return;
    }

    if (objectiveLabel) 
    {
      objectiveLabel.text = score.ToString() + " / " + max.ToString();
    }

    // AllFish and AllPigeons show the counter but no stars.
    if (level.missionType == LevelData.MissionType.Score ||
        level.missionType == LevelData.MissionType.Fish ||
        level.missionType == LevelData.MissionType.Rats ||
        level.missionType == LevelData.MissionType.Pigeons ||
        level.missionType == LevelData.MissionType.Animals ||
        level.missionType == LevelData.MissionType.Dogs)
    {
      int qualitativeScore = level.CalculateQualitativeScore(score);
      // Stars light from the front; e.g. 2 with three stars: star 0 (2>0) on, star 1 (1>0) on,
      // star 2 (0>0) off. A negative score clamps to 0, leaving all stars off.
      qualitativeScore = Mathf.Clamp(qualitativeScore, 0, stars.Length);
      for (int i = 0; i < stars.Length; i++)
      {
        stars[i].gameObject.SetActive(qualitativeScore > 0);
        qualitativeScore--;
      }
    }
  }

  private void OnLevelReady()
  {
    Level level = LevelManager.instance.currentLevel;

    if (!level)
    {
      return;
    }

    if (objectiveLabel)
    {
      objectiveLabel.text = string.Empty;
    }

    for (int i = 0; i < stars.Length; i++)
    {
      stars[i].gameObject.SetActive(false);
    }

    // A mission type with no branch here keeps the icon's previous sprite.
    if (iconMission)
    {
      if (level.missionType == LevelData.MissionType.Score)
      {
        iconMission.spriteName = "icon_kcal";
      }
      else if (level.missionType == LevelData.MissionType.Rats)
      {
        iconMission.spriteName = "icon_rat";
      }
      else if (level.missionType == LevelData.MissionType.Fish || level.missionType == LevelData.MissionType.AllFish)
      {
        iconMission.spriteName = "icon_fish";
      }
      else if (level.missionType == LevelData.MissionType.Pigeons || level.missionType == LevelData.MissionType.AllPigeons)
      {
        iconMission.spriteName = "icon_pigeon";
      }
      else if (level.missionType == LevelData.MissionType.Animals)
      {
        iconMission.spriteName = "icon_pigeon_rat";
      }
      else if (level.missionType == LevelData.MissionType.Survive)
      {
        iconMission.spriteName = "icon_survive";
      }
    }

    // Ends by unpausing, so a level that was left paused starts unpaused.
    GameManager.instance.Pause(false);
  }

  private void OnScoreUpdated(int score)
  {
    if (scoreLabel)
    {
      scoreLabel.text = score.ToString() + " Kcal.";
    }
  }

  private void OnWakeUp()
  {
    mPauseAllowed = true;
    if (inGame)
    {
      inGame.Show();
    }
  }

  private void OnMissionFail(int score, LevelController.LevelFailType failType)
  {
    mPauseAllowed = false;
    if (inGame)
    {
      inGame.Hide();
    }
  }

  private void OnMissionComplete(int score, int stars, LevelController.LevelSuccessType successType)
  {
    mPauseAllowed = false;
    if (inGame)
    {
      inGame.Hide();
    }
  }

  private void OnPause(bool paused)
  {
    if (pauseContent)
    {
      pauseContent.SetActive(paused);
    }

    if (iconPause)
    {
      if (paused)
      {
        // While paused, the icon shows play; otherwise it shows pause.
        iconPause.spriteName = "play";
      }
      else
      {
        iconPause.spriteName = "pause";
      }
    }
  }

  public void OnPauseClick()
  {
    GameManager.instance.TooglePause();
  }

  private void OnApplicationPause(bool paused)
  {
    // Pause(true) is called whether the app is being suspended or resumed, so the game stays
    // paused on return.
    if (mPauseAllowed)
    {
      GameManager.instance.Pause(true);
    }
  }
}
