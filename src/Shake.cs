/*
 * Jitters the object's local position around where it stood when a shake began, for duration
 * seconds, then snaps it back. DoShake restarts the coroutine by name. The overload first
 * overwrites the public settings, so later shakes keep using them.
 */
using UnityEngine;
using System.Collections;

public class Shake : MonoBehaviour 
{
	public bool shakeOnEnable = false;
	
	public float duration = 1f;
	public float magnitude = 1f;
	
	public bool shakeX = true;
	public bool shakeY = true;
	public bool shakeZ = true;
	
	private bool mShaking;
	private Vector3 mStartLocalPosition;
	
	void OnEnable()
	{
		if(shakeOnEnable)
			DoShake();
	}
	
	void DoShake()
	{
		// Restarting stops a running shake first and puts the position back, so two shakes never
		// fight over the position and the new one starts from the same place.
		StopCoroutine("ShakeCoroutine");
		if (mShaking)
		{
			transform.localPosition = mStartLocalPosition;
		}
		StartCoroutine("ShakeCoroutine");
	}
	
	void DoShake(float _duration, float _magnitude, bool _shakeX = true, bool _shakeY = true, bool _shakeZ = true)
	{
		duration = _duration;
		magnitude = _magnitude;
		shakeX = _shakeX;
		shakeY = _shakeY;
		shakeZ = _shakeZ;
		DoShake();
	}
	
	IEnumerator ShakeCoroutine()
	{
		float elapsed = 0.0f;
		mStartLocalPosition = transform.localPosition;
		mShaking = true;
	
		while (elapsed < duration) 
		{
			elapsed += Time.deltaTime;
			
			// No offset is applied while the time scale is zero or below.
			if(Time.timeScale > 0)
			{
				float percentComplete = elapsed / duration;
				// The damper stays 1 for the first three quarters, then falls linearly to 0: at
				// 90% complete it is 1 - (3.6 - 3) = 0.4.
				float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
				
				float x = shakeX ?  Random.value * 2.0f - 1.0f : 0;
				float y = shakeY ?  Random.value * 2.0f - 1.0f : 0;
				float z = shakeZ ?  Random.value * 2.0f - 1.0f : 0;
				
				x *= magnitude * damper;
				y *= magnitude * damper;
				z *= magnitude * damper;
				
				// Each frame takes a fresh random offset from the start position rather than
				// adding to the last one, so the jitter never drifts.
				transform.localPosition = mStartLocalPosition + new Vector3(x,y,z);
			}
			
			yield return null;
		}
		
		transform.localPosition = mStartLocalPosition;
		mShaking = false;
	}
}
