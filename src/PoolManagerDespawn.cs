/*
 * PlayMaker action that hands the owner target to PoolManager.Despawn, then finishes in the same
 * frame.
 */
using HutongGames.PlayMaker;

using UnityEngine;

	[ActionCategory("PoolManager")]
	[Tooltip("Despawn gameobject")]
	public class PoolManagerDespawn : FsmStateAction {

        [RequiredField]
        [Tooltip("The GameObject to despawn.")]
        public FsmOwnerDefault gameObject;

		public override void OnEnter () {


            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

            PoolManager.Despawn(go);
			Finish();
		}
        public override void Reset()
        {
            gameObject = null;
        }
	}
