/*
 * Serializable named list of prefab variants. It tests true when not null.
 */
using UnityEngine;
using System;

[Serializable]
public class PatternObjectSource
{
	public string name;
	public GameObject[] objects;
	
	public static implicit operator bool (PatternObjectSource o)
	{
		return o != null;
	}
}
