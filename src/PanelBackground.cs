/*
 * Shows the background fade when GameManager reports a level exit and hides it once LevelManager
 * activates a loaded level; it listens only while enabled.
 */
using UnityEngine;

public class PanelBackground : MonoBehaviour
{
  
  //
  // Fields
  //
  
  public TransitionSet backgroundFade;
  
  //
  // Unity Methods
  //
  
  void OnEnable () {
    
    GameManager.OnLevelExit += OnLevelExit;
    LevelManager.OnLevelActivated += OnLevelActivated;
    
  }
  
  void OnDisable () {
    
    GameManager.OnLevelExit -= OnLevelExit;
    LevelManager.OnLevelActivated -= OnLevelActivated;
    
  }
  
  void OnLevelActivated() {
    if (backgroundFade) {
      backgroundFade.Hide();
    }
  }
  
  void OnLevelExit() {
    if (backgroundFade) {
      backgroundFade.Show();
    }
  }
}
