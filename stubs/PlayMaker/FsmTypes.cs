// Stand-in for PlayMaker's FSM variables (FsmBool, FsmString, FsmFloat, FsmGameObject) and
// FsmOwnerDefault (HutongGames.PlayMaker): each holds a Value; a plain value converts to one.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class NamedVariable
	{
	}

	public class FsmBool : NamedVariable
	{
		public bool Value;

		public static implicit operator FsmBool(bool value)
		{
			return new FsmBool { Value = value };
		}
	}

	public class FsmString : NamedVariable
	{
		public string Value = string.Empty;

		public static implicit operator FsmString(string value)
		{
			return new FsmString { Value = value };
		}
	}

	public class FsmFloat : NamedVariable
	{
		public float Value;

		public static implicit operator FsmFloat(float value)
		{
			return new FsmFloat { Value = value };
		}
	}

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value;

		public static implicit operator FsmGameObject(GameObject value)
		{
			return new FsmGameObject { Value = value };
		}
	}

	public enum OwnerDefaultOption
	{
		UseOwner,
		SpecifyGameObject
	}

	/// <summary>
	/// An action's target: the FSM's own GameObject, or the one given.
	/// </summary>
	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption = OwnerDefaultOption.UseOwner;
		public FsmGameObject GameObject = new FsmGameObject();
	}
}
