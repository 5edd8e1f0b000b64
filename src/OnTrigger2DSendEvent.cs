/*
 * Turns 2D trigger enter, exit and stay callbacks into PlayMaker FSM events. Each callback whose
 * event name is set passes through DoSendMessage, which filters by collider tag and then sends the
 * named event to target.
 */
using UnityEngine;
using System.Collections.Generic;

//
// Helper component PlayMakerFSM.SendEvent in 2D collisions
//

public class OnTrigger2DSendEvent : MonoBehaviour {

  //
  // Fields
  //
  
  public PlayMakerFSM target;
  public string[] tags;

  public string onTriggerEnterEvent = string.Empty;
  public string onTriggerExitEvent = string.Empty;
	public string onTriggerStayEvent = string.Empty;

  private List<string> mTags = new List<string>();
  
  //
  // Unity Methods
  //

  void Awake() {
    
    mTags.Clear();
    mTags.AddRange(tags);
    
    // Without an assigned FSM, the one on this GameObject is used.
    if (!target) {
      target = GetComponent<PlayMakerFSM>();
    }
  }
  
  void OnTriggerEnter2D(Collider2D other) {
    // An empty event name turns that callback off.
    if (string.IsNullOrEmpty(onTriggerEnterEvent)) { return; }
    DoSendMessage(onTriggerEnterEvent, other);
  }
  
  void OnTriggerExit2D(Collider2D other) {
    if (string.IsNullOrEmpty(onTriggerExitEvent)) { return; }
    DoSendMessage(onTriggerExitEvent, other);
  }
  
  void OnTriggerStay2D(Collider2D other) {
    if (string.IsNullOrEmpty(onTriggerStayEvent)) { return; }
    DoSendMessage(onTriggerStayEvent, other);
  }
    
  void DoSendMessage(string eventStr, Collider2D other) {
    
    if (!other) { return; }
    
    // An empty tag list accepts every collider; otherwise the collider's tag must be listed.
    if (mTags.Count > 0 && !mTags.Contains(other.tag)) {
      return;
    }
    
    if (target) {
      target.SendEvent(eventStr);
    }
  }
}
