/*
 * Drives a dog enemy through its PlayMakerFSM. State-entry methods such as OnEatenEnter and
 * OnBarkEnter play sounds on the root object. Flags set by OnCatHit and OnKilled are turned into
 * FSM events in LateUpdate. While the FSM is in its Run state, Update moves the root by velocity
 * and stops the dog once the ground check finds no Ground layer below it. A level restart clears
 * the flags, re-enables the colliders and sends OnRestart to the FSM, while being eaten disables
 * every child collider and raises the static OnEaten event.
 */
using UnityEngine;
using MovementEffects;

public class DogController : MonoBehaviour {

    public delegate void Action();

    /// <summary>
    /// Starts as an empty delegate, so OnEaten() can be invoked with no subscriber and no null
    /// check.
    /// </summary>
    public static Action OnEaten = delegate () { };
    
    private PlayMakerFSM mFsm;

    public Collider2D headCollider;
    public Transform groundCheck;

    [Space(10)]
    public GameObject root;
    public Vector3 velocity;

    private RaycastHit2D[] mResults;
    private Collider2D[] mColliders;

    private bool mCatHit;

    private bool mKilled;

    private void Awake()
    {
        mFsm = GetComponent<PlayMakerFSM>();
        mColliders = GetComponentsInChildren<Collider2D>();
        // A length of 1 is enough, because Update only needs to know whether any hit exists, not
        // which one.
        mResults = new RaycastHit2D[1];
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    void Init()
    {
        mCatHit = false;
        mKilled = false;
        EnableColliders(true);

        if (root)
        {
            MasterAudio.StopAllSoundsOfTransform(root.transform);
        }
    }

    void OnEnable()
    {
        LevelController.OnLevelRestart += OnLevelRestart;
    }

    void OnDisable()
    {
        LevelController.OnLevelRestart -= OnLevelRestart;
    }

    void OnLevelRestart()
    {
        Init();
        mFsm.SendEvent("OnRestart");
    }

    void EnableColliders(bool enabled)
    {
        foreach (Collider2D collider in mColliders)
        {
            collider.enabled = enabled;
        }
    }

    void OnPlayerInArea()
    {
        mFsm.SendEvent("OnPlayerInArea");

        if (root)
        {
            MasterAudio.PlaySound3DAtTransform("bark", root.transform);
        }
    }

    void OnCatHit()
    {
        mCatHit = true;
    }

    void OnKilled()
    {
        mKilled = true;
    }

    void OnEatenEnter()
    {
        EnableColliders(false);

        if (root)
        {
            MasterAudio.StopSoundGroupOfTransform(root.transform, "bark");
            MasterAudio.PlaySound3DAtTransform("dog_cry", root.transform);
        }

        OnEaten();
    }

    void OnBarkEnter()
    {
        if (root)
        {
            MasterAudio.PlaySound3DAtTransform("bark", root.transform);
        }
    }

    void OnBottomLimit()
    {
        mFsm.SendEvent("OnBottomLimit");
    }

    void LateUpdate()
    {

        // A cat hit wins over a kill when both are set. Neither flag is cleared until Init, so the
        // chosen event is sent on every LateUpdate after that.
        if (mCatHit)
        {
            if (headCollider)
            {
                headCollider.enabled = false;
            }
            mFsm.SendEvent("OnStop");
        }
        else if (mKilled)
        {
            mFsm.SendEvent("OnKilled");
        }
    }

    // Update is called once per frame
    void Update()
    {
        

        if (mFsm.ActiveStateName == "Run" && groundCheck)
        {

            // Casts from half a unit above groundCheck down to it, against the Ground layer only;
            // any hit counts as grounded.
            bool grounded = Physics2D.LinecastNonAlloc(groundCheck.position + Vector3.up * 0.5f,
                                                       groundCheck.position,
                                                       mResults,
                                                       1 << LayerMask.NameToLayer("Ground")) > 0;

            if (root)
            {
                root.transform.localPosition += velocity * Time.deltaTime;
            }


            if (!grounded) 
            {
                mFsm.SendEvent("OnStop");
            }
        }

    }
}
