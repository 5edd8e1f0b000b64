/*
 * Tests the StoreManager against the Unibiller inventory, the Chartboost ad spacing, the
 * AndroidBackButton listener order and the UITransition running count, driving each with Host time
 * and key presses. Store always puts remove_ads first in the inventory, before any extra items.
 * Lines counts whole printed lines, so each test can tell whether a store or ad action was started
 * once or more.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static DataRuleTests;

/// <summary>
/// The rules of the store, the ad spacing, the back key and the menu transitions.
/// </summary>
public class StoreRuleTests : GameTest
{
	const string removeAds = "com.example.removeads";

	int Lines(string line)
	{
		// TrimEnd drops a trailing "\r", so a line counts whatever line ending was printed.
		return output.ToString().Split('\n').Count(l => l.TrimEnd() == line);
	}

	static StoreManager Store(params PurchasableItem[] more)
	{
		Unibiller.SetInventory(more.Prepend(new PurchasableItem(removeAds, "remove_ads", "$0.99")).ToArray());
		return Build<StoreManager>(s => s.priceNotReadyText = "...");
	}

	static void Back()
	{
		Input.PressKey(KeyCode.Escape);
		Host.Frames(2);
	}

	[Fact]
	public void PurchaseInFlightIsNotStartedTwice()
	{
		StoreManager store = Store();
		Host.Frame();
		store.Purchase("remove_ads");
		// The first purchase is still in flight, so this call prints nothing. After 1 s it has
		// ended and a new purchase starts.
		store.Purchase("remove_ads");
		Assert.Equal(1, Lines("store: purchase " + removeAds));
		Host.Seconds(1f);
		store.Purchase("remove_ads");
		Assert.Equal(2, Lines("store: purchase " + removeAds));
	}

	[Fact]
	public void PriceIsCachedOrNotReadyBeforeInitialisationAndLiveAfter()
	{
		StoreManager store = Store(new PurchasableItem("com.example.coins", "coins", ""));
		// Before the first frame the store is not initialised, and the price is the not-ready
		// text.
		Assert.Equal("...", store.GetPrice("remove_ads"));
		Host.Frame();
		Assert.Equal("$0.99", store.GetPrice("remove_ads"));
		// An item whose price is empty shows the not-ready text even after initialisation.
		Assert.Equal("...", store.GetPrice("coins"));

		Host.Clear();
		// After Host.Clear, a new, uninitialised store still returns $0.99, the price cached
		// earlier.
		Assert.Equal("$0.99", Store().GetPrice("remove_ads"));
	}

	[Fact]
	public void RestoreRunsOnceAndNotWhileRestoring()
	{
		StoreManager store = Store();
		Host.Frame();
		store.RestoreTransactions();
		// The second call comes while restoring, so it is ignored. Once restored, the third call
		// does not restart it either.
		store.RestoreTransactions();
		Host.Seconds(1f);
		Assert.True(store.transactionsRestored);
		store.RestoreTransactions();
		Assert.Equal(1, Lines("store: restore transactions"));
	}

	[Fact]
	public void DisableIfPurchasedIgnoresAnEmptyNameAndOtherItems()
	{
		// The gift has an empty name and is bought. Even so, the assertions show the object with
		// an empty itemName stays shown, and only remove_ads's own completion hides the button.
		Store(new PurchasableItem("com.example.gift", "", "$0"));
		Unibiller.SetPurchaseCount("com.example.gift", 1);
		DisableIfPurchased unnamed = Build<DisableIfPurchased>(d => d.itemName = "");
		DisableIfPurchased button = Build<DisableIfPurchased>(d => d.itemName = "remove_ads");
		Host.Frame();
		StoreManager.OnPurchaseComplete("coins");
		Assert.True(unnamed.gameObject.activeSelf);
		Assert.True(button.gameObject.activeSelf);
		StoreManager.OnPurchaseComplete("remove_ads");
		Assert.False(button.gameObject.activeSelf);
	}

	[Fact]
	public void AtMostOneInterstitialPer90Seconds()
	{
		const string shown = "ads: interstitial Default shows";
		Build<ChartboostController>(c => c.androidAppId = "app");
		// After 91 s an ad may show on the first completion. Back closes it, and a completion 3 s
		// later shows none. Only after 90 more seconds does the next completion show a second ad.
		Host.Seconds(91f);
		LevelController.OnMissionComplete(10, 1, LevelController.LevelSuccessType.First);
		Host.Seconds(3f);
		Back();
		LevelController.OnMissionComplete(10, 1, LevelController.LevelSuccessType.NoChange);
		Host.Seconds(3f);
		Assert.Equal(1, Lines(shown));
		Host.Seconds(90f);
		LevelController.OnMissionComplete(10, 1, LevelController.LevelSuccessType.NoChange);
		Host.Seconds(3f);
		Assert.Equal(2, Lines(shown));
	}

	class BackCounter : MonoBehaviour
	{
		public int backs;
		public bool closes;

		void OnAndroidBackButton()
		{
			backs++;
			if (closes)
			{
				gameObject.SetActive(false);
			}
		}
	}

	[Fact]
	public void BackKeyGoesToTheNewestEnabledListener()
	{
		BackCounter older = Build<BackCounter>();
		older.gameObject.AddComponent<AndroidBackButton>();
		BackCounter newer = Build<BackCounter>();
		newer.gameObject.AddComponent<AndroidBackButton>();
		Host.Frame();
		Back();
		// Only the newer listener, built last, gets the press.
		Assert.Equal(new[] { 0, 1 }, new[] { older.backs, newer.backs });

		newer.gameObject.SetActive(false);
		// With newer disabled, the press falls to older.
		Back();
		Assert.Equal(1, older.backs);

		// The top one closes itself before the one below it updates: that one does not take the
		// same press.
		newer.gameObject.SetActive(true);
		older.closes = true;
		older.gameObject.SetActive(false);
		// Re-enabling older makes it the newest. It closes itself on the press, and newer does not
		// take that same press.
		older.gameObject.SetActive(true);
		Back();
		Assert.Equal(new[] { 2, 1 }, new[] { older.backs, newer.backs });

		AndroidBackButton.enableBackButton = false;
		// With the static switch off, no listener gets the press.
		Back();
		Assert.Equal(1, newer.backs);
	}

	[Fact]
	public void TransitionsCountWhileTheyRunAndAPlayStopsItsSibling()
	{
		TransitionSet set = SceneKit.Panel("panel", null, false);
		int idle = UITransition.runningCount;
		set.Show();
		// Two Shows count once. A Hide during the show stops its sibling instead of adding a
		// second running transition.
		set.Show();
		Assert.Equal(idle + 1, UITransition.runningCount);
		set.Hide();
		Assert.Equal(idle + 1, UITransition.runningCount);

		Host.Seconds(0.2f);
		set.Show();
		Host.Seconds(0.5f);
		Assert.True(set.gameObject.activeSelf);
		Assert.Equal(idle, UITransition.runningCount);

		set.Hide();
		// Hiding and then deactivating at once leaves nothing counted as running.
		set.gameObject.SetActive(false);
		Assert.Equal(idle, UITransition.runningCount);
	}
}
