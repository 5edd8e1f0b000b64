/*
 * Pattern instancer that spawns and despawns through PoolManager. A name with no source spawns the
 * pooled "Empty" object, renamed to that name.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManagerPatternInstancer : PatternInstancer
{
	private List<GameObject> mChilds = new List<GameObject>();
	
	protected override GameObject DoInstantiate(string objectName)
	{
		if (PoolManager.isActive)
		{
			GameObject obj_ = runner.GetObjectFromSource(objectName);
			GameObject go = null;
			
			if (!obj_)
			{
				go = PoolManager.Spawn("Empty");
				go.name = objectName;
			} else {
				go = PoolManager.Spawn(obj_);
			}
			
			return go;
		}
		
		Debug.LogError("No pool manager");
		
		return null;
	}
	
	protected override void DoDestroy(GameObject go)
	{
		if (PoolManager.isActive)
		{
			mChilds.Clear();
			// despawn children
			foreach (Transform t in go.transform)
			{
				mChilds.Add(t.gameObject);
			}
			
			// Children are listed and detached before the root is despawned, and then each is
			// despawned on its own. mChilds is reused to hold them.
			go.transform.DetachChildren();
			
			PoolManager.Despawn(go);
			
			foreach (GameObject g in mChilds)
			{
				PoolManager.Despawn(g);
			}
			
			mChilds.Clear();
		} else {
			Debug.LogError("No pool manager");
		}
	}
}
