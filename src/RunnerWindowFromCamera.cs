/*
 * Keeps the runner's window as wide as the main orthographic camera's view, recomputing it at
 * Start and whenever that width changes.
 */
using UnityEngine;

[RequireComponent(typeof(Runner))]
public class RunnerWindowFromCamera : MonoBehaviour 
{
	public float offset = -3f;
	
	private Runner mRunner;
	
	private float mOldHoriztontalSize;
	
	void Awake()
	{
		mRunner = GetComponent<Runner>();
		
		mOldHoriztontalSize = mRunner.windowSize;
	}
	
	void Start()
	{
		SetSize();
	}
	
	void Update()
	{
		float vSize = Camera.main.orthographicSize;
		float ratio = (float)Camera.main.pixelWidth / (float)Camera.main.pixelHeight;
		// The view is twice the orthographic half-height times the aspect ratio: size 5 at
		// 1920x1080 gives about 17.8.
		float hSize = vSize * 2f * ratio;
		
		if(mOldHoriztontalSize != hSize)
		{
			SetSize();
			mOldHoriztontalSize = hSize;
		}
	}
	
	void SetSize()
	{
		float vSize = Camera.main.orthographicSize;
		float ratio = (float)Camera.main.pixelWidth / (float)Camera.main.pixelHeight;
		float hSize = vSize * 2f * ratio;
		
		Debug.Log(string.Empty + mRunner.distance + " " + Camera.main.transform.position.x);
		
		mRunner.windowSize = hSize;
		// With width 17.8 and offset -3, the window starts at -8.9 + 3 = -5.9.
		mRunner.windowOffset = -hSize * 0.5f - offset;
	}
}
