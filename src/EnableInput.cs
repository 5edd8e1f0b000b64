/*
 * PlayMaker action that copies four bool fields onto the mouse, touch, keyboard and controller
 * flags of a UICamera on the owner target, then finishes in the same frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("NGUI")]
public class EnableInput : FsmStateAction {

    [RequiredField]
    public FsmOwnerDefault gameObject;

	public FsmBool enableMouse;
	public FsmBool enableTouch;
	public FsmBool enableKeyboard;
	public FsmBool enableController;

	/// <summary>
	/// Reset sets every input flag to false, so an action left at its defaults turns all four input
	/// kinds off.
	/// </summary>
	public override void Reset () {
        gameObject = null;
        enableMouse = false;
		enableTouch = false;
		enableKeyboard = false;
		enableController = false;
	}
	public override void OnEnter () {
        GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
        if (go == null) {
            return;
        } else {
            UICamera cam = go.GetComponent<UICamera>();
            // A target without a UICamera is skipped silently.
            if (cam) {
                cam.useMouse = enableMouse.Value;
                cam.useTouch = enableTouch.Value;
                cam.useKeyboard = enableKeyboard.Value;
                cam.useController = enableController.Value;
            }
        }
		
		Finish();
	}
}
