/*
 * PlayMaker action that gets an instance of the prefab from PoolManager.Spawn and moves it to the
 * owner target's position, then finishes.
 */
using HutongGames.PlayMaker;

using UnityEngine;

	[ActionCategory("PoolManager")]
	[Tooltip("Spawn gameobject")]
	public class PoolManagerSpawn : FsmStateAction {

        [RequiredField]
        [Tooltip("The Prefab to spawn.")]
        public FsmGameObject prefab;

		[Tooltip("The Target Transform where to spawn")]
		public FsmOwnerDefault targetPosition;

		public override void OnEnter () {
            GameObject go = Fsm.GetOwnerDefaultTarget(targetPosition);

            GameObject obj = PoolManager.Spawn(prefab.Value);
            // Only the position is set; rotation stays as Spawn left it.
            obj.transform.position = go.transform.position;
			Finish();
		}
        public override void Reset()
        {
            targetPosition = null;
            prefab = null;
        }
	}
