/*
 * Drives a bat that follows the player along x, plays a flying sound once the player is near, and
 * falls under physics once killed. OnCatHit and OnKilled only set flags, and LateUpdate acts on
 * them after the frame's updates. Init resets the flags, transform, physics and animation, and
 * runs at Start and on every level restart. After the player is hit, tracking stops.
 */
using UnityEngine;
 
public class BatController : MonoBehaviour 
{ 
    public GameObject root;
	public Collider2D headCollider;
	
	private GameObject mPlayer;
	private ScoreElement mScoreElement;
	private Animator mAnim;
	private bool mCatHit;
	private bool mKilled;
	private bool mDead;
	private bool mPlayerGotHit;
	private bool mCatNear;

	private Vector3 mPosition;
	
	private void Awake()
	{
		mAnim = root.GetComponentInChildren<Animator>();
		mScoreElement = GetComponent<ScoreElement>();
	}
	
	private void Start()
	{
		mPlayer = GameObject.FindGameObjectWithTag("Player");
		Init();
	}
	
	private void Init()
	{
		mCatHit = false;
		mKilled = false;
		mDead = false;
		mPosition = Vector3.zero;
		mPlayerGotHit = false;
		mCatNear = false;

		if (headCollider)
		{
			headCollider.enabled = true;
		}
		
		if (root)
		{
            root.transform.localPosition = Vector3.zero;
            root.transform.rotation = Quaternion.identity;
            root.rigidbody2D.isKinematic = true;
            root.rigidbody2D.fixedAngle = true;
		}
		
		if (mAnim)
		{
			mAnim.Play("Fly");
		}
	}
	
	private void OnCatHit()
	{
		mCatHit = true;
	}
	
	private void OnKilled()
	{
		mKilled = true;
	}
	
	private void OnEnable()
	{
		LevelController.OnLevelRestart += OnLevelRestart;
		PlayerController.OnHit += OnPlayerGotHit;
	}
	
	private void OnDisable()
	{
		LevelController.OnLevelRestart -= OnLevelRestart;
		PlayerController.OnHit -= OnPlayerGotHit;
	}
	
	private void OnLevelRestart()
	{
		Init();
	}
	
	private void OnPlayerGotHit(Vector3 hitPosition)
	{
		mPlayerGotHit = true;
	}
	
    private void Update()
    {
		if (mPlayer && !mPlayerGotHit && !mDead)
		{
	    	// The player's x in this object's local space is negated and becomes the root's local
	    	// x. The root's y and z stay at 0.
	    	mPosition.x = -transform.InverseTransformPoint(mPlayer.transform.position).x;
			root.transform.localPosition = mPosition;

			if (!mCatNear)
			{
				// A squared distance of 100 is a 10-unit radius. mCatNear makes the sound play
				// once until Init clears it.
				if ((mPlayer.transform.position - root.transform.position).sqrMagnitude <= 100f)
				{
					mCatNear = true;
					MasterAudio.PlaySound3DAtTransform("bat_fly", root.transform);
				}
			}
		}
    }
	
	private void LateUpdate()
	{
		if (mDead)
		{
			return;
		}
		
		// A cat hit only disables the head collider. If a kill arrives in the same frame, the hit
		// is handled first and the kill one frame later.
		if (mCatHit)
		{
			mCatHit = false;

			if (headCollider)
			{
				headCollider.enabled = false;
			}
		} else if (mKilled && !mDead) {
			// Turning off kinematic and fixed angle hands the root to physics, so the torque
			// impulse sets it spinning as it falls.
			root.rigidbody2D.isKinematic = false;
			root.rigidbody2D.fixedAngle = false;
			root.rigidbody2D.AddTorque (1.0f, ForceMode2D.Impulse );

			if (root)
			{
				MasterAudio.StopSoundGroupOfTransform(root.transform, "bat_fly");
			}
						
			if (mAnim)
			{
				mAnim.Play("Fall");
			}
			
			if (mScoreElement)
			{
				mScoreElement.DoScore();
			}
			
			mDead = true;
		}
	}
}
