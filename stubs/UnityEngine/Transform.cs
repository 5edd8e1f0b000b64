// Stand-in for UnityEngine.Transform: a translation hierarchy. Rotation and scale are kept but
// not applied to positions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		private Vector3 mLocalPosition;
		private Quaternion mLocalRotation = Quaternion.identity;
		private Vector3 mLocalScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Vector3 position
		{
			get
			{
				return ReferenceEquals(mParent, null) ? mLocalPosition : mParent.position + mLocalPosition;
			}
			set
			{
				mLocalPosition = ReferenceEquals(mParent, null) ? value : value - mParent.position;
			}
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Quaternion rotation
		{
			// Gives the local rotation with the parents' rotations left out, unlike Unity, whose
			// rotation is the world rotation through every parent.
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (ReferenceEquals(value, mParent))
				{
					return;
				}
				Vector3 world = position;
				if (!ReferenceEquals(mParent, null))
				{
					mParent.mChildren.Remove(this);
				}
				mParent = value;
				if (!ReferenceEquals(value, null))
				{
					value.mChildren.Add(this);
				}
				position = world;
				Engine.Refresh(mGameObject);
			}
		}

		public int childCount
		{
			get { return mChildren.Count; }
		}

		public Transform GetChild(int index)
		{
			return mChildren[index];
		}

		/// <summary>
		/// Finds a child by name, or by a path of names separated by '/'.
		/// </summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.mChildren)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public void DetachChildren()
		{
			foreach (Transform child in mChildren.ToArray())
			{
				child.parent = null;
			}
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			// Only subtracts the world position, where Unity also undoes the rotation and scale of
			// this transform and its parents.
			return point - position;
		}

		public IEnumerator GetEnumerator()
		{
			return mChildren.ToArray().GetEnumerator();
		}
	}
}
