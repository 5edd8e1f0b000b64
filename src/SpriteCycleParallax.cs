/*
 * Scrolls the sibling SpriteCycle by the target's x times factor.x and raises this object by the
 * target's y times factor.y. The target defaults to the main camera at Start.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteCycle))]
public class SpriteCycleParallax : MonoBehaviour 
{
	public Transform target;
	
	public Vector2 factor;
	
	
	private SpriteCycle spriteCicle;
	
	void Awake()
	{	
		spriteCicle = GetComponent<SpriteCycle>();
	}
	
	void Start()
	{
		if(false == target)
			target = Camera.main.transform;
	}
	
	void Update()
	{
		if(target && spriteCicle)
		{
			spriteCicle.position = target.position.x * factor.x;
			transform.localPosition = Vector3.up * target.position.y * factor.y;
		}
	}
}
