/*
 * Turns store, level and player static events into GA analytics events, subscribing only while
 * enabled. Each handler tags its event with the current level id, so a level must be loaded before
 * these events fire. Purchases go out as business events and everything else as design events.
 */
using UnityEngine;

public class AnaliticsEvents : MonoBehaviour {

	private void OnEnable()
	{
		StoreManager.OnPurchaseComplete += OnPurchaseComplete;
		LevelManager.OnLevelReady += OnLevelReady;
		LevelController.OnLevelRestart += OnLevelRestart;
		LevelController.OnMissionComplete += OnMissionComplete;
		LevelController.OnMissionFail += OnMissionFail;
		PlayerController.OnHit += OnHit;
		PlayerController.OnFall += OnFall;
	}
	
	private void OnDisable()
	{
		StoreManager.OnPurchaseComplete -= OnPurchaseComplete;
		LevelManager.OnLevelReady -= OnLevelReady;
		LevelController.OnLevelRestart -= OnLevelRestart;
		LevelController.OnMissionComplete -= OnMissionComplete;
		LevelController.OnMissionFail -= OnMissionFail;
		PlayerController.OnHit -= OnHit;
		PlayerController.OnFall -= OnFall;
	}
	
	private void OnPurchaseComplete(string itemName)
	{
		// Purchases replayed during a restore fire the same completion event but are not reported
		// as new sales.
		if (StoreManager.instance.restoringTransactions)
		{
			// don't send events if we're restoring purchases
		} else {
			switch (itemName)
			{
			// Only this item is reported, with the amount 99 passed as is in USD. Any other item
			// name sends nothing.
			case "remove_ads":
				GA.API.Business.NewEvent("Remove Ads", "USD", 99);
				break;
			}
		}
	}
	
	private void OnHit(Vector3 hitPosition)
	{
		GA.API.Design.NewEvent("Player:Hit:" + LevelManager.instance.currentLevel.id, hitPosition);
	}
	
	private void OnFall(Vector3 fallPosition)
	{
		GA.API.Design.NewEvent("Player:Fall:" + LevelManager.instance.currentLevel.id, fallPosition);
	}
	
	private void OnLevelReady()
	{
		GA.API.Design.NewEvent("Game:Init:Start:" + LevelManager.instance.currentLevel.id);
	}
	
	private void OnLevelRestart()
	{
		Level currentLevel = LevelManager.instance.currentLevel;
		// The restart event also carries the level's qualitative score. For example, level id 3
		// with score S gives "Game:Init:Restart:3:S".
		GA.API.Design.NewEvent("Game:Init:Restart:" + currentLevel.id + ":" + currentLevel.qualitativeScore);
	}
	
	private void OnMissionComplete(int score, int stars, LevelController.LevelSuccessType successType)
	{
		Level currentLevel = LevelManager.instance.currentLevel;
		GA.API.Design.NewEvent("Game:End:Complete:" + currentLevel.id + ":" + successType.ToString());
	}
	
	private void OnMissionFail(int score, LevelController.LevelFailType failType)
	{
		Level currentLevel = LevelManager.instance.currentLevel;
		GA.API.Design.NewEvent("Game:End:Fail:" + currentLevel.id + ":" + failType.ToString());
	}
}
