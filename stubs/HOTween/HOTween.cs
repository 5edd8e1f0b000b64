// Stand-in for HOTween (Holoville.HOTween): tweens a Vector3 field or property of an object in a
// straight line over game time. Tweens advance each frame from a hidden updater GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear
	}

	public enum CallbackType
	{
		OnComplete
	}

	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	public static class HOTween
	{
		internal static List<Tweener> mTweens = new List<Tweener>();
		private static GameObject mUpdater;

		/// <summary>
		/// Moves target's Vector3 field or property named property to endValue in duration seconds.
		/// </summary>
		public static Tweener To(object target, float duration, string property, object endValue)
		{
			Tweener tweener = new Tweener(target, duration, property, (Vector3)endValue);
			mTweens.Add(tweener);
			if (!mUpdater)
			{
				// Made again when a fresh scene has destroyed the last one.
				mUpdater = new GameObject("HOTween");
				mUpdater.AddComponent<HOTweenUpdater>();
			}
			return tweener;
		}

		/// <summary>
		/// Kills the tweens with this id; returns how many.
		/// </summary>
		public static int Kill(string id)
		{
			int count = 0;
			foreach (Tweener tweener in mTweens.ToArray())
			{
				if (tweener.id == id)
				{
					tweener.Kill();
					count++;
				}
			}
			return count;
		}

		internal static void Step(float deltaTime)
		{
			foreach (Tweener tweener in mTweens.ToArray())
			{
				tweener.Step(deltaTime);
			}
		}
	}

	public class Tweener
	{
		public EaseType easeType = EaseType.Linear;
		public bool autoKillOnComplete = true;
		public string id = string.Empty;

		private object mTarget;
		private PropertyInfo mProperty;
		private FieldInfo mField;
		private float mDuration;
		private Vector3 mStart;
		private Vector3 mEnd;
		private float mElapsed;
		private bool mPaused;
		private bool mComplete;
		private bool mKilled;
		private TweenDelegate.TweenCallback mOnComplete;

		internal Tweener(object target, float duration, string property, Vector3 endValue)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			mTarget = target;
			mProperty = target.GetType().GetProperty(property, flags);
			if (mProperty == null)
			{
				mField = target.GetType().GetField(property, flags);
				if (mField == null)
				{
					throw new ArgumentException("HOTween: " + target.GetType().Name + " has no " + property);
				}
			}
			mDuration = duration;
			mEnd = endValue;
			mStart = Value;
		}

		private Vector3 Value
		{
			get { return mProperty != null ? (Vector3)mProperty.GetValue(mTarget, null) : (Vector3)mField.GetValue(mTarget); }
			set
			{
				if (mProperty != null)
				{
					mProperty.SetValue(mTarget, value, null);
				}
				else
				{
					mField.SetValue(mTarget, value);
				}
			}
		}

		public void ApplyCallback(CallbackType callbackType, TweenDelegate.TweenCallback callback)
		{
			mOnComplete = callback;
		}

		public void Kill()
		{
			mKilled = true;
			HOTween.mTweens.Remove(this);
		}

		public void Pause()
		{
			mPaused = true;
		}

		/// <summary>
		/// Back to the start value and playing from the beginning.
		/// </summary>
		public void Restart()
		{
			if (mKilled)
			{
				return;
			}
			mElapsed = 0f;
			mPaused = false;
			mComplete = false;
			Value = mStart;
		}

		internal void Step(float deltaTime)
		{
			// A tween whose target has been destroyed dies with it.
			UnityEngine.Object unityTarget = mTarget as UnityEngine.Object;
			if (!ReferenceEquals(unityTarget, null) && !unityTarget)
			{
				Kill();
				return;
			}
			if (mPaused || mComplete || mKilled)
			{
				return;
			}
			mElapsed = Mathf.Min(mElapsed + deltaTime, mDuration);
			float t = mDuration > 0f ? mElapsed / mDuration : 1f;
			Value = mStart + (mEnd - mStart) * t;
			if (mElapsed >= mDuration)
			{
				mComplete = true;
				if (autoKillOnComplete)
				{
					Kill();
				}
				if (mOnComplete != null)
				{
					mOnComplete();
				}
			}
		}
	}

	/// <summary>
	/// The hidden object that advances every tween once a frame.
	/// </summary>
	internal class HOTweenUpdater : MonoBehaviour
	{
		void Update()
		{
			HOTween.Step(Time.deltaTime);
		}
	}
}
