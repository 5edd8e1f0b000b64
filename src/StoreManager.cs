/*
 * Wraps Unibill purchasing in a singleton. The first instance subscribes to Unibiller's static
 * events at Start, initialises it, and re-raises each result as a static event keyed by item name.
 * A purchase queue ignores a repeat purchase of an item until a result for it arrives. Prices are
 * cached in PlayerPrefs for use before initialisation, and the restored flag is persisted there
 * too.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoreManager : MonoBehaviour {
	
	public delegate void Action();
	/// <summary>
	/// Empty default delegates let every event be invoked without a null check.
	/// </summary>
	public static Action OnStoreInitialized = delegate { };
	public static Action<string, decimal> OnBalanceChanged = delegate { };
	public static Action<string> OnPurchaseStart = delegate { };
	public static Action<string> OnPurchaseCancelled = delegate { };
	public static Action<string> OnPurchaseComplete = delegate { };
	public static Action<string> OnPurchaseFailed = delegate { };
	public static Action<string> OnPurchaseRefunded = delegate { };
	public static Action OnRestoreTransactionsStarted = delegate { };
	public static Action<bool> OnTransactionsRestored = delegate { };
	
	private static StoreManager mInstance = null;
	
	/// <summary>
	/// Holds items with a purchase in flight: Purchase adds them, and each Unibiller result removes
	/// them.
	/// </summary>
	private List<PurchasableItem> mPurchaseQueue = new List<PurchasableItem>();
	
	public static bool isActive {
		get {
			return mInstance != null;
		}
	}
	
	public static StoreManager instance {
		get {
			return mInstance;
		}
	}
	
	public bool initialized { get; private set; }
	
	public bool restoringTransactions { get; private set; }
	
	/// <summary>
	/// Because it is stored in PlayerPrefs, the flag stays true across sessions unless a later
	/// restore reports false.
	/// </summary>
	public bool transactionsRestored {
		get
		{
			return PlayerPrefsX.GetBool("unibiller_transactions_restored", false);
		}
		private set
		{
			PlayerPrefsX.SetBool("unibiller_transactions_restored", value);
		}
	}
	
	public string priceNotReadyText = string.Empty;
	
	void Awake()
	{
		// Uses Unity's object-to-bool check. Later copies leave mInstance alone and return early
		// in Start.
		if(false == instance)
		{
			mInstance = this;
			
			initialized = false;
		}
	}
	
	void Start () 
	{	
		// Only the singleton listens to Unibill and initialises it.
		if(instance != this)
			return;
		
		Unibiller.onBillerReady += _OnBillerReady;
		Unibiller.onPurchaseCancelled += _OnPurchaseCancelled;
		Unibiller.onPurchaseComplete += _OnPurchaseComplete;
		Unibiller.onPurchaseFailed += _OnPurchaseFailed;
		Unibiller.onPurchaseRefunded += _OnPurchaseRefunded;
		Unibiller.onTransactionsRestored += _OnTransactionsRestored;
		
        Unibiller.Initialise();
	}
	
	void OnDestroy()
	{
		// The Unibiller events are static: a destroyed manager must not receive them.
		Unibiller.onBillerReady -= _OnBillerReady;
		Unibiller.onPurchaseCancelled -= _OnPurchaseCancelled;
		Unibiller.onPurchaseComplete -= _OnPurchaseComplete;
		Unibiller.onPurchaseFailed -= _OnPurchaseFailed;
		Unibiller.onPurchaseRefunded -= _OnPurchaseRefunded;
		Unibiller.onTransactionsRestored -= _OnTransactionsRestored;
	}
	
	void _OnBillerReady(UnibillState state)
	{
		// Prices are cached only on SUCCESS or RESTORED, but OnStoreInitialized fires on every
		// outcome, so listeners should check initialized.
		if(state == UnibillState.SUCCESS || state == UnibillState.RESTORED) 
		{
			initialized = true;
			
			foreach(PurchasableItem item in Unibiller.AllPurchasableItems) 
			{
				string priceString = item.localizedPriceString;
				if(false == string.IsNullOrEmpty(priceString))
				{
					// This key matches the one GetPrice reads: item coins gives
					// unibiller_coins_localizedPriceString.
					PlayerPrefs.SetString("unibiller_" + item.name + "_localizedPriceString", priceString);
				}
			}
		}
		
		OnStoreInitialized();
	}
	
	void _OnPurchaseCancelled(PurchasableItem item)
	{
		DequeueItem(item);
		
		OnPurchaseCancelled(item.name);
	}
	
	void _OnPurchaseComplete(PurchasableItem item)
	{
		DequeueItem(item);
		
		OnPurchaseComplete(item.name); 
	}
	
	void _OnPurchaseFailed(PurchasableItem item)
	{
		DequeueItem(item);
		
		OnPurchaseFailed(item.name);
	}
	
	void _OnPurchaseRefunded(PurchasableItem item)
	{
		DequeueItem(item);
		
		OnPurchaseRefunded(item.name);
	}
	
	void _OnTransactionsRestored(bool restored)
	{
		restoringTransactions = false;
		transactionsRestored = restored;
		
		OnTransactionsRestored(restored);
	}
	
	void DequeueItem(PurchasableItem item)
	{
		if(mPurchaseQueue.Contains(item))
			mPurchaseQueue.Remove(item);
	}
	
	public PurchasableItem GetPurchasableItemByName(string itemName)
	{
		string itemId = string.Empty;
		foreach(var item in Unibiller.AllPurchasableItems)
		{
			if(item.name == itemName)
				itemId = item.Id;
		}
		
		return Unibiller.GetPurchasableItemById(itemId);
	}
	
	public int GetPurchaseCount(string itemName)
	{
		PurchasableItem item = GetPurchasableItemByName(itemName);
		if(null != item) 
		{
			return Unibiller.GetPurchaseCount(item);
		}
		return 0;
	}
	
	public decimal GetCurrencyBalance(string currencyId)
	{
		return Unibiller.GetCurrencyBalance(currencyId);
	}
	
	public void Purchase(string itemName)
	{
		PurchasableItem item = GetPurchasableItemByName(itemName);
		
		if(null != item) 
		{
			// A repeat request for an item already in the queue is ignored, so OnPurchaseStart
			// fires once for each pending purchase.
			if(false == mPurchaseQueue.Contains(item))
			{
				mPurchaseQueue.Add(item);
				OnPurchaseStart(itemName);
				Unibiller.initiatePurchase(item, string.Empty);
			}
		}
	}
	
	public string GetPrice(string itemName)
	{
		// After initialisation the live price is returned, or priceNotReadyText when it is missing
		// or empty. Before that, the cached price or priceNotReadyText is returned.
		if(initialized)
		{
			PurchasableItem item = GetPurchasableItemByName(itemName);
			if(null != item) 
			{
				string priceString = item.localizedPriceString;
				if(false == string.IsNullOrEmpty(priceString))
				{
					return priceString;
				}
			}
		}
		else
			return PlayerPrefs.GetString("unibiller_" + itemName + "_localizedPriceString", priceNotReadyText);
		
		return priceNotReadyText;
	}
	
	public void GiveCurrency(string _currencyId, int _amount)
	{
		Unibiller.CreditBalance(_currencyId, _amount);
		
		// Listeners get the new balance read back from Unibiller, not the credited amount.
		OnBalanceChanged(_currencyId, GetCurrencyBalance(_currencyId));
	}
	
	public void TakeCurrency(string _currencyId, int _amount)
	{
		Unibiller.DebitBalance(_currencyId, _amount);
		
		OnBalanceChanged(_currencyId, GetCurrencyBalance(_currencyId));
	}
	
	public void RestoreTransactions()
	{
		// Allows only one restore at a time, and none after one has succeeded;
		// _OnTransactionsRestored clears restoringTransactions.
		if(false == instance.transactionsRestored && false == instance.restoringTransactions)
		{
			restoringTransactions = true;
			OnRestoreTransactionsStarted();
			
			Unibiller.restoreTransactions();
		}
	}
}
