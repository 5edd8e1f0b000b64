// Stand-in for NGUI's UIGrid: lays its active children out in rows of maxPerLine, one cell each.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>
	/// Cells per row; 0 puts every child on one row.
	/// </summary>
	public int maxPerLine = 0;

	/// <summary>
	/// When set, Reposition moves the children towards their cells over the next frames (real
	/// time, so it works while the game is paused) instead of placing them at once.
	/// </summary>
	public bool animateSmoothly = false;

	/// <summary>
	/// Asks for a Reposition on the next Update.
	/// </summary>
	public bool repositionNow = false;

	private const float mSpringStrength = 8f;

	private Dictionary<Transform, Vector3> mTargets = new Dictionary<Transform, Vector3>();
	private float mLastRealTime;

	void Start()
	{
		// The first layout is never animated.
		bool smooth = animateSmoothly;
		animateSmoothly = false;
		Reposition();
		animateSmoothly = smooth;
		mLastRealTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
		float delta = Time.realtimeSinceStartup - mLastRealTime;
		mLastRealTime = Time.realtimeSinceStartup;
		if (mTargets.Count > 0)
		{
			Spring(delta);
		}
	}

	public void Reposition()
	{
		mTargets.Clear();
		int x = 0;
		int y = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			Vector3 cell = new Vector3(cellWidth * x, 0f - cellHeight * y, child.localPosition.z);
			if (animateSmoothly)
			{
				mTargets[child] = cell;
			}
			else
			{
				child.localPosition = cell;
			}
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}

	private void Spring(float delta)
	{
		float t = 1f - (float)System.Math.Exp(-mSpringStrength * delta);
		List<Transform> done = new List<Transform>();
		foreach (KeyValuePair<Transform, Vector3> pair in mTargets)
		{
			if (!pair.Key)
			{
				done.Add(pair.Key);
				continue;
			}
			Vector3 pos = Vector3.Lerp(pair.Key.localPosition, pair.Value, t);
			if ((pos - pair.Value).sqrMagnitude < 0.01f)
			{
				pos = pair.Value;
				done.Add(pair.Key);
			}
			pair.Key.localPosition = pos;
		}
		foreach (Transform child in done)
		{
			mTargets.Remove(child);
		}
	}
}
