/*
 * Shows the loading transition set when LevelManager starts loading a level and hides it once the
 * level is ready; either step is skipped if no set is assigned.
 */
using UnityEngine;

public class PanelLoading : MonoBehaviour 
{
	public TransitionSet loading;


	void OnEnable()
	{
		LevelManager.OnLevelLoadStart += OnLevelLoadStart;
		LevelManager.OnLevelReady += OnLevelReady;
	}


	void OnDisable()
	{
		LevelManager.OnLevelLoadStart -= OnLevelLoadStart;
		LevelManager.OnLevelReady -= OnLevelReady;
	}


	void OnLevelLoadStart()
	{
		if(loading)
		{
			loading.Show();
		}
	}


	void OnLevelReady()
	{
		if(loading)
		{
			loading.Hide();
		}

	}
}
