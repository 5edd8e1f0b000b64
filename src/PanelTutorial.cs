/*
 * Shows and hides the jump and dash tutorial sets in response to Tutorial events, routing both
 * through ActivateTutorial.
 */
using UnityEngine;

public class PanelTutorial : MonoBehaviour 
{
	public TransitionSet jumpTutorial;
	public TransitionSet dashTutorial;
	
	void OnEnable()
	{
		Tutorial.OnShowTutorial += OnShowTutorial;
		Tutorial.OnHideTutorial += OnHideTutorial;
	}
	
	
	void OnDisable()
	{
		Tutorial.OnShowTutorial -= OnShowTutorial;
		Tutorial.OnHideTutorial -= OnHideTutorial;
	}
	
	
	void OnShowTutorial(Tutorial.Type type)
	{
		ActivateTutorial(type, true);
	}
	
	
	void OnHideTutorial(Tutorial.Type type)
	{
		ActivateTutorial(type, false);
	}
	
	
	void ActivateTutorial(Tutorial.Type type, bool activate)
	{
		// If either set is missing, no tutorial is shown or hidden; types other than Jump and Dash
		// are ignored.
		if(!jumpTutorial || !dashTutorial)
		{
			return;
		}
		
		if(type == Tutorial.Type.Jump)
		{
			if(activate)
			{
				jumpTutorial.Show();
			}
			else
			{
				jumpTutorial.Hide();
			}
		}
		else if(type == Tutorial.Type.Dash)
		{
			if(activate)
			{
				dashTutorial.Show();
			}
			else
			{
				dashTutorial.Hide();
			}
		}
	}
}
