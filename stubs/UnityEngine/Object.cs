// Stand-in for UnityEngine.Object and ScriptableObject (plain engine, no renderer): the
// Unity null rule, deferred Destroy, Instantiate as a deep copy of a hierarchy, and the finds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string mName = string.Empty;
		internal bool mDestroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return mName; }
		internal virtual void SetName(string value) { mName = value; }

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.mDestroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// This is reference equality only, so a destroyed object is not Equals(null) here. Unity's
		/// Equals, like ==, treats a destroyed object as null.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Destroys at the end of the frame: OnDisable, then OnDestroy, children too.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.DestroyLater(obj);
		}

		/// <summary>
		/// A copy of a GameObject (the scripts copy nothing else).
		/// </summary>
		public static Object Instantiate(Object original)
		{
			// Anything but a GameObject throws here. Unity's Instantiate also copies a lone
			// component together with its object, or a ScriptableObject.
			GameObject go = original as GameObject;
			if (ReferenceEquals(go, null))
			{
				throw new ArgumentException("Instantiate: only GameObjects are copied here");
			}
			return Engine.Clone(go);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type))
			{
				return o;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.FindAll(typeof(T)))
			{
				list.Add((T)o);
			}
			return list.ToArray();
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T obj = (T)Activator.CreateInstance(typeof(T), true);
			obj.name = typeof(T).Name;
			return obj;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
