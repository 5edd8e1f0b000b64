/*
 * Handles the title panel's buttons: the back button swaps in the exit prompt in place of the
 * title, and the config button toggles the dropdown, with mConfigShown tracking whether it is
 * currently open.
 */
using UnityEngine;

public class PanelTitle : MonoBehaviour 
{	
	public TransitionSet titleDown;
	public TransitionSet exitUp;
	public TransitionSet configDropdown;

	private bool mConfigShown;

	void OnAndroidBackButton()
	{
		UITransitionManager.MakeTransition(exitUp, titleDown);
	}

	
	public void OnConfigClick()
	{
		if(configDropdown)
		{
			if(!mConfigShown)
			{
				configDropdown.Show();
				mConfigShown = true;
			}
			else
			{
				configDropdown.Hide();
				mConfigShown = false;
			}
		}
	}
}
