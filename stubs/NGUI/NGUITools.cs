// Stand-in for NGUI's NGUITools helpers the scripts call.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// A copy of prefab under parent, on parent's layer, at parent's origin.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// The first enabled camera that draws the layer.
	/// </summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if (cam.enabled && (cam.cullingMask & mask) != 0)
			{
				return cam;
			}
		}
		return null;
	}

	/// <summary>
	/// The component of type T on go or on the nearest parent that has one.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}
}
