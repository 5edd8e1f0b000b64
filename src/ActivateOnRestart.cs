/*
 * Each level restart switches this GameObject off and on again, and can also activate each of its
 * direct children.
 */
using UnityEngine;

public class ActivateOnRestart : MonoBehaviour
{
	public bool activateChildren;
	public bool deactivateIfActive;
	
	private void OnEnable()
	{
		// Removing the handler first keeps a single subscription, because OnEnable runs again on
		// every restart toggle.
		LevelController.OnLevelRestart -= OnLevelRestart;
		LevelController.OnLevelRestart += OnLevelRestart;
	}
	
	private void OnDestroy()
	{
		LevelController.OnLevelRestart -= OnLevelRestart;
	}
	
	private void OnLevelRestart()
	{
		if (this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
		}
		this.gameObject.SetActive(true);

		if (activateChildren)
		{
			foreach (Transform t in this.transform)
			{
				t.gameObject.SetActive(true);
			}
		}
	}
}
