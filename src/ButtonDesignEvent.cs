/*
 * Sends a GA design event named eventName when clicked.
 */
using UnityEngine;

public class ButtonDesignEvent : MonoBehaviour
{
	public string eventName;
	
	private void OnClick()
	{
		GA.API.Design.NewEvent(eventName);
	}
}
