/*
 * Makes its GameObject NGUI's fall-through target, so presses and drags no widget catches are
 * forwarded to InputEvents. Each frame it copies the UICamera's mouse, touch, keyboard and
 * controller flags into InputEvents.
 */
using UnityEngine;


public class NGuiInput : MonoBehaviour {

  //
  // Fields
  //
  
  public UICamera uiCamera;
  
  //
  // Methods
  //
  
  void Awake() {
    UICamera.fallThrough = gameObject;
    if (!uiCamera) {
      uiCamera = FindObjectOfType<UICamera>();
    }
  }

  void OnPress(bool isDown) {
    InputEvents.OnPress(isDown);
  }
  
  void OnDrag(Vector2 delta) {
    InputEvents.OnDrag(delta);
  }
    
  void Update() {
    
    if (uiCamera) {
      
      InputEvents.mouseEnabled = uiCamera.useMouse;
      InputEvents.touchEnabled = uiCamera.useTouch;
      InputEvents.keyboardEnabled = uiCamera.useKeyboard;
      InputEvents.controllerEnabled = uiCamera.useController;
      
    }

  }
}
