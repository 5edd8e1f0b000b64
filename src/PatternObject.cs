/*
 * Serializable placement of a source object at a lane and row. It prints its source name, or
 * "PatternObject" when the name is empty.
 */
using UnityEngine;
using System;

[Serializable]
public class PatternObject
{
	public int lane;
	public int row;
	public string sourceName = string.Empty;
	
	public override string ToString ()
	{
		string ret = "PatternObject";
		if (!string.IsNullOrEmpty(sourceName))
		{
			ret = sourceName;
		}
		
		return ret;
	}
	
	public static implicit operator bool (PatternObject o)
	{
		return o != null;
	}
}
