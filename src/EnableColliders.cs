/*
 * PlayMaker action that sets the enabled flag on every Collider of the owner target, and
 * optionally on colliders further down its hierarchy, then finishes in the same frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// NGUI action - enable/disable multiple colliders.
/// </summary>
[ActionCategory("NGUI")]
	public class EnableColliders : FsmStateAction {


		[RequiredField]
        public FsmOwnerDefault gameObject;
		[RequiredField]
		public FsmBool enable;
		public FsmBool includeChildren;

		public override void Reset () {
            gameObject = null;
            enable = true;
			includeChildren = true;
		}
		public override void OnEnter () {
            DoEnableColliders(enable.Value, includeChildren.Value);
			
			Finish();
		}
	
	void DoEnableColliders(bool _value, bool _includeChildren) {
        GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
        // A missing target leaves all colliders as they are, but OnEnter still calls Finish.
        if (go == null) {
            return;
        } else {
            Collider[] colliders = null;            
            // get colliders
            if (_includeChildren) {
				// Passing true also collects colliders on inactive child objects.
				colliders = go.GetComponentsInChildren<Collider>(true);
			}
			else {
				colliders = go.GetComponents<Collider>();
			}
            // do
			foreach (Collider c in colliders) {
				c.enabled = _value;
			}
		}
	}
	}
