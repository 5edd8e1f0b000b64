/*
 * PlayMaker action that passes groupName and playSequentially to SetPatternGroup on the owner
 * target's Runner, then finishes in the same frame.
 */
using HutongGames.PlayMaker;

using UnityEngine;

	[ActionCategory("Runner")]
	public class SetActivePatternGroup : FsmStateAction {

        [RequiredField]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        public FsmString groupName;

        [RequiredField]
        public FsmBool playSequentially;


		public override void Reset () {
            gameObject = null;
            playSequentially = false;
		}
		public override void OnEnter () {
			DoSendMessage();

			Finish();
		}

		private void DoSendMessage(){

            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // A missing target, or a target without a Runner, makes the action do nothing.
            if (go == null) {
                return;
            } else {
                Runner runner = go.GetComponent<Runner>();
                if(runner) {
                    runner.SetPatternGroup(groupName.Value, playSequentially.Value);
                }
            }  
		}
	}
