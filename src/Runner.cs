/*
 * Streams patterns along local x around a moving distance. Whenever distance or the window
 * changes, it removes instances outside the window and fills both sides with patterns from the
 * current group. Patterns are picked at random or in order, and each placement sends Next to an
 * attached PlayMaker FSM. The PatternInstancer on this object builds and disposes of instances,
 * while RunnerInfo supplies the lane layout, unit length, groups and source database. Reset clears
 * everything and starts again from distance 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class Runner : MonoBehaviour
{
	/// <summary>
	/// Records each spawned pattern with the x distance it was placed at, so the covered span can
	/// be found.
	/// </summary>
	private class InstanciatedPattern
	{
		public InstanciatedPattern(GameObject go, Pattern _pattern, float _distance)
		{
			gameObject = go;
			pattern = _pattern;
			distance = _distance;
		}
		public GameObject gameObject { get; private set; }
		public Pattern pattern { get; private set; }
		public float distance { get; private set; }
	}
	
	public RunnerInfo runnerInfo;
	
	/// <summary>
	/// The window spans distance + windowOffset to that plus windowSize. For example, at distance 0
	/// it runs from -10 to 40.
	/// </summary>
	public float windowSize = 50;
	public float windowOffset = -10;
	/// <summary>
	/// The last window values seen. Update compares against them to rebuild after inspector edits.
	/// </summary>
	private float mWindowSize;
	private float mWindowOffset;
	private float mDistance;
	private bool patternsDirty;
	
	private List<InstanciatedPattern> mInstanciatedPatterns = new List<InstanciatedPattern>();
	
	public float laneWidth
	{
		get
		{
			float ret = 0f;
			
			if (runnerInfo)
			{
				ret = runnerInfo.laneWidth;
			}

			return ret;
		}
	}
	
	public float unitLength
	{
		get
		{
			float ret = 0f;
			
			if (runnerInfo)
			{
				ret = runnerInfo.unitLength;
			}

			return ret;
		}
	}
	
	public float laneCount
	{
		get
		{
			float ret = 0f;
			
			if (runnerInfo)
			{
				ret = runnerInfo.laneCount;
			}

			return ret;
		}
	}
	
	public float distance
	{
		get
		{
			return mDistance;
		}
		set
		{
			mDistance = value;
			// Setting distance only marks patterns dirty. Update rebuilds them at most once per
			// frame.
			patternsDirty = true;
		}
	}
	
	public PatternGroup patternGroup { get; private set; }
	public bool playSequentially { get; set; }
	
	private int mSequenceIndex;
	private PatternInstancer mPatternInstancer;
	
	private PlayMakerFSM mFsm;
	
	public bool debugEnabled;
	public GameObject debug;
	public float debugVelocity = 10.0f;
	
	private void Awake()
	{
		mFsm = GetComponent<PlayMakerFSM>(); 
		
		Application.targetFrameRate = 60;
		mPatternInstancer = GetComponent<PatternInstancer>();
	}
	
	private void Start()
	{
		UpdatePatterns();
		
		if (debugEnabled)
		{
			StopAllCoroutines();
			StartCoroutine(Run());
		}
	}
	
	public void Reset()
	{
		distance = 0;
		if (mFsm)
		{
			mFsm.enabled = false;
			mFsm.enabled = true;
		}
		
		// Every instance is disposed of before the list is cleared. Start then refills the window
		// around distance 0 and restarts the debug run if enabled.
		foreach (InstanciatedPattern p in mInstanciatedPatterns.ToList())
		{
			mPatternInstancer.GetRidOf(p.gameObject);
		}
		
		mInstanciatedPatterns.Clear();
		
		Start();
	}
	
	private IEnumerator Run()
	{
		while (true)
		{
			// In debug mode, distance advances by debugVelocity per second, every frame.
			distance += debugVelocity * Time.deltaTime;
			yield return 0;
		}
	}

	private void Update()
	{
		if ((windowSize != mWindowSize) || (windowOffset != mWindowOffset))
		{
			patternsDirty = true;
			mWindowSize = windowSize;
			mWindowOffset = windowOffset;
		}

		if (patternsDirty)
		{
			UpdatePatterns();
			patternsDirty = false;
		}
		
		if (debugEnabled && debug)
		{
			debug.transform.localPosition = new Vector3(distance, debug.transform.localPosition.y, debug.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Changing the play mode or the group restarts the sequence at index 0. Asking for the group
	/// already active keeps its sequence position. An unknown name leaves the current group in place.
	/// </summary>
	public void SetPatternGroup(string group, bool _playSequentially)
	{
		if (playSequentially != _playSequentially)
		{
			playSequentially = _playSequentially;
			mSequenceIndex = 0;
		}
		
		if (patternGroup && (patternGroup.name == group))
		{
			return;
		}

		if (runnerInfo)
		{			
			foreach (PatternGroup p in runnerInfo.patternGroups)
			{
				if (p.name == group)
				{
					patternGroup = p;
					mSequenceIndex = 0;
				}
			}
		}
	}
	
	private void InstantiatePattern(Pattern pattern, float distance)
	{
		if (mFsm)
		{
			mFsm.SendEvent("Next");
		}
		
		if (mPatternInstancer) 
		{
			GameObject go =	mPatternInstancer.InstantiatePattern(pattern);
			go.transform.parent = transform;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = new Vector3(distance, 0f, 0f);
			mInstanciatedPatterns.Add(new InstanciatedPattern(go, pattern, distance));
		}
	}
	
	private void ConstrainInstancesToWindow()
	{
		foreach (InstanciatedPattern i in mInstanciatedPatterns.ToList())
		{
			Pattern p = i.pattern;
			// check if pattern has fallen out of window
			bool remove = (i.gameObject.transform.localPosition.x > (distance + windowSize + windowOffset)) ||
				((i.gameObject.transform.localPosition.x + p.length * runnerInfo.unitLength) < (distance + windowOffset));

			// An instance is removed when it starts past the far edge, or when its end (start plus
			// length times unitLength) lies before the near edge. For example, at distance 100
			// with offset -10, a 5-unit pattern at 80 ends at 85, which is below 90, so it is
			// removed.
			if (remove)
			{
				mPatternInstancer.GetRidOf(i.gameObject);
				mInstanciatedPatterns.Remove(i);
			}
		}
	}
	
	private Pattern GetPatternFromDistance()
	{
		Pattern ret = null;
		
		if (patternGroup && (patternGroup.patterns.Length > 0))
		{
			// Sequential play hands out patterns in order and wraps to 0, sending SequenceFinished
			// after the last one.
			if (playSequentially)
			{
				ret = patternGroup.patterns[mSequenceIndex];
				mSequenceIndex++;
				if (mSequenceIndex >= patternGroup.patterns.Length)
				{
					mSequenceIndex = 0;
					if (mFsm)
					{
						mFsm.SendEvent("SequenceFinished");
					}
				}
			} else {
				ret = patternGroup.patterns[Random.Range(0, patternGroup.patterns.Length)];
			}
			
			return ret;
		}
		
		return null;
	}
	
	private void UpdatePatterns()
	{
		ConstrainInstancesToWindow();

		if (patternGroup && patternGroup.patterns != null && patternGroup.patterns.Length > 0)
		{
			float min = distance;
			float max = distance;
			
			// min is the start of the earliest instance and max the end of the furthest. With no
			// instances, both start at distance.
			if (mInstanciatedPatterns.Count > 0)
			{
				min = mInstanciatedPatterns[0].distance;
				max = min + mInstanciatedPatterns[0].pattern.length * runnerInfo.unitLength;
				foreach (InstanciatedPattern i in mInstanciatedPatterns)
				{
					if (i.distance < min)
					{
						min = i.distance;
					}
					if ((i.distance + i.pattern.length * runnerInfo.unitLength) > max)
					{
						max = (i.distance + i.pattern.length * runnerInfo.unitLength);
					}
				}
			}
			
			// Patterns are prepended below min until it reaches the near edge, then appended after
			// max until it passes the far edge. For example, with an empty list at distance 0,
			// offset -10 and size 50, min walks back past -10 and max walks forward to at least
			// 40.
			while (min > (distance + windowOffset))
			{
				Pattern p = GetPatternFromDistance();
				min -= p.length * runnerInfo.unitLength;
				InstantiatePattern(p, min);
			}
			
			while ((distance + windowSize + windowOffset) > max)
			{
				Pattern p = GetPatternFromDistance();
				InstantiatePattern(p, max);
				max += p.length * runnerInfo.unitLength;
			}
		}		
	}
	
	public GameObject GetObjectFromSource(string sourceName)
	{
		// With no RunnerInfo or database, this returns null, and the instancer then creates an
		// empty named object.
		if (runnerInfo && runnerInfo.database)
		{
			return runnerInfo.database.GetObjectFromSource(sourceName);
		}
		
		return null;
	}
}
