/*
 * Forwards game events to the PlayMaker state machine on this object as named FSM events, and
 * OnEatenEnter raises the static OnEaten. A cat hit only sets a flag, which Update turns into an
 * OnEaten event on the next frame. While the machine is in RunAway, Update also fires OnJump when
 * no Ground collider lies under groundCheck.
 */
using UnityEngine;

[RequireComponent(typeof(PlayMakerFSM))]
public class RatController : MonoBehaviour 
{
	public delegate void Action();
	public static Action OnEaten = delegate {};
	
	private PlayMakerFSM mFsm;
	
	public Transform groundCheck;
	private RaycastHit2D[] mResults;
	
	void Awake()
	{
		mFsm = GetComponent<PlayMakerFSM>();
		// A one-slot buffer lets the per-frame linecast run without allocating, since only whether
		// anything was hit matters.
		mResults = new RaycastHit2D[1];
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
		mFsm.SendEvent("OnRestart");
	}
	
	void OnPlayerInArea()
	{
		mFsm.SendEvent("OnPlayerInArea");
	}
	
	bool catHit;
	void OnCatHit()
	{
		catHit = true;
	}
	
	void OnEatenEnter()
	{
		OnEaten();
	}

    void OnBottomLimit ()
    {
        mFsm.SendEvent ("OnBottomLimit");
    }
	
	void Update()
	{
		if(catHit)
		{
			mFsm.SendEvent("OnEaten");
			catHit = false;
		}
		
		if(mFsm.ActiveStateName == "RunAway" && groundCheck)
		{
			// The line runs from half a unit above groundCheck down to it, and tests the Ground
			// layer only.
			bool collisionWithGround = Physics2D.LinecastNonAlloc(groundCheck.position + Vector3.up * 0.5f, groundCheck.position, mResults, 1 << LayerMask.NameToLayer("Ground")) > 0;
			if(!collisionWithGround)
			{
				mFsm.SendEvent("OnJump");
			}
		}
	}
	
	void PutToGround()
	{
		// The ray starts 100 units above the object and reaches 1000 units down, so ground
		// somewhat below the object is still found.
		RaycastHit2D hit = Physics2D.Raycast(transform.position + Vector3.up * 100f, -Vector2.up, 1000f, 1 << LayerMask.NameToLayer("Ground"));
		if(hit)
		{
			CircleCollider2D circle = GetComponent<CircleCollider2D>();
			// Places the collider's lowest point on the hit point: a hit at y 2, radius 0.5 and
			// center y 0 gives y 2.5.
			if(circle)
				transform.position = new Vector3(transform.position.x, hit.point.y + circle.radius - circle.center.y, transform.position.z);
			else
			{
				BoxCollider2D box = GetComponent<BoxCollider2D>();
				if(box)
					transform.position = new Vector3(transform.position.x, hit.point.y + box.size.y * 0.5f - box.center.y, transform.position.z);				
			}
		}
	}
}
