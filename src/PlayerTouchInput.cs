/*
 * Turns press and drag events from InputEvents into player commands. A press jumps, and a second
 * press within doubleClickTime dashes. A drag that passes a threshold fires one swipe direction,
 * and only a downward swipe has an effect: a fast landing. Drag deltas are normalized by screen
 * size and summed per press, and mDragEnd limits each press to one swipe.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
public class PlayerTouchInput : MonoBehaviour {

    public float doubleClickTime = 0.25f;
    public float slideThreshold = 0.05f;
    float mTime;
    bool mIsDown;
    bool mDragEnd;
    Vector2 slideDelta = Vector2.zero;
    Vector2 slideAxisThreshold = Vector2.zero;
    Vector2 slidedAmount = Vector2.zero;
    bool movedSideways;
    bool movedUpDown;
    PlayerController mPlayer;

    void Awake() {
        mPlayer = GetComponent<PlayerController>();
        slideAxisThreshold.x = slideThreshold;
        // The vertical threshold is scaled by the aspect ratio so that the same pixel distance
        // triggers on both axes. Example: at 1920x1080 with 0.05, it is about 0.0889 of the
        // height, roughly 96 pixels, matching 0.05 of the width.
        slideAxisThreshold.y = Screen.width * slideThreshold / Screen.height;
    }
    void Start() {
		mIsDown = false;
		mDragEnd = false;
    }
    void OnEnable() {
        InputEvents.OnPress += OnPress;
        InputEvents.OnDrag += OnDrag;
    }
    void OnDisable() {
        InputEvents.OnPress -= OnPress;
        InputEvents.OnDrag -= OnDrag;
    }
    void SlideUp() {
    }
    void SlideDown() {
        mPlayer.FastLand();
    }
    void SlideLeft() {
    }
    void SlideRight() {
    }
    /// <summary>
    /// Only a change from up to down starts a gesture; it resets the summed drag and the swipe lock
    /// before the jump or dash.
    /// </summary>
    void OnPress(bool _isDown) {
        // if something canceled touch down, dont trigger
        if (_isDown && !mIsDown) {
            
            slidedAmount = new Vector2(0, 0);
            mDragEnd = false;
            // detect double jump event
            if (mTime > 0f) {
                mPlayer.Dash();
                mTime = 0f;
            }
            else {
                mTime = doubleClickTime;
                mPlayer.Jump();
            }
        }	
        // update value
        mIsDown = _isDown;
    }
    void Update() {
        // dbl-click timer
        mTime -= Time.deltaTime;
        if (mTime < 0f)
            mTime = 0f;
    }
    void OnDrag(Vector2 _delta) {
        slideDelta = _delta;
        // normalize delta
        slideDelta.x /= Screen.width;
        slideDelta.y /= Screen.height;
        // no more slide after a slid
        if (mDragEnd && Mathf.Abs (slideDelta.y) > 0 && Mathf.Sign(slideDelta.y) != Mathf.Sign(slidedAmount.y)) {
            // Moving against the vertical direction of an earlier swipe clears mIsDown.
            mIsDown = false;
        }
        slidedAmount.x += slideDelta.x;
        slidedAmount.y += slideDelta.y;
        // Vertical is tested first, so a drag that crosses both thresholds in one event fires only
        // the vertical swipe.
        if (!mDragEnd && Mathf.Abs(slidedAmount.y) >= slideAxisThreshold.y) {
            mDragEnd = true;
            if (slidedAmount.y > 0f)
                SlideUp();
            else
                SlideDown();
        }	
        if (!mDragEnd && Mathf.Abs(slidedAmount.x) >= slideAxisThreshold.x) {
            mDragEnd = true;
            if (slidedAmount.x > 0f)
                SlideRight();
            else
                SlideLeft();
        }
    }
}
