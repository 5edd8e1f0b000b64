/*
 * Asset holding a runner's lane layout, unit length, pattern groups and source database.
 */
using UnityEngine;

public class RunnerInfo : ScriptableObject
{
	public ObjectSourceDatabase database;
	public PatternGroup[] patternGroups;
	public int laneCount = 3;
	public float laneWidth = 1f;
	public float unitLength = 1f;
}
