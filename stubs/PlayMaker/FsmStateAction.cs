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

		internal FsmStateAction Copy()
		{
			return (FsmStateAction)MemberwiseClone();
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
	}
}
