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
		public readonly string Category;

		public ActionCategoryAttribute(string category)
		{
			Category = category;
		}

		public ActionCategoryAttribute(ActionCategory category)
		{
			Category = category.ToString();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public readonly string Text;

		public TooltipAttribute(string text)
		{
			Text = text;
		}
	}
}
