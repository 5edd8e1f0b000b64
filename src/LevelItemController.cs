/*
 * Drives one level-select button. Assigning a level writes its one-based position in
 * LevelManager's list to the label and refreshes the look. UpdateStatus runs again on enable and
 * on each mission-complete event, so the lock, stars and crown follow progress. A click on an
 * unlocked item is forwarded to LevelManager.SelectLevel.
 */
using UnityEngine;

public class LevelItemController : MonoBehaviour {

  //
  // Fields
  //
  
  public UILabel levelIndex;
  public UISprite buttonSprite;
  public UISprite lockSprite;
  public UISprite krown;
  public Color disabledColor;
  public GameObject[] stars;

  private Level mLevel;

  //
  // Properties
  //

  public Level level {
    get {
      return mLevel;
    }
    set {
      mLevel = value;
      // GetLevelIndex returns -1 for a level missing from the manager's list, so the label then
      // reads 0; the first level reads 1.
      int index = LevelManager.instance.GetLevelIndex(mLevel) + 1;
      
      levelIndex.text = index.ToString();

      UpdateStatus();
    }
  }

  //
  // Methods
  //

  public void OnClick() {
    if (!level.isLocked) {
      LevelManager.instance.SelectLevel(level);
    }
  }

  private void OnEnable() {
    UpdateStatus();
    // Subscribed only while enabled and removed in OnDisable, so a destroyed item leaves no
    // handler on the static event.
    LevelController.OnMissionComplete += OnMissionComplete;
  }

  private void OnDisable() {
    LevelController.OnMissionComplete -= OnMissionComplete;
  }

  private void OnMissionComplete(int score, int stars, LevelController.LevelSuccessType successType) {
    UpdateStatus();
  }
  
  /// <summary>
  /// Shows the first qualitativeScore stars and hides the rest; e.g. 2 with three stars shows stars
  /// 0 and 1, and any score above the array length shows all of them.
  /// </summary>
  private void UpdateStars(int qualitativeScore) {
    for (int i = 0; i < stars.Length; i++) {
      stars[i].SetActive(i < qualitativeScore);
    }
  }

  private void UpdateStatus() {
    
    if (level) {
      
      Color color = Color.white;
      string buttonSpriteName = "button_level_select";
      
      if (lockSprite) {
        lockSprite.gameObject.SetActive(level.isLocked);
      }
      
      // Crown and stars are reset first, so locked levels show neither and the branch below only
      // switches on what applies.
      krown.gameObject.SetActive(false);
      UpdateStars(0);
      
      if (level.isLocked) {
        color = disabledColor;
      } else {
        // These three mission types use the special sprite and a crown, shown once the score
        // reaches 1, instead of stars.
        if (level.missionType == LevelData.MissionType.AllFish 
            || level.missionType == LevelData.MissionType.AllPigeons
            || level.missionType == LevelData.MissionType.Survive) {

          buttonSpriteName = "button_level_select_special";

          krown.gameObject.SetActive(level.qualitativeScore >= 1);
          
        } else {
          UpdateStars(level.qualitativeScore);
        }
      }
      
      if (buttonSprite && levelIndex) {    
        buttonSprite.spriteName = buttonSpriteName;
        buttonSprite.color = color;
        levelIndex.color = color;
      }
    }
  }

}
