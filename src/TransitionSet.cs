using UnityEngine;

/// <summary>
/// The pair of transitions that shows and hides one panel; either may be left empty.
/// </summary>
public class TransitionSet : MonoBehaviour
{
	public UITransition transitionIn;
	public UITransition transitionOut;


	public void Show()
	{
		if(transitionIn)
		{
			transitionIn.Play(true);
		}
	}


	public void Hide()
	{
		if(transitionOut)
		{
			transitionOut.Play(false);
		}
	}
}
