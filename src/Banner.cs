/*
 * Calls Show when enabled and Hide when disabled. Start only checks whether ads were removed.
 */
using UnityEngine;

public class Banner : MonoBehaviour
{
	public string adMobUnitIdAndroid;
	
	private void Start()
	{
		if (!GameManager.instance.adsRemoved)
		{
			
		}
	}
	
	private void OnEnable()
	{
		Show();
	}

	private void OnDisable()
	{
		Hide();
	}
	
	private void Show()
	{
	}
	
	private void Hide()
	{	
	}
}
