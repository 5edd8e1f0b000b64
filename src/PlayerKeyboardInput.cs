/*
 * Maps keyboard input to the player: a downward Vertical axis requests a fast landing, and Jump
 * presses go through a double-tap timer.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
public class PlayerKeyboardInput : MonoBehaviour {

    PlayerController mPlayer;
    public float doubleClickTime = 0.25f;
    float mTime;

    void Awake() {
        mPlayer = GetComponent<PlayerController>();		
    }

    void Update() {
        // While keyboard input is disabled, everything is skipped, including the timer countdown.
        if (!InputEvents.keyboardEnabled)
            return;
        mTime -= Time.deltaTime;
        if (mTime < 0f)
            mTime = 0f;
        if (Input.GetAxis("Vertical") > 0) {
		}
        else if (Input.GetAxis("Vertical") < -0) {
            mPlayer.FastLand();
		}
        if (Input.GetAxis("Horizontal") > 0) {
		} else if (Input.GetAxis("Horizontal") < -0) {
		}
        // A second press within doubleClickTime dashes instead of jumping and resets the timer, so
        // a third press jumps again.
        if (Input.GetButtonDown("Jump")) {
            if (mTime > 0f) {
                mPlayer.Dash();
                mTime = 0f;
            }
            else {
                mTime = doubleClickTime;
                mPlayer.Jump();
            }
        }
    }
}
