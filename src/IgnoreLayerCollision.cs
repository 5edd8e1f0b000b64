/*
 * PlayMaker action that turns collision between two named layers on or off, in either the 2D or
 * the 3D physics settings, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

	[ActionCategory("Physics")]
public class IgnoreLayerCollision : FsmStateAction {

    [RequiredField]
    public FsmString layer1;
    [RequiredField]
    public FsmString layer2;
    public FsmBool ignore;
    /// <summary>
    /// When true, Physics2D is changed; otherwise the 3D Physics layer matrix is changed.
    /// </summary>
    public FsmBool use2d;

    public override void Reset() {
        layer1 = string.Empty;
        layer2 = string.Empty;
        ignore = true;
    }

    public override void OnEnter() {
        if (use2d.Value) {
            // Both layer names are turned into layer indices with LayerMask.NameToLayer before the
            // call.
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(layer1.Value), LayerMask.NameToLayer(layer2.Value), ignore.Value);
        }
        else {
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer(layer1.Value), LayerMask.NameToLayer(layer2.Value), ignore.Value);
        }
        Finish();
    }
}
