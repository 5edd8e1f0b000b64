using System.Collections.Generic;
using UnityEngine;

public class AndroidBackButton : MonoBehaviour
{
	public static bool enableBackButton = true;
	/// <summary>
	/// The back button acts like a stack: only the listener registered most recently reacts to
	/// Escape.
	/// </summary>
	private static List<GameObject> backButtonListeners = new List<GameObject>();
	/// <summary>
	/// The frame whose press was taken, so a listener that becomes top later in that frame does
	/// not react to it too.
	/// </summary>
	private static int mHandledFrame = -1;
	
	private static void PushListener(GameObject listener)
	{
		// Awake and OnEnable both push, so the duplicate check keeps one entry per object.
		if (!backButtonListeners.Contains(listener))
		{
			backButtonListeners.Add(listener);
		}
	}
	
	private static void RemoveListener(GameObject listener)
	{
		if (backButtonListeners.Count > 0)
		{
			backButtonListeners.Remove(listener);
		}
	}
	
	void Awake()
	{
		PushListener(this.gameObject);
	}

	void OnEnable()
	{
		PushListener(this.gameObject);
	}

	void OnDisable()
	{
		RemoveListener(this.gameObject);
	}
	
    public GameObject target;
    public string message = "OnAndroidBackButton";
    void LateUpdate()
    {
        if (enableBackButton && Input.GetKeyDown(KeyCode.Escape))
        {
			GameObject t = target ? target : this.gameObject;
			// Every instance checks the key, but only the one on top of the stack sends the
			// message, once per press.
			if ((backButtonListeners.Count > 0) && (this.gameObject == backButtonListeners[backButtonListeners.Count - 1]) && (mHandledFrame != Time.frameCount))
			{
				mHandledFrame = Time.frameCount;
				if (!string.IsNullOrEmpty(message))
				{
					t.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				}
			}
        }
    }
}
