/*
 * Main menu scene. On start it scrolls the machine carousel toward the last played machine and
 * shows the social login button only while logged out, rechecking it on login and logout events.
 * It plays a scroll sound through the first idle audio source and hands menu selections, settings
 * and login requests to the shared managers. Subscriptions are added in OnEnable and removed in
 * OnDisable, so they follow the component's active lifetime.
 */
using System;
using Lanretor.Audio;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.Events;
using Lanretor.Social;
using Facebook.Unity;

public class GameMenu : PAGameScene {
	public AudioSource[] audioSources;
	public MenuScrollerController scrollController;
	public GameObject facebookLoginButton;

	[Serializable] public class MenuScrollEvent : UnityEvent { }	 

    private void Start() {
        scrollController.ScrollToLastMachine();
        ToggleFBButton();
    }

	protected override void OnEnable() {
		base.OnEnable();
		SingletonBehaviour<FacebookManager>.Instance.LoggedInWithReadPermissions += OnFacebookLogin;
		SingletonBehaviour<FacebookManager>.Instance.LoggedOut += OnFacebookLogout;		
		SingletonBehaviour<EventManager>.Instance.AddListener<OnLoadSceneFinishEvent>(OnSceneLoaded);
	}

	protected override void OnDisable() {
		base.OnDisable();
		SingletonBehaviour<FacebookManager>.Instance.LoggedInWithReadPermissions -= OnFacebookLogin;
		SingletonBehaviour<FacebookManager>.Instance.LoggedOut -= OnFacebookLogout;
		SingletonBehaviour<EventManager>.Instance.RemoveListener<OnLoadSceneFinishEvent>(OnSceneLoaded);
	}

	private void OnSceneLoaded(OnLoadSceneFinishEvent aEvent) {
	}

	public void OnScroll() {
		// When every source is busy the scroll sound is skipped rather than cutting off a sound
		// already playing.
		AudioSource toPlay = GetNextAvailableAudioSource();
		if(toPlay != null) {
			Grid.soundManager.PlaySingle(toPlay, "common_scroll");
		}
	}

	/// <summary>
	/// Scans in array order, so earlier sources are preferred; returns null when all are playing or
	/// the array is empty.
	/// </summary>
	AudioSource GetNextAvailableAudioSource() {
		for(int i = 0; i < audioSources.Length; i++) {
			if(!audioSources[i].isPlaying) {
				return audioSources[i];
			}
		}

		return null;
	}

	public void OnSelectMenuItem(PocketArcade.Menu.MenuItem menuItem) {
		// Loads the scene named by the selected item's gameType.
		Grid.gameManager.LoadScene(menuItem.gameType);
	}

	public void OpenSettings() {
        Grid.modalManager.ShowModal(ModalGroupType.Settings);
    }

	public void OpenFacebookLogin() {
		Grid.facebookHandler.ShowFacebookLoginModal();
	}

	private void OnFacebookLogin(FacebookManager facebookManager, IResult result) {
		ToggleFBButton();
	}

	private void OnFacebookLogout(FacebookManager facebookManager) {
		ToggleFBButton();
	}

	private void ToggleFBButton() {
		// Shown exactly when the social manager reports no login.
		facebookLoginButton.SetActive(!SingletonBehaviour<FacebookManager>.Instance.IsLoggedIn);
	}

	protected override void CollectData() {}
}
