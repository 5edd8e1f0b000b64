// Stand-in for the Unibill billing plug-in: a store that answers unpaid. Purchases fail and a
// restore finds nothing; both answer on a later frame (0.5 s real time), from a hidden updater
// GameObject, so a purchase can be in flight. Each store call prints one line.
// Host-only: SetInventory, the PurchasableItem constructor; test-only: SetPurchaseCount.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UnibillState
{
	SUCCESS,
	RESTORED
}

public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }
	public string localizedPriceString { get; private set; }

	/// <summary>
	/// Host-only: an item of the store's inventory.
	/// </summary>
	public PurchasableItem(string id, string name, string localizedPriceString)
	{
		Id = id;
		this.name = name;
		this.localizedPriceString = localizedPriceString;
	}
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
#pragma warning disable 67 // never raised: this store takes no money, so nothing completes or is refunded
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseRefunded;
#pragma warning restore 67
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	private const float mAnswerDelay = 0.5f;

	private static PurchasableItem[] mItems = new PurchasableItem[0];
	private static Dictionary<string, int> mPurchaseCounts = new Dictionary<string, int>();
	private static Dictionary<string, decimal> mBalances = new Dictionary<string, decimal>();
	private static UnibillUpdater mUpdater;

	/// <summary>
	/// Host-only: the items the store sells; nothing of them is bought yet.
	/// </summary>
	public static void SetInventory(params PurchasableItem[] items)
	{
		mItems = items ?? new PurchasableItem[0];
		mPurchaseCounts.Clear();
	}

	/// <summary>
	/// Test-only: how many times the store says an item was bought.
	/// </summary>
	public static void SetPurchaseCount(string id, int count)
	{
		mPurchaseCounts[id] = count;
	}

	public static PurchasableItem[] AllPurchasableItems
	{
		get { return mItems; }
	}

	public static void Initialise()
	{
		Print("initialise: success");
		Raise(onBillerReady, UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		foreach (PurchasableItem item in mItems)
		{
			if (item.Id == id)
			{
				return item;
			}
		}
		return null;
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return item != null && mPurchaseCounts.TryGetValue(item.Id, out count) ? count : 0;
	}

	/// <summary>
	/// Starts a purchase; it fails on a later frame (nothing is ever paid here).
	/// </summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		Print("purchase " + item.Id);
		Later(delegate
		{
			Print("purchase " + item.Id + " failed");
			Raise(onPurchaseFailed, item);
		});
	}

	/// <summary>
	/// Restores on a later frame: it succeeds and finds no purchases.
	/// </summary>
	public static void restoreTransactions()
	{
		Print("restore transactions");
		Later(delegate
		{
			Print("transactions restored (none)");
			Raise(onTransactionsRestored, true);
		});
	}

	public static decimal GetCurrencyBalance(string currencyId)
	{
		decimal balance;
		return mBalances.TryGetValue(currencyId, out balance) ? balance : 0m;
	}

	public static void CreditBalance(string currencyId, decimal amount)
	{
		mBalances[currencyId] = GetCurrencyBalance(currencyId) + amount;
		Print("credit " + amount + " " + currencyId + ", balance " + mBalances[currencyId]);
	}

	/// <summary>
	/// Takes amount if the balance covers it; false (and no change) if not.
	/// </summary>
	public static bool DebitBalance(string currencyId, decimal amount)
	{
		decimal balance = GetCurrencyBalance(currencyId);
		if (balance < amount)
		{
			Print("debit " + amount + " " + currencyId + " refused, balance " + balance);
			return false;
		}
		mBalances[currencyId] = balance - amount;
		Print("debit " + amount + " " + currencyId + ", balance " + mBalances[currencyId]);
		return true;
	}

	private static void Later(Action answer)
	{
		if (!mUpdater)
		{
			// Made again when a fresh scene has destroyed the last one (and its pending answers).
			mUpdater = new GameObject("Unibill").AddComponent<UnibillUpdater>();
		}
		mUpdater.Add(Time.realtimeSinceStartup + mAnswerDelay, answer);
	}

	private static void Raise<T>(Action<T> handlers, T value)
	{
		if (handlers != null)
		{
			handlers(value);
		}
	}

	private static void Print(string line)
	{
		Console.WriteLine("store: " + line);
	}
}

/// <summary>
/// The hidden object that delivers the store's answers when they are due.
/// </summary>
internal class UnibillUpdater : MonoBehaviour
{
	private List<KeyValuePair<float, Action>> mPending = new List<KeyValuePair<float, Action>>();

	internal void Add(float due, Action answer)
	{
		mPending.Add(new KeyValuePair<float, Action>(due, answer));
	}

	void Update()
	{
		foreach (KeyValuePair<float, Action> pending in mPending.ToArray())
		{
			if (Time.realtimeSinceStartup >= pending.Key)
			{
				mPending.Remove(pending);
				pending.Value();
			}
		}
	}
}
