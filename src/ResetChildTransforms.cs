/*
 * Records each child's local position once in Awake, and puts every child back there whenever the
 * object is enabled again.
 */
using UnityEngine;

public class ResetChildTransforms : MonoBehaviour 
{
	private Vector3[] localPositions;
		
	void Awake()
	{
		localPositions = new Vector3[transform.childCount];
		for(int i = 0; i < transform.childCount; ++i)
		{
			localPositions[i] = transform.GetChild(i).localPosition;
		}
	}
	
	void OnEnable()
	{
		for(int i = 0; i < transform.childCount; ++i)
		{
			transform.GetChild(i).localPosition = localPositions[i];
		}
	}
}
