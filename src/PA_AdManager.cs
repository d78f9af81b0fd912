/*
 * Wraps the AdManager singleton for one rewarded-video request at a time and for periodic
 * interstitials. ShowAd stores a success and a failure callback, shows the spinner and asks
 * AdManager for a video. AdManager's events then update the optional adStatus label and, on the
 * main thread through UnityThreadHelper, mute and restore sound, hide the spinner and answer the
 * request. Success comes from a finished view; failure comes from a load failure, the closing of
 * the fail modal or the end of the permission flow. Every adMobInterval exits from a game machine,
 * players without an in-app purchase see an interstitial.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.Util;
using Lanretor.Ads;

public class PA_AdManager : SingletonBehaviour<PA_AdManager>
{
	public int adMobInterval = 3;

	public Text adStatus;
	public AdFailedModal adFailModal;

	/// <summary>
	/// Only one request is pending: a new ShowAd replaces the callbacks of an unanswered earlier
	/// one.
	/// </summary>
	private Action _onSuccessCallback;
	private Action _failedCallback;

	/// <summary>
	/// Exits since the last interstitial check; reset to 0 when it reaches adMobInterval.
	/// </summary>
	private int adMobCounter;

	private void Awake()
	{
		// Registered in Awake and removed in OnDestroy, so the listener lives as long as this
		// object.
		SingletonBehaviour<EventManager>.Instance.AddListener<OnExitGameMachineEvent>(OnExitGameMachine);
	}

	private void OnDestroy()
	{
		SingletonBehaviour<EventManager>.Instance.RemoveListener<OnExitGameMachineEvent>(OnExitGameMachine);
	}

	private void Start()
	{
		SingletonBehaviour<AdManager>.Instance.ShowedVideoAd += OnAdShowed;
		SingletonBehaviour<AdManager>.Instance.LoadedVideoAd += OnAdLoaded;
		SingletonBehaviour<AdManager>.Instance.FinishedVideoAd += OnAdFinished;
		SingletonBehaviour<AdManager>.Instance.ClosedVideoAd += OnAdClosed;
		SingletonBehaviour<AdManager>.Instance.FailedToShowVideoAd += OnAdFailedToShow;
		SingletonBehaviour<AdManager>.Instance.FailedToLoadVideoAd += OnAdFailedToLoad;

		adFailModal.OnClose += SendFailedCallback;
		Grid.grantPermissionManager.OnPermissionModeFinished += SendFailedCallback;
	}

	public void ShowAd(Action successCallback = null, Action failedCallback = null)
	{
		_onSuccessCallback = successCallback;
		_failedCallback = failedCallback;

		Grid.spinner.Show();
		SingletonBehaviour<AdManager>.Instance.ShowVideoAd();
	}

	#region AdManager Delegate
	private void OnAdShowed(AdManager adManager)
	{
		if (adStatus != null) {
			adStatus.text = "SHOWED";
		}

		UnityThreadHelper.Dispatcher.Dispatch(() =>
		{
			// Sound is muted while the ad plays; OnAdClosed sets it back from the player's saved
			// music and effects settings rather than from the state before the ad.
			Grid.soundManager.ToggleMusic(false);
			Grid.soundManager.ToggleSoundEffects(false);

			//Hide the loading spinner
			Grid.spinner.Hide();
		});
	}

	private void OnAdLoaded(AdManager adManager)
	{
		if (adStatus != null) {
			adStatus.text = "LOADED";
		}
	}

	private void OnAdFailedToLoad(AdManager adManager)
	{
		if (adStatus != null) {
			adStatus.text = "FAILED TO LOAD";
		}

		UnityThreadHelper.Dispatcher.Dispatch(() =>
		{
			Grid.spinner.Hide();
			SendFailedCallback();
		});
	}

	private void OnAdFinished(AdManager adManager)
	{
		if (adStatus != null) {
			adStatus.text = "FINISHED";
		}

		UnityThreadHelper.Dispatcher.Dispatch(() =>
		{
			// The request is answered: its callbacks are dropped, so a later report of the network
			// does not answer it again.
			Action successCallback = _onSuccessCallback;
			_onSuccessCallback = _failedCallback = null;

			//Send success callback
			if (successCallback != null) {
				successCallback();
			}
		});
	}

	private void OnAdClosed(AdManager adManager)
	{
		if (adStatus != null) {
			adStatus.text = "CLOSED";
		}

		UnityThreadHelper.Dispatcher.Dispatch(() =>
		{
			Grid.spinner.Hide();

			Grid.soundManager.ToggleMusic(SingletonBehaviour<AccountManager>.Instance.SaveData.IsMusicEnabled);
			Grid.soundManager.ToggleSoundEffects(SingletonBehaviour<AccountManager>.Instance.SaveData.IsSFXEnabled);
		});
	}

	private void OnAdFailedToShow(AdManager adManager)
	{
		if (adStatus != null) {
			adStatus.text = "FAILED TO SHOW";
		}

		UnityThreadHelper.Dispatcher.Dispatch(() =>
		{
			Grid.spinner.Hide();
			// A failed show leads to the fail modal when write permission is held, otherwise to a
			// permission request; either path reports failure later through SendFailedCallback,
			// which Start wires to both.
			CheckFailedAd();
		});
	}

	private void CheckFailedAd()
	{
		print("Checking if app has write permission...");
		if (Grid.grantPermissionManager.HasWritePermission()) {
			//Show ad fail modal
			print("App has write permission.");
			ShowFailed();
		} else {
			//Request permission
			print("App has no write permission.");
			Grid.grantPermissionManager.RequestPermission();
		}
	}

	private void ShowFailed()
	{
		print("Showing ad failed modal.");
		adFailModal.Show();
	}

	private void SendFailedCallback()
	{
		// As for success, the request's callbacks are dropped before the call.
		Action failedCallback = _failedCallback;
		_onSuccessCallback = _failedCallback = null;

		//Send failed callback
		if (failedCallback != null) {
			failedCallback();
		}
	}
	#endregion

	#region Event Listeners
	private void OnExitGameMachine(OnExitGameMachineEvent aEvent)
	{
		adMobCounter++;
		// With adMobInterval 3, exits one and two do nothing and the third resets the count; the
		// reset happens even when the purchase check skips the ad. A value of 0 or below never
		// matches, as the counter is at least 1 here.
		if (adMobCounter == adMobInterval) {
			adMobCounter = 0;

			if (!SingletonBehaviour<AccountManager>.Instance.SaveData.HasPurchasedInApp) {
				ShowInterstitialAd();
			}
		}
	}
	#endregion

	public void ShowInterstitialAd()
	{
		print("Showing interstitial ad.");

		SingletonBehaviour<AdManager>.Instance.ShowInterstitialAd();
	}
}
