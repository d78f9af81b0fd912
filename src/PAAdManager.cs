using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Lanretor.Ads;
using Lanretor.Util;
using GoogleMobileAds.Api;

public class PAAdManager : AdManager
{
	public const string VUNGLE_ANDROID = "YOUR_VUNGLE_APP_ID_ANDROID";
	public const string VUNGLE_IOS = "YOUR_VUNGLE_APP_ID_IOS";
	public const string VUNGLE_WINDOWS = "Test_Windows";

	public const string ADMOB_APP_ANDROID = "YOUR_ADMOB_APP_ID_ANDROID";
	public const string ADMOB_AD_UNIT_ANDROID = "YOUR_ADMOB_AD_UNIT_ID_ANDROID";

	public const string ADMOB_APP_IOS = "YOUR_ADMOB_APP_ID_IOS";
	public const string ADMOB_AD_UNIT_IOS = "YOUR_ADMOB_AD_UNIT_ID_IOS";

	private InterstitialAd interstitial;

	private Dictionary<string, object> options;

	private void Start()
	{
		Vungle.init(VUNGLE_ANDROID, VUNGLE_IOS, VUNGLE_WINDOWS);

		Vungle.adPlayableEvent += OnAdPlayable;
		Vungle.onAdStartedEvent += OnAdStarted;
		Vungle.onAdFinishedEvent += OnAdFinished;

		options = new Dictionary<string, object>();

		RequestInterstitial();
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			Vungle.onPause();
		} else {
			Vungle.onResume();
		}
	}

	#region Ad Handling
	public override void ShowVideoAd()
	{
		Print("Play Vungle ad.");

		if (Vungle.isAdvertAvailable()) {
			Vungle.playAdWithOptions(options);
		} else {
			DidFailToShowVideoAd();
		}
	}

	private void OnAdPlayable(bool isAdAvailable)
	{
		if (isAdAvailable) {
			Print("An ad is ready to show.");
			DidLoadVideoAd();
		} else {
			Print("No ad is available at this moment.");
			DidFailToLoadVideoAd();
		}
	}

	private void OnAdStarted()
	{
		Print("Vungle ad has started playing.");
		DidShowVideoAd();
	}

	private void OnAdFinished(AdFinishedEventArgs args)
	{
		Print("Vungle ad has closed.");
		DidCloseVideoAd();

		if (args.IsCompletedView) {
			Print("User has completed viewing video ad.");
			DidFinishVideoAd();
		}
	}

	private void RequestInterstitial()
	{
		#if UNITY_ANDROID
		string adUnitId = ADMOB_AD_UNIT_ANDROID;
		#elif UNITY_IPHONE
		string adUnitId = ADMOB_AD_UNIT_IOS;
		#else
		string adUnitId = "unexpected_platform";
		#endif

		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}

	public override void ShowInterstitialAd()
	{
		if (interstitial.IsLoaded()) {
			interstitial.Show();
		}

		RequestInterstitial();
	}
	#endregion
}
