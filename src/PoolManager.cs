using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level pool of prefab copies. Despawned copies wait inactive under this object and come back
/// from the next Spawn of their prefab instead of a new copy.
/// </summary>
public class PoolManager : MonoBehaviour
{
	public GameObject[] prefabs;

	private static PoolManager mInstance;

	/// <summary>
	/// The prefab each copy was made from, for every copy this pool made.
	/// </summary>
	private Dictionary<GameObject, GameObject> mPrefabOfCopy = new Dictionary<GameObject, GameObject>();
	/// <summary>
	/// Despawned copies waiting for reuse, by prefab.
	/// </summary>
	private Dictionary<GameObject, List<GameObject>> mDespawned = new Dictionary<GameObject, List<GameObject>>();

	public static bool isActive
	{
		get
		{
			return mInstance != null;
		}
	}


	void Awake()
	{
		mInstance = this;
	}


	void OnDestroy()
	{
		if(mInstance == this)
		{
			mInstance = null;
		}
	}


	/// <summary>
	/// Spawns the prefab of that name from the prefabs list; null when none has it.
	/// </summary>
	public static GameObject Spawn(string name)
	{
		foreach(GameObject prefab in mInstance.prefabs)
		{
			if(prefab && prefab.name == name)
			{
				return Spawn(prefab);
			}
		}

		return null;
	}


	/// <summary>
	/// A despawned copy comes back active at the scene root; copies destroyed elsewhere meanwhile
	/// are dropped. With none waiting, a new copy is made.
	/// </summary>
	public static GameObject Spawn(GameObject prefab)
	{
		List<GameObject> despawned;

		if(mInstance.mDespawned.TryGetValue(prefab, out despawned))
		{
			while(despawned.Count > 0)
			{
				GameObject copy = despawned[despawned.Count - 1];
				despawned.RemoveAt(despawned.Count - 1);

				if(copy)
				{
					copy.transform.parent = null;
					copy.SetActive(true);
					return copy;
				}

				mInstance.mPrefabOfCopy.Remove(copy);
			}
		}

		GameObject go = Instantiate(prefab) as GameObject;
		mInstance.mPrefabOfCopy[go] = prefab;
		return go;
	}


	/// <summary>
	/// A copy made by the pool goes inactive under the pool manager; any other object is destroyed.
	/// A copy already destroyed elsewhere is skipped.
	/// </summary>
	public static void Despawn(GameObject go)
	{
		if(!go)
		{
			return;
		}

		GameObject prefab;

		if(isActive && mInstance.mPrefabOfCopy.TryGetValue(go, out prefab))
		{
			List<GameObject> despawned;

			if(!mInstance.mDespawned.TryGetValue(prefab, out despawned))
			{
				despawned = new List<GameObject>();
				mInstance.mDespawned[prefab] = despawned;
			}

			go.SetActive(false);
			go.transform.parent = mInstance.transform;

			// A second despawn of the same copy must not hand it out twice.
			if(!despawned.Contains(go))
			{
				despawned.Add(go);
			}
		}
		else
		{
			Destroy(go);
		}
	}
}
