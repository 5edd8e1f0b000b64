/*
 * Deactivates its GameObject once the named item has been bought. It checks at Start, on later
 * enables, when the store initializes and when a matching purchase completes.
 */
using UnityEngine;

public class DisableIfPurchased : MonoBehaviour
{
	public string itemName;
	
	private bool mStarted;
	
	private void Start()
	{
		mStarted = true;
		CheckDisable();
	}
	
	private void OnStoreInitialized()
	{
		CheckDisable();
	}

	private void CheckDisable()
	{
		if (string.IsNullOrEmpty(itemName))
		{
			return;
		}
		
		if (StoreManager.instance.GetPurchaseCount(itemName) > 0)
		{
			gameObject.SetActive(false);
		}
	}
	
	private void OnEnable()
	{
		// The first enable comes before Start, so mStarted skips the check there and Start
		// performs it instead.
		if (mStarted)
		{
			CheckDisable();
		}
		StoreManager.OnPurchaseComplete += OnPurchaseComplete;
		StoreManager.OnStoreInitialized += OnStoreInitialized;
	}
	
	private void OnDisable()
	{
		StoreManager.OnPurchaseComplete -= OnPurchaseComplete;
		StoreManager.OnStoreInitialized -= OnStoreInitialized;
	}
	
	private void OnPurchaseComplete(string _itemName)
	{
		if (itemName == _itemName)
		{
			gameObject.SetActive(false);
		}
	}
}
