/*
 * PlayMaker action that starts or stops the particle system on the owner target according to
 * emitOnOff, then finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Particle)]
    [Tooltip("Turns a particle emitter ON or OFF.")]
    public class ShurikenEmitterOnOff : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        [Tooltip("Set to True to turn it ON and False to turn it OFF.")]
        public FsmBool emitOnOff;

        /// <summary>
        /// The target is resolved again on each OnEnter, and Reset clears it.
        /// </summary>
        private GameObject go;

        public override void Reset()
        {
            gameObject = null;
            emitOnOff = false;
            go = null;
        }

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);

            // True calls Play and false calls Stop; the default set by Reset is false.
            if (emitOnOff.Value)
            {
                go.particleSystem.Play();
            }
            else
            {
                go.particleSystem.Stop();
            }

            Finish();
        }
    }
}
