// Stand-in for UnityEngine.GameObject, Component and Behaviour: components, activation with
// Unity's Awake/OnEnable/OnDisable messages, SendMessage by name, and the finds by tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mIsPrefab;
		internal bool mBuilding;
		private Transform mTransform;

		/// <summary>
		/// Any string is accepted here, while Unity throws a UnityException when a tag that is not
		/// defined in the tag manager is assigned.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is accepted here, while Unity rejects a layer outside 0 to 31 with an error. The
		/// 32 by 32 arrays in Physics2D index by this value.
		/// </summary>
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			Engine.Register(this);
		}

		/// <summary>
		/// Host-only: a prefab root, kept outside the scene. Its parts get no messages and are not
		/// found; Instantiate makes active scene copies of it.
		/// </summary>
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.mIsPrefab = true;
			return go;
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public bool activeSelf
		{
			get { return mActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (mDestroyed || !mActiveSelf || mBuilding)
				{
					return false;
				}
				Transform parent = mTransform.mParent;
				if (ReferenceEquals(parent, null))
				{
					return !mIsPrefab;
				}
				return parent.mGameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf != value)
			{
				mActiveSelf = value;
				Engine.Refresh(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1 })
				{
					if (t != null && GetComponent(t) == null)
					{
						AddComponent(t);
					}
				}
			}
			Component c = Engine.CreateComponent(type, this);
			Engine.RefreshComponent(c, activeInHierarchy);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
			{
				if (type.IsInstanceOfType(c) && !c.mDestroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in mComponents)
			{
				if (type.IsInstanceOfType(c) && !c.mDestroyed)
				{
					list.Add(c);
				}
			}
			return list.ToArray();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c);
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.mComponents)
			{
				if (c is T && !c.mDestroyed)
				{
					list.Add((T)(object)c);
				}
			}
			foreach (Transform child in go.mTransform.mChildren)
			{
				CollectInChildren(child.mGameObject, includeInactive, list);
			}
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		/// <summary>
		/// Calls the method on every script of this object, if the object is active.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			bool received = Engine.SendToObject(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			bool received = false;
			for (Transform t = mTransform; !ReferenceEquals(t, null); t = t.mParent)
			{
				received |= Engine.SendToObject(t.mGameObject, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws a
		/// UnityException. As in Unity, only objects active in the hierarchy are matched.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public Rigidbody2D rigidbody2D
		{
			get { return GetComponent<Rigidbody2D>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		internal override string GetName() { return mGameObject.name; }
		internal override void SetName(string value) { mGameObject.name = value; }

		public GameObject gameObject
		{
			get { return mGameObject; }
		}

		public Transform transform
		{
			get { return mGameObject.transform; }
		}

		public string tag
		{
			get { return mGameObject.tag; }
			set { mGameObject.tag = value; }
		}

		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return mGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }

		public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { mGameObject.SendMessageUpwards(methodName, options); }

		public Rigidbody2D rigidbody2D
		{
			get { return GetComponent<Rigidbody2D>(); }
		}

		public Collider2D collider2D
		{
			get { return GetComponent<Collider2D>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		internal bool mAwoken;
		internal bool mEnabledState;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled != value)
				{
					mEnabled = value;
					Engine.RefreshComponent(this, mGameObject.activeInHierarchy);
				}
			}
		}
	}
}
