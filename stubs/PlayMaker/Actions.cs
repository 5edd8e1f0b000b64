// Stand-ins for PlayMaker's built-in actions (HutongGames.PlayMaker.Actions) that the host's
// graphs use: SendMessage, Wait, SetProperty and ActivateGameObject. The constructors
// are host-only conveniences; the fields are what the editor would show.
using System;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Calls a method by name on the scripts of the target (the owner by default), when the state
	/// is entered, or when it is left if onExit is set.
	/// </summary>
	public class SendMessage : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public FsmString methodName;
		public bool onExit;

		public SendMessage(string methodName)
		{
			this.methodName = methodName;
		}

		public SendMessage(GameObject target, string methodName)
		{
			this.methodName = methodName;
			gameObject = Target(target);
		}

		public override void Reset()
		{
			gameObject = null;
			methodName = string.Empty;
			onExit = false;
		}

		public override void OnEnter()
		{
			if (!onExit)
			{
				DoSendMessage();
			}
			Finish();
		}

		public override void OnExit()
		{
			if (onExit)
			{
				DoSendMessage();
			}
		}

		private void DoSendMessage()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}
			go.SendMessage(methodName.Value, SendMessageOptions.DontRequireReceiver);
		}

		internal static FsmOwnerDefault Target(GameObject target)
		{
			FsmOwnerDefault owner = new FsmOwnerDefault();
			owner.OwnerOption = OwnerDefaultOption.SpecifyGameObject;
			owner.GameObject = target;
			return owner;
		}
	}

	/// <summary>
	/// Finishes after time seconds (game time, or real time if realTime is set).
	/// </summary>
	public class Wait : FsmStateAction
	{
		public FsmFloat time;
		public bool realTime;

		private float mStart;

		public Wait(float seconds)
		{
			time = seconds;
		}

		public override void Reset()
		{
			time = 1f;
			realTime = false;
		}

		public override void OnEnter()
		{
			mStart = Now();
			if (time.Value <= 0f)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			if (Now() - mStart >= time.Value)
			{
				Finish();
			}
		}

		private float Now()
		{
			return realTime ? Time.realtimeSinceStartup : Time.time;
		}
	}

	/// <summary>
	/// Sets a field or property, by name, on a component (by type name) of the target.
	/// </summary>
	public class SetProperty : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public FsmString component;
		public FsmString property;
		public object value;

		public SetProperty(string component, string property, object value)
		{
			this.component = component;
			this.property = property;
			this.value = value;
		}

		public override void Reset()
		{
			gameObject = null;
			component = string.Empty;
			property = string.Empty;
			value = null;
		}

		public override void OnEnter()
		{
			DoSetProperty();
			Finish();
		}

		private void DoSetProperty()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c.GetType().Name != component.Value)
				{
					continue;
				}
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					PropertyInfo p = t.GetProperty(property.Value, flags | BindingFlags.DeclaredOnly);
					if (p != null && p.CanWrite)
					{
						p.SetValue(c, Convert(value, p.PropertyType), null);
						return;
					}
					FieldInfo f = t.GetField(property.Value, flags | BindingFlags.DeclaredOnly);
					if (f != null)
					{
						f.SetValue(c, Convert(value, f.FieldType));
						return;
					}
				}
				Debug.LogError("SetProperty: " + component.Value + " has no " + property.Value);
				return;
			}
			Debug.LogError("SetProperty: " + go.name + " has no " + component.Value);
		}

		private static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Activates or deactivates the target.
	/// </summary>
	public class ActivateGameObject : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public FsmBool activate;

		public ActivateGameObject()
		{
		}

		public ActivateGameObject(GameObject target, bool activate)
		{
			gameObject = SendMessage.Target(target);
			this.activate = activate;
		}

		public override void Reset()
		{
			gameObject = null;
			activate = true;
		}

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go != null)
			{
				go.SetActive(activate.Value);
			}
			Finish();
		}
	}
}
