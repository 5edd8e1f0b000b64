using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Menu history: each transition shows one set and hides another, and GoBack undoes the newest.
/// </summary>
public static class UITransitionManager
{
	private class Step
	{
		public TransitionSet show;
		public TransitionSet hide;
	}

	private static Stack<Step> mSteps = new Stack<Step>();


	/// <summary>
	/// Either set may be null. The hide runs first, so a set that is both hidden and shown ends
	/// shown.
	/// </summary>
	public static void MakeTransition(TransitionSet show, TransitionSet hide)
	{
		if(hide)
		{
			hide.Hide();
		}

		if(show)
		{
			show.Show();
		}

		Step step = new Step();
		step.show = show;
		step.hide = hide;
		mSteps.Push(step);
	}


	/// <summary>
	/// Hides what the newest transition showed and shows what it hid. With no history it does
	/// nothing.
	/// </summary>
	public static void GoBack()
	{
		if(mSteps.Count == 0)
		{
			return;
		}

		Step step = mSteps.Pop();

		if(step.show)
		{
			step.show.Hide();
		}

		if(step.hide)
		{
			step.hide.Show();
		}
	}
}
