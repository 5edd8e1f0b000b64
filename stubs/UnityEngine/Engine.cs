// The engine stand-in's insides: the object registry, the Unity messages in their order, the
// coroutine scheduler, Destroy and Instantiate, and the host's frame loop (Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		private static List<GameObject> sObjects = new List<GameObject>();
		private static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		private static List<Object> sPendingDestroy = new List<Object>();
		private static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

		internal static void Register(GameObject go)
		{
			sObjects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (!go.mDestroyed)
				{
					yield return go;
				}
			}
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					yield return go;
				}
				foreach (Component c in go.mComponents.ToArray())
				{
					if (type.IsInstanceOfType(c) && !c.mDestroyed)
					{
						yield return c;
					}
				}
			}
		}

		internal static Component CreateComponent(Type type, GameObject go)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			go.mComponents.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (!ReferenceEquals(mb, null))
			{
				sBehaviours.Add(mb);
			}
			return c;
		}

		//
		// Messages
		//

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == args)
					{
						found = m;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			sMethods[key] = found;
			return found;
		}

		/// <summary>
		/// Calls a message on one script; an exception is logged and the game goes on, as in Unity.
		/// </summary>
		internal static bool Invoke(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, hasArg ? 1 : 0);
			object[] args = null;
			if (m == null)
			{
				m = FindMethod(c.GetType(), name, hasArg ? 0 : 1);
				if (m == null)
				{
					return false;
				}
				if (!hasArg)
				{
					Type p = m.GetParameters()[0].ParameterType;
					args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
				}
			}
			else if (hasArg)
			{
				args = new object[] { arg };
			}
			object result = null;
			try
			{
				result = m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + c.GetType().Name + "." + name + ")\n" + e.InnerException.StackTrace);
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = c as MonoBehaviour;
			if (routine != null && !ReferenceEquals(mb, null) && mb.mGameObject.activeInHierarchy)
			{
				mb.StartCoroutine(routine);
			}
			return true;
		}

		internal static bool SendToObject(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.mComponents.ToArray())
			{
				if (c is MonoBehaviour && !c.mDestroyed)
				{
					received |= Invoke(c, name, value, value != null);
				}
			}
			return received;
		}

		internal static void SendToAll(string name, object value)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
			{
				if (!mb.mDestroyed && mb.mGameObject.activeInHierarchy)
				{
					Invoke(mb, name, value, value != null);
				}
			}
		}

		//
		// Activation
		//

		internal static void Refresh(GameObject go)
		{
			if (go.mDestroyed)
			{
				return;
			}
			bool active = go.activeInHierarchy;
			foreach (Component c in go.mComponents.ToArray())
			{
				RefreshComponent(c, active);
				active = go.activeInHierarchy;
			}
			foreach (Transform child in go.transform.mChildren.ToArray())
			{
				Refresh(child.mGameObject);
			}
		}

		internal static void RefreshComponent(Component c, bool active)
		{
			Behaviour b = c as Behaviour;
			if (ReferenceEquals(b, null) || b.mDestroyed)
			{
				return;
			}
			MonoBehaviour mb = b as MonoBehaviour;
			if (active && !b.mAwoken)
			{
				b.mAwoken = true;
				if (!ReferenceEquals(mb, null))
				{
					Invoke(mb, "Awake", null, false);
				}
				active = b.mGameObject.activeInHierarchy;
			}
			bool want = active && b.mEnabled && !b.mDestroyed;
			if (want && !b.mEnabledState)
			{
				b.mEnabledState = true;
				if (!ReferenceEquals(mb, null))
				{
					Invoke(mb, "OnEnable", null, false);
				}
			}
			else if (!want && b.mEnabledState)
			{
				b.mEnabledState = false;
				if (!ReferenceEquals(mb, null))
				{
					Invoke(mb, "OnDisable", null, false);
				}
			}
			if (!ReferenceEquals(mb, null) && !b.mGameObject.activeInHierarchy)
			{
				mb.StopAllCoroutines();
			}
		}

		//
		// Destroy
		//

		internal static void DestroyLater(Object obj)
		{
			if (!Object.IsNull(obj) && !sPendingDestroy.Contains(obj))
			{
				sPendingDestroy.Add(obj);
			}
		}

		internal static void FlushDestroyed()
		{
			while (sPendingDestroy.Count > 0)
			{
				Object[] pending = sPendingDestroy.ToArray();
				sPendingDestroy.Clear();
				foreach (Object obj in pending)
				{
					DestroyNow(obj);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (ReferenceEquals(go, null))
			{
				Component c = obj as Component;
				if (!ReferenceEquals(c, null))
				{
					DestroyComponent(c);
				}
				else
				{
					obj.mDestroyed = true;
				}
				return;
			}
			foreach (Transform child in go.transform.mChildren.ToArray())
			{
				DestroyNow(child.mGameObject);
			}
			foreach (Component c in go.mComponents.ToArray())
			{
				if (!(c is Transform))
				{
					DestroyComponent(c);
				}
			}
			Transform parent = go.transform.mParent;
			if (!ReferenceEquals(parent, null))
			{
				parent.mChildren.Remove(go.transform);
			}
			go.transform.mDestroyed = true;
			go.mDestroyed = true;
			sObjects.Remove(go);
		}

		private static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			MonoBehaviour mb = c as MonoBehaviour;
			if (!ReferenceEquals(b, null) && b.mEnabledState)
			{
				b.mEnabledState = false;
				if (!ReferenceEquals(mb, null))
				{
					Invoke(mb, "OnDisable", null, false);
				}
			}
			if (!ReferenceEquals(mb, null))
			{
				mb.StopAllCoroutines();
				if (mb.mAwoken)
				{
					Invoke(mb, "OnDestroy", null, false);
				}
				sBehaviours.Remove(mb);
			}
			c.mDestroyed = true;
			c.mGameObject.mComponents.Remove(c);
		}

		internal static void DestroyAll()
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (ReferenceEquals(go.transform.mParent, null))
				{
					DestroyNow(go);
				}
			}
			foreach (GameObject go in sObjects.ToArray())
			{
				DestroyNow(go);
			}
			sObjects.Clear();
			sBehaviours.Clear();
			sPendingDestroy.Clear();
		}

		//
		// Instantiate
		//

		/// <summary>
		/// Copies a hierarchy with its components and their fields; references to objects inside
		/// the copied hierarchy point at their copies.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(original, map, pairs);
			copy.mBuilding = true;
			copy.name = original.name + "(Clone)";
			copy.mIsPrefab = false;
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				CopyFields(pair.Key, pair.Value, map);
			}
			copy.mBuilding = false;
			Refresh(copy);
			return copy;
		}

		private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(src.name);
			copy.mBuilding = true;
			copy.tag = src.tag;
			copy.layer = src.layer;
			copy.mActiveSelf = src.mActiveSelf;
			map[src] = copy;
			map[src.transform] = copy.transform;
			copy.transform.localPosition = src.transform.localPosition;
			copy.transform.localRotation = src.transform.localRotation;
			copy.transform.localScale = src.transform.localScale;
			foreach (Component c in src.mComponents)
			{
				if (c is Transform || c.mDestroyed)
				{
					continue;
				}
				Component cc = CreateComponent(c.GetType(), copy);
				Behaviour b = c as Behaviour;
				if (!ReferenceEquals(b, null))
				{
					((Behaviour)cc).mEnabled = b.mEnabled;
				}
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in src.transform.mChildren)
			{
				GameObject childCopy = CloneTree(child.mGameObject, map, pairs);
				childCopy.transform.mParent = copy.transform;
				copy.transform.mChildren.Add(childCopy.transform);
				childCopy.mBuilding = false;
			}
			return copy;
		}

		private static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every field except [NonSerialized] ones and delegates is copied, private
					// ones included. A plain object other than an array or List is shared by
					// reference with the original. Unity's Instantiate copies only serialized
					// fields and makes a new instance of each serializable plain class.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped))
			{
				return mapped;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			return value;
		}

		//
		// Coroutines
		//

		internal static void StepCoroutine(Coroutine co)
		{
			co.mLastStepFrame = Time.frameCount;
			while (!co.mDone)
			{
				IEnumerator top = co.mStack.Peek();
				bool moved = false;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e.GetType().Name + ": " + e.Message + " (coroutine of " + co.mOwner.GetType().Name + ")\n" + e.StackTrace);
					moved = false;
					co.mStack.Clear();
					co.mStack.Push(top);
				}
				if (!moved)
				{
					co.mStack.Pop();
					if (co.mStack.Count == 0)
					{
						co.mDone = true;
						co.mOwner.mCoroutines.Remove(co);
					}
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					co.mStack.Push(nested);
					continue;
				}
				WaitForSeconds wait = y as WaitForSeconds;
				// Any other yielded value, besides a nested enumerator, WaitForSeconds, a
				// Coroutine or an AsyncOperation, resumes the coroutine in the next frame's pass
				// after Update. Unity resumes one that yields WaitForEndOfFrame later in the same
				// frame, after rendering.
				co.mWaitUntil = wait != null ? Time.time + wait.mSeconds : -1f;
				co.mWaitFor = (y is Coroutine || y is AsyncOperation) ? y : null;
				return;
			}
		}

		private static bool Ready(Coroutine co)
		{
			if (co.mWaitUntil >= 0f && Time.time < co.mWaitUntil)
			{
				return false;
			}
			Coroutine inner = co.mWaitFor as Coroutine;
			if (inner != null && !inner.mDone)
			{
				return false;
			}
			AsyncOperation op = co.mWaitFor as AsyncOperation;
			return op == null || op.isDone;
		}

		//
		// The frame
		//

		internal static void RunFrame()
		{
			Time.Advance();
			Input.BeginFrame();
			Application.UpdateLoads();

			foreach (MonoBehaviour mb in sBehaviours.ToArray())
			{
				if (!mb.mStarted && mb.mEnabledState && !mb.mDestroyed)
				{
					mb.mStarted = true;
					Invoke(mb, "Start", null, false);
				}
			}
			// One FixedUpdate pass and one physics step run per frame, using that frame's delta
			// time, and none run while time scale is zero. Unity runs them on its fixed timestep
			// instead, so a Unity frame may hold no FixedUpdate or several.
			if (Time.timeScale > 0f)
			{
				CallAll("FixedUpdate");
				Physics2D.Step(Time.deltaTime);
			}
			CallAll("Update");
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
			{
				foreach (Coroutine co in mb.mCoroutines.ToArray())
				{
					if (!co.mDone && co.mLastStepFrame != Time.frameCount && Ready(co))
					{
						StepCoroutine(co);
					}
				}
			}
			CallAll("LateUpdate");
			FlushDestroyed();
		}

		/// <summary>
		/// The scripts enabled when the pass begins; one enabled during the pass waits for the
		/// next frame, and one disabled or destroyed meanwhile is skipped.
		/// </summary>
		private static void CallAll(string message)
		{
			List<MonoBehaviour> ready = sBehaviours.FindAll(mb => mb.mStarted && mb.mEnabledState && !mb.mDestroyed);
			foreach (MonoBehaviour mb in ready)
			{
				if (mb.mEnabledState && !mb.mDestroyed)
				{
					Invoke(mb, message, null, false);
				}
			}
		}
	}

	/// <summary>
	/// Host-only: what the Unity player does around the scripts. The example and the tests drive
	/// the game with it; the game's scripts never call it.
	/// </summary>
	public static class Host
	{
		public const float frameTime = 1f / 60f;

		/// <summary>
		/// Set by Application.Quit; ends the host's loop.
		/// </summary>
		public static bool quit;

		/// <summary>
		/// Every error logged (Debug.LogError and exceptions thrown by scripts).
		/// </summary>
		public static List<string> errors = new List<string>();

		public static void Frame()
		{
			Engine.RunFrame();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Engine.RunFrame();
			}
		}

		public static void Seconds(float seconds)
		{
			Frames(Mathf.CeilToInt(seconds / frameTime - 0.001f));
		}

		/// <summary>
		/// The app going to the background or coming back: OnApplicationPause to every script.
		/// </summary>
		public static void ApplicationPause(bool paused)
		{
			Engine.SendToAll("OnApplicationPause", paused);
		}

		/// <summary>
		/// Destroys every object at once (OnDisable, OnDestroy): a fresh, empty scene, with time
		/// scale, input, loads and screen size as at the start.
		/// </summary>
		public static void Clear()
		{
			Engine.DestroyAll();
			Physics2D.ResetAll();
			Input.Reset();
			Application.ResetLoads();
			Time.timeScale = 1f;
			Screen.width = 1280;
			Screen.height = 720;
			quit = false;
			errors.Clear();
		}
	}
}
