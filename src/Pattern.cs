/*
 * Serializable pattern made of a length in units, an optional base object and placed objects. It
 * tests true when not null.
 */
using UnityEngine;
using System;

[Serializable]
public class Pattern
{
	public string name = "Pattern";
	public float length;
	public string baseObject = string.Empty;
	public PatternObject[] patternObjects;
	
	public override string ToString ()
	{
		return name;
	}
	
	public static implicit operator bool (Pattern o)
	{
		return o != null;
	}
}
