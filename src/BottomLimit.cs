/*
 * Sends Die to any object tagged Player that enters this trigger.
 */
using UnityEngine;

public class BottomLimit : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			other.gameObject.SendMessage("Die", SendMessageOptions.DontRequireReceiver);
		}
	}
}
