/*
 * Moves along local x at velocity units per second. When it passes minX or maxX it wraps to the
 * opposite bound, so a negative velocity works too.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
	public float velocity;
	public float minX;
	public float maxX;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		transform.localPosition += Vector3.right * velocity * Time.deltaTime;
		if (transform.localPosition.x < minX)
		{
			transform.localPosition = new Vector3(maxX, transform.localPosition.y, transform.localPosition.z);
		} else if (transform.localPosition.x > maxX)
		{
			transform.localPosition = new Vector3(minX, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
