/*
 * Turns 2D trigger enter, exit and stay callbacks into SendMessage calls. Each callback whose
 * message name is set is filtered by collider tag, then sent to target, or to this GameObject when
 * no target is set.
 */
using UnityEngine;
using System.Collections.Generic;

//
// Helper component SendMessage in 2D collisions
//

public class OnTrigger2DSendMessage : MonoBehaviour {

  //
  // Fields
  //
  
  public GameObject target;
  public string[] tags;

  public string onTriggerEnterMsg = string.Empty;
  public string onTriggerExitMsg = string.Empty;
	public string onTriggerStayMsg = string.Empty;

	private List<string> mTags = new List<string>();

  //
  // Unity Methods
  //

  void Awake() {
    
    mTags.Clear();
    mTags.AddRange(tags);
  }
  
  void OnTriggerEnter2D(Collider2D other) {
    if (string.IsNullOrEmpty(onTriggerEnterMsg)) { return; }
    DoSendMessage(onTriggerEnterMsg, other);
  }

  void OnTriggerExit2D(Collider2D other) {
    if (string.IsNullOrEmpty(onTriggerExitMsg)) { return; }
    DoSendMessage(onTriggerExitMsg, other);
  }

  void OnTriggerStay2D(Collider2D other) {
    if (string.IsNullOrEmpty(onTriggerStayMsg)) { return; }
    DoSendMessage(onTriggerStayMsg, other);
  }
  
  void DoSendMessage(string message, Collider2D other) {
    
    if (!other) { return; }
    
    // An empty tag list accepts every collider; otherwise the collider's tag must be listed.
    if (mTags.Count > 0 && !mTags.Contains(other.tag)) {
      return;
    }

    if (target) {
      // DontRequireReceiver means no error is raised when no component handles the message.
      target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
    } else {
      SendMessage(message, SendMessageOptions.DontRequireReceiver);
    }
  }
}
