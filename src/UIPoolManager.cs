using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool for UI popups. Copies are made as NGUI children of the given parent; returned copies wait
/// inactive and are reused by the next Spawn of their prefab.
/// </summary>
public static class UIPoolManager
{
	/// <summary>
	/// The prefab each copy was made from.
	/// </summary>
	private static Dictionary<GameObject, GameObject> mPrefabOfCopy = new Dictionary<GameObject, GameObject>();
	/// <summary>
	/// Returned copies waiting for reuse, by prefab.
	/// </summary>
	private static Dictionary<GameObject, List<GameObject>> mReturned = new Dictionary<GameObject, List<GameObject>>();


	/// <summary>
	/// A returned copy comes back active under parent; copies destroyed meanwhile (a scene that
	/// went away) are dropped. With none waiting, NGUITools.AddChild makes a new one.
	/// </summary>
	public static GameObject Spawn(GameObject parent, GameObject prefab)
	{
		List<GameObject> returned;

		if(mReturned.TryGetValue(prefab, out returned))
		{
			while(returned.Count > 0)
			{
				GameObject copy = returned[returned.Count - 1];
				returned.RemoveAt(returned.Count - 1);

				if(copy)
				{
					copy.transform.parent = parent.transform;
					copy.SetActive(true);
					return copy;
				}

				mPrefabOfCopy.Remove(copy);
			}
		}

		GameObject go = NGUITools.AddChild(parent, prefab);
		mPrefabOfCopy[go] = prefab;
		return go;
	}


	/// <summary>
	/// Deactivates the copy; one made here waits for reuse.
	/// </summary>
	public static void Despawn(GameObject go)
	{
		go.SetActive(false);

		GameObject prefab;

		if(mPrefabOfCopy.TryGetValue(go, out prefab))
		{
			List<GameObject> returned;

			if(!mReturned.TryGetValue(prefab, out returned))
			{
				returned = new List<GameObject>();
				mReturned[prefab] = returned;
			}

			if(!returned.Contains(go))
			{
				returned.Add(go);
			}
		}
	}
}
