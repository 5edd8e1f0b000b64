// Stand-in for PlayMaker's FsmStateAction (HutongGames.PlayMaker): the base of every action a
// state runs. OnEnter when the state is entered, OnUpdate each frame until Finish(), OnExit when
// the state is left.
using System;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		internal Fsm mFsm;
		internal bool mFinished;

		protected FsmStateAction()
		{
			// As when an action is added in the editor: Reset gives the defaults, and variables
			// left empty are filled, as Unity's serialization never leaves them null.
			Reset();
			FillEmptyVariables();
		}

		public Fsm Fsm
		{
			get { return mFsm; }
		}

		public GameObject Owner
		{
			get { return mFsm != null ? mFsm.GameObject : null; }
		}

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnExit()
		{
		}

		/// <summary>
		/// This action is done for this visit of the state; when all are, the state gets FINISHED.
		/// </summary>
		public void Finish()
		{
			mFinished = true;
			if (mFsm != null)
			{
				mFsm.ActionFinished(this);
			}
		}

		private void FillEmptyVariables()
		{
			foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				bool variable = typeof(NamedVariable).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(FsmOwnerDefault);
				if (variable && !f.FieldType.IsAbstract && f.GetValue(this) == null)
				{
					f.SetValue(this, Activator.CreateInstance(f.FieldType));
				}
			}
		}

		/// <summary>
		/// A copy for the FSM of an instantiated copy: variables are copied too, and references to
		/// objects inside the original hierarchy point at their copies.
		/// </summary>
		internal FsmStateAction CopyFor(Fsm fsm, Transform oldRoot, Transform newRoot)
		{
			FsmStateAction copy = (FsmStateAction)MemberwiseClone();
			copy.mFsm = fsm;
			copy.mFinished = false;
			for (Type t = GetType(); t != typeof(FsmStateAction); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(this);
					if (value is UnityEngine.Object)
					{
						f.SetValue(copy, Remap((UnityEngine.Object)value, oldRoot, newRoot));
					}
					else if (value is FsmGameObject)
					{
						FsmGameObject v = (FsmGameObject)((FsmGameObject)value).Copy();
						v.Value = (GameObject)Remap(v.Value, oldRoot, newRoot);
						f.SetValue(copy, v);
					}
					else if (value is NamedVariable)
					{
						f.SetValue(copy, ((NamedVariable)value).Copy());
					}
					else if (value is FsmOwnerDefault)
					{
						FsmOwnerDefault o = (FsmOwnerDefault)value;
						FsmGameObject go = new FsmGameObject();
						if (o.GameObject != null)
						{
							go.Value = (GameObject)Remap(o.GameObject.Value, oldRoot, newRoot);
						}
						f.SetValue(copy, new FsmOwnerDefault { OwnerOption = o.OwnerOption, GameObject = go });
					}
				}
			}
			return copy;
		}

		private static UnityEngine.Object Remap(UnityEngine.Object obj, Transform oldRoot, Transform newRoot)
		{
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go == null && comp != null)
			{
				go = comp.gameObject;
			}
			if (go == null)
			{
				return obj;
			}
			// The path of child indices from the old root, followed in the copy.
			System.Collections.Generic.List<int> path = new System.Collections.Generic.List<int>();
			Transform t = go.transform;
			while (t != oldRoot)
			{
				if (t.parent == null)
				{
					return obj;
				}
				path.Insert(0, IndexInParent(t));
				t = t.parent;
			}
			Transform found = newRoot;
			foreach (int index in path)
			{
				if (index >= found.childCount)
				{
					return obj;
				}
				found = found.GetChild(index);
			}
			if (comp == null)
			{
				return found.gameObject;
			}
			Component[] originals = go.GetComponents<Component>();
			Component[] copies = found.GetComponents<Component>();
			int i = Array.IndexOf(originals, comp);
			return (i >= 0 && i < copies.Length) ? copies[i] : obj;
		}

		private static int IndexInParent(Transform t)
		{
			Transform parent = t.parent;
			for (int i = 0; i < parent.childCount; i++)
			{
				if (parent.GetChild(i) == t)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
