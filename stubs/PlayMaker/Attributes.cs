// Stand-in for PlayMaker's action attributes (HutongGames.PlayMaker): editor labels only.
using System;

namespace HutongGames.PlayMaker
{
	public enum ActionCategory
	{
		Particle
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		/// <summary>
		/// The category is discarded here, whereas PlayMaker's attribute keeps it for the editor.
		/// </summary>
		public ActionCategoryAttribute(string category)
		{
		}

		public ActionCategoryAttribute(ActionCategory category)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text)
		{
		}
	}
}
