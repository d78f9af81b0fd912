/*
 * Base for arcade game scenes. While the scene is enabled and the game manager reports a game
 * scene, Update adds up play time. A back press, BackToMenu or quitting sends a machine-use
 * analytics event with that time and then saves. Subclasses supply CollectData, which runs right
 * before each quiet account save. Application pause also saves and halts the timer until resume.
 */
using System.Collections.Generic;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.Analytics;

public abstract class PAGameScene : MonoBehaviour {
	public const string MACHINE_USE_EVENT = "event_machine_use";

	/// <summary>
	/// Seconds of play. It is reset only in Start, so time across disable and enable within one
	/// lifetime adds up.
	/// </summary>
	private float timer;
	private bool isCounting;

	protected abstract void CollectData();

	protected virtual void OnEnable() {
		isCounting = true;
		SingletonBehaviour<EventManager>.Instance.AddListener<OnBackPressedEvent>(OnBackPressed);
	}

	protected virtual void OnDisable() {
		isCounting = false;
		SingletonBehaviour<EventManager>.Instance.RemoveListener<OnBackPressedEvent>(OnBackPressed);
	}

	private void Start() {
		timer = 0f;
	}

	private void Update() {
		if (isCounting && Grid.gameManager.IsGameScene) {
			timer += Time.deltaTime;
		}
	}

	/// <summary>
	/// Ignored while the shop is loaded or outside a game scene; in the shop, Shop handles the back
	/// press instead.
	/// </summary>
	protected void OnBackPressed(OnBackPressedEvent aEvent) {
		if (!Grid.gameManager.IsShopLoaded && Grid.gameManager.IsGameScene) {
			BackToMenu();
		}
	}

	public void LoadShop() {
		Grid.gameManager.LoadShop();
		OnLoadShop();
	}

	/// <summary>
	/// Loading the shop pauses the game by default, but PauseGame does nothing unless a subclass
	/// overrides it.
	/// </summary>
	protected virtual void OnLoadShop() {
		PauseGame();
	}

	protected virtual void PauseGame() {}

	private void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			SaveData();
		}

		// Pausing stops the timer and resuming restarts it.
		isCounting = !pauseStatus;
	}

	private void OnApplicationQuit() {
		SendMachineEvent();
		SaveData();
	}

	public void BackToMenu() {
		SendMachineEvent();
		SaveData();
		Grid.gameManager.BackToMenu();
	}

	private void SaveData() {
		// CollectData runs first so the save holds the subclass's latest state.
		CollectData();
		SingletonBehaviour<AccountManager>.Instance.QuietSave();
	}

	private void SendMachineEvent() {
		// Counting stops first so the reported time is final; the event is only sent inside a game
		// scene.
		isCounting = false;

		if (Grid.gameManager.IsGameScene) {
			var eventData = new Dictionary<string, object>();
			eventData.Add("name", Grid.gameManager.LoadedMenuItem.ToString());
			eventData.Add("totalTime", timer);
			Analytics.CustomEvent(MACHINE_USE_EVENT, eventData);
		}
	}
}
