/*
 * Asset of named prefab sources. A lookup by name returns a random prefab from the first source
 * with that name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ObjectSourceDatabase : ScriptableObject
{
	public PatternObjectSource[] sources;
	
	public string[] keys
	{
		get
		{
			List<string> l = new List<string>();
			if (sources != null)
			{
				foreach (PatternObjectSource s in sources)
				{
					l.Add(s.name);
				}
			}
			return l.ToArray();
		}
	}
	
	public PatternObjectSource Get(int index)
	{
		// Out-of-range indexes are clamped. For example, with 4 sources, -1 gives the first and 10
		// gives the last.
		index = Mathf.Clamp(index, 0, sources.Length - 1);
		
		return sources[index];
	}
	
	public GameObject GetObjectFromSource(string sourceName)
	{
		foreach (PatternObjectSource s in sources)
		{
			if (s.name == sourceName)
			{
				GameObject obj_ = null;
				
				// A matching source with no objects returns null.
				if (s.objects != null && s.objects.Length > 0)
				{
					int index = UnityEngine.Random.Range(0, s.objects.Length);
					obj_ = s.objects[index];
				}
				
				return obj_;
			}
		}
		
		return null;
	}
}
