// Stand-in for NGUI's UICamera: the switches for each kind of input and the object that gets the
// touches no widget takes. Host-only: the host's clicks, presses and drags come in through it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool useController = true;

	/// <summary>
	/// Gets the presses and drags that hit no widget.
	/// </summary>
	public static GameObject fallThrough;

	/// <summary>
	/// Host-only: a tap on a widget; sends OnClick to it. False when dropped (touch is off, the
	/// target is not shown, or its collider is off: NGUI only hits widgets by their colliders).
	/// </summary>
	public static bool Click(GameObject target)
	{
		if (!TouchAllowed() || !target || !target.activeInHierarchy)
		{
			return false;
		}
		Collider collider = target.GetComponent<Collider>();
		if (collider && !collider.enabled)
		{
			return false;
		}
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>
	/// Host-only: a press (down) or release (up) on empty screen; sends OnPress(bool) to
	/// fallThrough. False when dropped.
	/// </summary>
	public static bool Press(bool down)
	{
		if (!TouchAllowed() || !fallThrough || !fallThrough.activeInHierarchy)
		{
			return false;
		}
		fallThrough.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>
	/// Host-only: a drag on empty screen; sends OnDrag(Vector2) to fallThrough. False when dropped.
	/// </summary>
	public static bool Drag(Vector2 delta)
	{
		if (!TouchAllowed() || !fallThrough || !fallThrough.activeInHierarchy)
		{
			return false;
		}
		fallThrough.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>
	/// Input goes through unless the first enabled UICamera has touch switched off. With no
	/// UICamera at all it goes through too, so a bare test scene can click its buttons.
	/// </summary>
	private static bool TouchAllowed()
	{
		foreach (UICamera cam in FindObjectsOfType<UICamera>())
		{
			if (cam.enabled)
			{
				return cam.useTouch;
			}
		}
		return true;
	}
}
