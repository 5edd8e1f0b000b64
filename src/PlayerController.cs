/*
 * Drives a runner character whose states are switched by a PlayMaker FSM. The controller sends
 * named events to the FSM, and the FSM's state-entry messages (OnJumpEnter, OnDashEnter and the
 * like) set speeds and flags here. Update recomputes grounded with two short downward linecasts
 * and runs per-state checks that may send further events. FixedUpdate then writes the horizontal
 * speed and any pending one-shot vertical speed into the Rigidbody2D and feeds the Animator. Input
 * components call Jump, Dash and FastLand, and static delegates report wake-up, hit, fall and
 * death to listeners.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(PlayMakerFSM))]
public class PlayerController : MonoBehaviour {
    public enum PlayerStates {
        Sleep,
        WakeUp,
        Run,
        Slide,
        Jump,
        JumpAir,
        Rebound,
        Trampoline,
        FastLand,
        Dash,
        Hit,
        Die
    }

    public delegate void Action();

    /// <summary>
    /// These static delegates default to empty lambdas, so they can be invoked without a null
    /// check.
    /// </summary>
    public static System.Action<Vector3> OnHit = (a) => { };
    public static System.Action<Vector3> OnFall = (a) => { };
    public static PlayerController.Action OnDie = () => { };
    public static PlayerController.Action OnWakeUp = () => { };
    public GameObject catRenderers;
    [HideInInspector]
    public PlayerStates state;
    public float runSpeed = 5f;
    public float jumpVelocity = 17f;
    public float reboundVelocity = 12.5f;
    public float doubleJumpVelocity = 12.5f;
    public float superJumpVelocity = 22.5f;
    public float trampolineJumpVelocity = 22.5f;
    public float fastLandVelocity = 30f;
    public float dashVelocity = 10f;
    public float slideVelocityAdd = 2f;
    /// <summary>
    /// Seconds a slide continues after the last oil contact ends.
    /// </summary>
    public float slideTime = 0.5f;
    private Transform groundCheckFront;
    private Transform groundCheckBack;
    private bool grounded;
    private Animator anim;
    private PlayMakerFSM mFsm;
    private Collider2D[] mColliders;
    private Vector3 mStartPosition;
    /// <summary>
    /// One-shot flag set by state-entry handlers. The next FixedUpdate copies mJumpSpeed into
    /// velocity.y and then clears the flag.
    /// </summary>
    private bool mApplyVerticalSpeed;
    /// <summary>
    /// Allows one Dash per airborne phase. Jump, rebound and trampoline set it, and Dash clears it.
    /// </summary>
    private bool mCanDash;
    /// <summary>
    /// Buffered jump press. The jump-like entry handlers clear it, and so does Update once it is
    /// 0.15 seconds old.
    /// </summary>
    private bool mJumpTrigger;
    private float mLastJumpTrigger;
    private bool mSlide;
    /// <summary>
    /// Number of oil areas currently overlapped; OnOilExit clamps it at zero.
    /// </summary>
    private int mSlideEnterCount;
    private float mSlideTimer;
    /// <summary>
    /// Reused hit buffer of 10 for the non-allocating linecasts; only the hit count is read.
    /// </summary>
    private RaycastHit2D[] mResults;

    /// <summary>
    /// Horizontal velocity that FixedUpdate writes on every physics step.
    /// </summary>
    private float currentSpeed
    {
        get { return mCurrentSpeed; }
        set { mCurrentSpeed = value; }
    }

    private float mCurrentSpeed;
    private float mJumpSpeed;

    /// <summary>
    /// Expects child objects named groundCheckBack and groundCheckFront, and an Animator under
    /// catRenderers.
    /// </summary>
    private void Awake() {
        mResults = new RaycastHit2D[10];
        mFsm = GetComponent<PlayMakerFSM>();
        mColliders = GetComponents<Collider2D>();
        // Records the spawn point so that Start, which runs again on restart, can return the
        // player here.
        mStartPosition = transform.position;
        groundCheckBack = transform.Find("groundCheckBack");
        groundCheckFront = transform.Find("groundCheckFront");
        anim = catRenderers.GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// OnLevelRestart also calls this method. It resets position, velocity and the oil count, then
    /// snaps the player to the ground.
    /// </summary>
    private void Start() {
        transform.position = mStartPosition;
        rigidbody2D.velocity = Vector3.zero;
        mSlideEnterCount = 0;
        PutToGround();
    }

    private void OnEnable() {
        LevelController.OnLevelRestart += OnLevelRestart;
    }

    private void OnDisable() {
        LevelController.OnLevelRestart -= OnLevelRestart;
    }

    private void OnLevelRestart() {
        Start();
        mFsm.SendEvent("OnRestart");
    }

    /// <summary>
    /// Casts down from 100 units above, over 1000 units, onto the Ground layer. It then sets y so
    /// the bottom of the collider rests on the hit point. A circle collider takes precedence over a
    /// box. With no hit, or with neither collider, the position is unchanged. Example: a hit at y 2
    /// with radius 0.5 and center y 0.1 gives y 2.4.
    /// </summary>
    private void PutToGround() {
        RaycastHit2D result = Physics2D.Raycast(transform.position + Vector3.up * 100f, -Vector2.up, 1000f,
            1 << LayerMask.NameToLayer("Ground"));
        if (result) {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();

            if (circle) {
                transform.position = new Vector3(transform.position.x, result.point.y + circle.radius - circle.center.y,
                    transform.position.z);
            } else {
                BoxCollider2D box = GetComponent<BoxCollider2D>();

                if (box)
                    transform.position = new Vector3(transform.position.x,
                        result.point.y + box.size.y * 0.5f - box.center.y, transform.position.z);
            }
        }
    }

    private void WakeUp() {
        OnWakeUp();
        mFsm.SendEvent("OnWakeUp");
    }

    /// <summary>
    /// OnFall is raised only when the current state is not Hit; OnDie is sent in every case.
    /// </summary>
    private void Die() {
        if (state != PlayerStates.Hit)
            OnFall(transform.position);
        mFsm.SendEvent("OnDie");
    }

    private void OnDieEnter() {
        OnDie();
    }

    /// <summary>
    /// Zero jump speed with the flag set makes the next FixedUpdate set vertical velocity to 0,
    /// after which gravity takes over.
    /// </summary>
    private void OnHitEnter() {
        // apply gravity
        mApplyVerticalSpeed = true;
        mJumpSpeed = 0;
        // send event 2 game controller
        OnHit(transform.position);
    }

    private void OnRunEnter() {
        mSlide = false;

        currentSpeed = runSpeed;
    }

    /// <summary>
    /// Sliding runs slideVelocityAdd faster than running; OnRunEnter restores runSpeed and clears
    /// the slide flag.
    /// </summary>
    private void OnSlideEnter() {
        mSlide = true;
        currentSpeed = runSpeed + slideVelocityAdd;
    }

    /// <summary>
    /// Only buffers the press. Update acts on it in Sleep or grounded Run within 0.15 seconds, and
    /// OnReboundEnter uses it to choose the stronger jump.
    /// </summary>
    public void Jump() {
        mJumpTrigger = true;
        mLastJumpTrigger = Time.time;
    }

    public void FastLand() {
        mFsm.SendEvent("OnFastLand");
    }

    /// <summary>
    /// Ignored until jump, rebound or trampoline re-arms mCanDash.
    /// </summary>
    public void Dash() {
        if (mCanDash) {
            mFsm.SendEvent("OnDash");
            mCanDash = false;
        }
    }

    private void OnJumpEnter() {
        mJumpSpeed = jumpVelocity;
        // reset jump trigger
        mJumpTrigger = false;
        // apply vertical speed to linear velocity
        mApplyVerticalSpeed = true;
    }

    private void OnReboundEnter() {
        currentSpeed = runSpeed;
        // apply vertical speed to linear velocity
        mApplyVerticalSpeed = true;
        // enable dash
        mCanDash = true;
        // different rebound handeled different
        mJumpSpeed = reboundVelocity;
        // A jump press buffered just before a rebound turns the rebound into a full jump: with the
        // defaults, 17 instead of 12.5.
        if (mJumpTrigger)
            mJumpSpeed = jumpVelocity;
        MasterAudio.PlaySound("miau_short");
    }

    private void OnFastLandEnter() {
        // apply vertical speed to linear velocity
        mApplyVerticalSpeed = true;
        // reset jump trigger
        mJumpTrigger = false;
        // Abs makes the result downward whatever the sign of the inspector value: both 30 and -30
        // give -30.
        mJumpSpeed = -Mathf.Abs(fastLandVelocity);
    }

    private void OnDashEnter() {
        // reset jump trigger
        mJumpTrigger = false;
        currentSpeed = runSpeed + dashVelocity;
        // jump a bit
        mApplyVerticalSpeed = true;
        // A fixed upward kick of 5, independent of dashVelocity.
        mJumpSpeed = 5;
    }

    private void OnDashExit() {
        currentSpeed = runSpeed;
    }

    private void OnTrampolineEnter() {
        mCanDash = true;
        // apply vertical speed to linear velocity
        mApplyVerticalSpeed = true;
        // reset jump trigger
        mJumpTrigger = false;
        mJumpSpeed = trampolineJumpVelocity;
        MasterAudio.PlaySound("miau_short");
    }

    /// <summary>
    /// Switches all of the character's 2D colliders together.
    /// </summary>
    private void EnableColliders(bool enable) {
        foreach (Collider2D collider in mColliders) {
            collider.enabled = enable;
        }
    }

    /// <summary>
    /// Grounded is tested only when not rising. A 0.95-unit linecast runs down to each ground-check
    /// point against the Ground layer; the back point is tried first, and the front point only if
    /// the back one missed.
    /// </summary>
    private void Update() {
        // broad phase grounded test
        if (rigidbody2D.velocity.y <= 0.01f) {
            // use linecast to check if grounded
            grounded =
                (Physics2D.LinecastNonAlloc(groundCheckBack.position + Vector3.up * 0.95f, groundCheckBack.position,
                    mResults, 1 << LayerMask.NameToLayer("Ground")) > 0);

            // don't check if already grounded
            if (!grounded) {
                // check it with the front one
                grounded =
                    (Physics2D.LinecastNonAlloc(groundCheckFront.position + Vector3.up * 0.95f, groundCheckFront.position,
                        mResults, 1 << LayerMask.NameToLayer("Ground")) > 0);
            }
        } else {
            // Rising faster than 0.01 counts as airborne without casting.
            grounded = false;
        }

        // Jump, Rebound, Trampoline, FastLand and Dash have no case here, so Update does nothing
        // for them.
        switch (state) {
            case PlayerStates.Sleep:
                currentSpeed = 0f;
                // put 2 ground
                if (!grounded)
                    PutToGround();
                // A buffered press while asleep starts waking up.
                if (mJumpTrigger)
                    WakeUp();
                break;
            case PlayerStates.WakeUp:
                currentSpeed = 0f;
                // put 2 ground
                if (!grounded)
                    PutToGround();
                break;
            case PlayerStates.Run:
                if (grounded) {
                    // Oil underfoot overrides a jump press, so a slide starts instead of a jump.
                    if (mSlideEnterCount > 0) {
                        mFsm.SendEvent("OnSlide");
                    } else {
                        if (mJumpTrigger) {
                            mFsm.SendEvent("OnJump");
                            mCanDash = true;
                        }
                    }
                }
                break;
            // While on oil the timer is held at slideTime. After leaving, it counts down, so OnRun
            // is sent slideTime seconds after the last oil contact.
            case PlayerStates.Slide:
                if (mSlideEnterCount == 0)
                    mSlideTimer -= Time.deltaTime;
                else
                    mSlideTimer = slideTime;

                if (mSlideTimer <= 0f)
                    mFsm.SendEvent("OnRun");
                break;
            case PlayerStates.JumpAir:
                // A landing is checked only after FixedUpdate has applied the pending impulse, so
                // the takeoff frame does not count as touching down.
                if (!mApplyVerticalSpeed && grounded)
                    mFsm.SendEvent("OnRun");
                break;
            case PlayerStates.Hit:
                currentSpeed = 0f;
                break;
            case PlayerStates.Die:
                currentSpeed = 0;
                break;
        }

        if (catRenderers != null) {
            // The renderers live on a separate object and follow the body every frame.
            catRenderers.transform.position = transform.position;
        }

        // Drops a jump press that was not used within 0.15 seconds.
        if (mJumpTrigger && Time.time - mLastJumpTrigger > 0.15f) {
            mJumpTrigger = false;
        }
    }

    /// <summary>
    /// Horizontal speed is written on every step. Vertical speed is overwritten only once per
    /// pending impulse; otherwise gravity controls it.
    /// </summary>
    void FixedUpdate() {
        // don't collide while moving up (only with the ground)
        EnableColliders(rigidbody2D.velocity.y <= 0.01f);
        // update velocity
        Vector2 velocity = rigidbody2D.velocity;
        // apply horizontal
        velocity.x = currentSpeed;
        // apply vertical speed
        if (mApplyVerticalSpeed) {
            // apply vertical jump
            velocity.y = mJumpSpeed;
            // reset
            mApplyVerticalSpeed = false;
        }
        // update vel
        rigidbody2D.velocity = velocity;
        // The slide, grounded and vSpeed parameters mirror this step's values.
        anim.SetBool("slide", mSlide);
        anim.SetBool("grounded", grounded);
        anim.SetFloat("vSpeed", rigidbody2D.velocity.y);
    }

    private void OnObstacleHit() {
        mFsm.SendEvent("OnHit");
    }

    /// <summary>
    /// Returns false when no PowerupManager exists.
    /// </summary>
    private bool ShieldIsActive() {
        if (PowerupManager.isActive)
            return PowerupManager.instance.shield.isActive;
        return false;
    }

    /// <summary>
    /// An active shield absorbs enemy hits, while OnObstacleHit ignores the shield.
    /// </summary>
    private void OnEnemyHit() {
        if (!ShieldIsActive())
            mFsm.SendEvent("OnHit");
    }

    /// <summary>
    /// A counter, so overlapping oil areas each need their own exit before sliding stops.
    /// </summary>
    private void OnOilEnter() {
        mSlideEnterCount++;
    }

    private void OnOilExit() {
        mSlideEnterCount--;
        if (mSlideEnterCount < 0)
            mSlideEnterCount = 0;
    }

    private void OnMapacheEnter() {
        mFsm.SendEvent("OnTrampoline");
    }

    /// <summary>
    /// No rebound while grounded in Run; every other case sends OnRebound.
    /// </summary>
    private void DoRebound() {
        if (state == PlayerStates.Run && grounded)
            return;
        mFsm.SendEvent("OnRebound");
    }

    private void OnEnemyKilled() {
        DoRebound();
    }

    /// <summary>
    /// Stops horizontal motion at once, before the FSM reacts.
    /// </summary>
    private void OnLevelEnd() {
        currentSpeed = 0f;
        mFsm.SendEvent("OnLevelEnd");
    }
}
