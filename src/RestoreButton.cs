/*
 * Hides its own object once the store reports restored transactions, checking in Awake and after
 * each restore result; a click asks the store to restore.
 */
using UnityEngine;

public class RestoreButton : MonoBehaviour 
{
	void Awake()
	{
		CheckHide();
	}
	
	void OnEnable()
	{
		StoreManager.OnTransactionsRestored += OnTransactionsRestored;
	}
	
	void OnDisable()
	{
		StoreManager.OnTransactionsRestored -= OnTransactionsRestored;
	}
	
	void OnTransactionsRestored (bool restored)
	{
		CheckHide();
	}
	
	void CheckHide()
	{
		if(StoreManager.instance.transactionsRestored)
		{
			gameObject.SetActive(false);
		}
	}
	
	void OnClick()
	{
		StoreManager.instance.RestoreTransactions();
	}
}
