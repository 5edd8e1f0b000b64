/*
 * Lays a row of sprites end to end and scrolls them as a loop. Setting position rebuilds the row,
 * then shifts every sprite by position modulo the row's total width. Pieces that pass one end wrap
 * to the other. Awake and OnValidate rebuild the row at position 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour 
{
	public SpriteRenderer[] spriteRenderers;
	
	[Range(0f, 1f)]
	public float offset = 0f;
	
	private float mPosition = 0f;
	public float position
	{
		get
		{
			return mPosition;
		}
		set
		{
			if(totalWidth > 0f)
			{
				mPosition = value;
				
				Vector3 localPosition = Vector3.zero;
				// The width is summed again from the current sprites, so changes to the sprites
				// are picked up on the next set.
				totalWidth = 0f;
				for(int i = 0; i < spriteRenderers.Length; ++i)
				{
					SpriteRenderer sr = spriteRenderers[i];
					if(sr)
					{
						sr.transform.localPosition = localPosition;
						localPosition.x += sr.sprite.bounds.size.x;
						totalWidth += sr.sprite.bounds.size.x;
					}
				}
				
				// For example, with two sprites of width 4 the total is 8, and position 10 gives a
				// shift of 2, so the sprites sit at 2 and 6.
				float actualPosition = mPosition % totalWidth;
				
				for(int i = 0; i < spriteRenderers.Length; ++i)
				{
					SpriteRenderer sr = spriteRenderers[i];
					if(sr)
					{
						Vector3 newPos = (sr.transform.localPosition + Vector3.right * actualPosition);
						
						if(newPos.x <= -sr.sprite.bounds.size.x)
						{
							newPos.x += totalWidth;
						}
						else if(newPos.x > totalWidth)
						{
							newPos.x -= totalWidth;
						}
						// Offset slides the whole row left by a fraction of its width: 0.5 moves
						// it by half the total.
						newPos.x -= offset * totalWidth;
						
						sr.transform.localPosition = newPos;
					}
				}
				
			}
		}
	}
	
	private float totalWidth = 1f;
	
	void Awake()
	{
		position = 0f;
	}
	
	void OnValidate()
	{
		position = 0f;
	}
}
