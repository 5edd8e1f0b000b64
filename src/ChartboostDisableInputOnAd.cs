/*
 * Blocks NGUI camera input and the Android back button while a Chartboost interstitial is on
 * screen. When the ad shows, the current flags are saved. Update forces them off every frame while
 * the ad is visible. On dismiss, the flags are written back.
 */
using UnityEngine;

[RequireComponent(typeof(UICamera))]
public class ChartboostDisableInputOnAd : MonoBehaviour
{
	private UICamera mCamera;
	
	private bool isImpressionVisible;
	
	private bool useMouse;
	private bool useTouch;
	private bool useKeyboard;
	private bool useController;
	
	private bool androidBackButtonEnabled;
	
	private void Awake()
	{
		mCamera = GetComponent<UICamera>();
	}
	
	private void Update()
	{
		if (isImpressionVisible)
		{
			mCamera.useMouse = false;
			mCamera.useTouch = false;
			mCamera.useKeyboard = false;
			mCamera.useController = false;
			AndroidBackButton.enableBackButton = false;
		}
	}
	
	private void OnEnable()
	{
		Chartboost.CBManager.didShowInterstitialEvent += DidShowInterstitial;
		Chartboost.CBManager.didDismissInterstitialEvent += DidDismissInterstitial;	
	}

	private void OnDisable()
	{
		Chartboost.CBManager.didShowInterstitialEvent -= DidShowInterstitial;
		Chartboost.CBManager.didDismissInterstitialEvent -= DidDismissInterstitial;
	}
	
	private void DidShowInterstitial(string location)
	{
		useMouse = mCamera.useMouse;
		useTouch = mCamera.useTouch;
		useKeyboard = mCamera.useKeyboard;
		useController = mCamera.useController;
		androidBackButtonEnabled = AndroidBackButton.enableBackButton;
		isImpressionVisible = true;
	}
	
	private void DidDismissInterstitial(string location)
	{
		// only restore the mouse, touch and keyboard things if ui transitions are completed
		if (UITransition.runningCount <= 0)
		{
			useMouse = true;
			useTouch = true;
			useKeyboard = true;
			useController = true;
			androidBackButtonEnabled = true;
		}
		
		mCamera.useMouse = useMouse;
		mCamera.useTouch = useTouch;
		mCamera.useKeyboard = useKeyboard;
		mCamera.useController = useController;
		AndroidBackButton.enableBackButton = androidBackButtonEnabled;
		
		isImpressionVisible = false;
	}
}
