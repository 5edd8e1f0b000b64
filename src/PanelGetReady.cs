/*
 * Shows the get-ready fade when a level is activated and hides it when the player wakes up. A
 * restart shows the instant version instead. The back button and the Android back button exit the
 * level and hide the fade.
 */
using UnityEngine;

public class PanelGetReady : MonoBehaviour {
  
  //
  // Fields
  //
  
  public TransitionSet getReadyFade;
  public TransitionSet getReadyInstant;
  
  //
  // Unity Methods
  //
  
  void OnEnable () {
    LevelController.OnLevelRestart += OnLevelRestart;
    LevelManager.OnLevelActivated += OnLevelActivated;
    PlayerController.OnWakeUp += OnWakeUp;
  }
  
  void OnDisable () {
    LevelController.OnLevelRestart -= OnLevelRestart;
    LevelManager.OnLevelActivated -= OnLevelActivated;
    PlayerController.OnWakeUp -= OnWakeUp;
  }

  void OnLevelRestart() {
    if (getReadyInstant) {
      getReadyInstant.Show();
    }
  }
  
  void OnWakeUp() {
    if (getReadyFade) {     
      getReadyFade.Hide();
    }
  }
  
  void OnLevelActivated() {
    getReadyFade.Show();
  }
  
  //
  // Methods
  //

  public void OnBackClick() {
    GameManager.instance.LevelExit();
    getReadyFade.Hide();
  }
  
  void OnAndroidBackButton() {
    OnBackClick();
  }
}
