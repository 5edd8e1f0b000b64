/*
 * Serializable named set of patterns that Runner picks from. It tests true when not null.
 */
using UnityEngine;
using System;

[Serializable]
public class PatternGroup
{
	public string name = "PatternGroup";
	public Pattern[] patterns;
	
	public override string ToString ()
	{
		return name;
	}
	
	public static implicit operator bool (PatternGroup o)
	{
		return o != null;
	}
}
