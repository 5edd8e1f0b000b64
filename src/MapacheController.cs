/*
 * On OnPlayerHit, plays the Attack animation and the "mapache" 3D sound through MasterAudio. On
 * LevelController's restart event, it returns the animator to Idle and stops that sound group on
 * this transform.
 */
using UnityEngine;

public class MapacheController : MonoBehaviour {

  //
  // Fields
  //
  
  private Animator mAnim;
  
  //
  // Unity Methods
  //

  void Awake() {

    mAnim = GetComponentInChildren<Animator>();

  }

  void OnEnable() {
    
    LevelController.OnLevelRestart += OnLevelRestart;

  }
  
  void OnDisable() {
    
    LevelController.OnLevelRestart -= OnLevelRestart;

  }

  void OnPlayerHit() {
    if (mAnim) {
      mAnim.Play("Attack");
    }
    MasterAudio.PlaySound3DAtTransform("mapache", transform);
  }
  
  void OnLevelRestart() {
    if (mAnim) {
      mAnim.Play("Idle");
    }
    MasterAudio.StopSoundGroupOfTransform(transform, "mapache");
  }

}
