/*
 * Coordinates scene changes, saving and background music. LoadScene records the target scene and
 * raises OnChangeSceneStartEvent. A later OnLoadSceneStartEvent makes StartLoading load that scene
 * by its enum value. The shop is instead added on top of the current scene and removed on request.
 * When a level finishes loading, the manager raises OnChangeSceneFinishEvent, tracks visits to
 * game machines, picks music, and clears isLoading one second later.
 */
using UnityEngine;
using Lanretor.Util;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The Code that will call persistent managers and objects.
/// </summary>
public class GameManager : Lanretor.Util.BaseBehaviour
{
	public AudioSource bootSource;
	public AudioClip bgmClip;
	public List<GameMusic> gameMusicList = new List<GameMusic>();

	GameScene _sceneToLoad;
	public bool isLoading;
	GameScene _loadedMenuItem;
	System.Action _onUnloadShop;
	bool _isShopLoaded;
    bool hasPlayedGameMachine;

	public GameScene LoadedMenuItem {
		get {
			return _loadedMenuItem;
		}
	}

	/// <summary>
	/// Removing before adding means a handler subscribed twice is still called only once by
	/// UnloadShop.
	/// </summary>
	public event System.Action OnUnloadShop {
		add {
			_onUnloadShop -= value;
			_onUnloadShop += value;
		}
		remove {
			_onUnloadShop -= value;
		}
	}

	public bool IsRootScene
	{
		get
		{
			return _sceneToLoad == GameScene.MainMenu;
		}
	}

	public bool IsGameScene
	{
		get
		{
			// Only the four machine scenes count here; MainMenu and Shop do not.
			return _sceneToLoad == GameScene.AlienWhacker ||
				_sceneToLoad == GameScene.CoinPusher ||
				_sceneToLoad == GameScene.CraneGame ||
				_sceneToLoad == GameScene.HoopHero;
		}
	}

	public bool IsShopLoaded {
		get {
			return _isShopLoaded;
		}
	}

	void Start() {
		isLoading = true;
		Initialize();
	}

	void Initialize()
	{
		_sceneToLoad = GameScene.MainMenu;

		_loadedMenuItem = GameScene.CraneGame;
	}

	void OnEnable()
	{
		// The same method references are removed in OnDisable, so a disabled manager stops
		// reacting to these events.
		EventManager.Instance.AddListener<OnSyncManagerInitEvent>(OnInitUserData);
		EventManager.Instance.AddListener<OnSyncManagerSyncEvent>(OnSyncUserData);
		EventManager.Instance.AddListener<OnLoadSceneStartEvent>(StartLoading);
	}

	void OnDisable()
	{
		EventManager.Instance.RemoveListener<OnSyncManagerInitEvent>(OnInitUserData);
		EventManager.Instance.RemoveListener<OnSyncManagerSyncEvent>(OnSyncUserData);
		EventManager.Instance.RemoveListener<OnLoadSceneStartEvent>(StartLoading);
	}

	void OnInitUserData(OnSyncManagerInitEvent aEvent)
	{
		Grid.coinManager.Initialize();
		Grid.rewardsManager.Initialize();
		Grid.soundManager.Initialize();
	}

	void OnSyncUserData(OnSyncManagerSyncEvent aEvent)
	{
		Grid.coinManager.Sync();
		Grid.rewardsManager.Initialize();
		Grid.soundManager.Initialize();
	}

	void OnApplicationPause (bool pauseStatus)
	{
		// Pausing saves coin data with a session timestamp; resuming calls AccountManager's Save
		// instead.
		if(pauseStatus){
			SaveData();
		} else {
			AccountManager.Instance.Save();
		}
	}

	void OnApplicationQuit()
	{
		SaveData();
	}

	void SaveData()
	{
		// Without loaded save data there is nothing to write, so the coin data and the timestamp
		// are both skipped.
		if (AccountManager.Instance.SaveData == null)
		{
			return;
		}
		Grid.coinManager.SaveData();
		AccountManager.Instance.SaveData.LastActiveSessionTime = System.DateTime.Now;
		AccountManager.Instance.QuietSave();
	}

	void StartLoading(OnLoadSceneStartEvent aEvent)
	{
		isLoading = true;
		// Each GameScene value is used directly as the build index of the scene to load.
		UnityEngine.SceneManagement.SceneManager.LoadScene((int)_sceneToLoad);

		// Returning to MainMenu keeps the previous game as LoadedMenuItem; loading CoinPusher and
		// then MainMenu leaves LoadedMenuItem at CoinPusher.
		if (_sceneToLoad != GameScene.MainMenu)
		{
			_loadedMenuItem = _sceneToLoad;
		}
	}

	public void LoadScene(GameScene gameScene)
	{
		_sceneToLoad = gameScene;
		// The shop skips the event path and loads additively, although _sceneToLoad still becomes
		// Shop.
		if (gameScene == GameScene.Shop) {
			LoadShop ();
			return;
		}

		EventManager.Instance.TriggerEvent(new OnChangeSceneStartEvent());
	}

	public void BackToMenu()
	{
		LoadScene(GameScene.MainMenu);
	}

	public void LoadShop()
	{
		_isShopLoaded = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene((int)GameScene.Shop, UnityEngine.SceneManagement.LoadSceneMode.Additive);
	}

	public void UnloadShop()
	{
		_isShopLoaded = false;
		UnityEngine.SceneManagement.SceneManager.UnloadScene((int)GameScene.Shop);
		if (_onUnloadShop != null) {
			_onUnloadShop ();
		}
	}

	void OnLevelWasLoaded(int level) {
		EventManager.Instance.TriggerEvent(new OnChangeSceneFinishEvent());

		// The level's build index is cast back to GameScene, using the same mapping as the loading
		// calls.
		GameScene gameScene = (GameScene)level;

		CheckGamesPlayed (gameScene);
		CheckSounds(gameScene);

		StartCoroutine(IsLoaded());
		StartCoroutine(IsLoaded());

	}

	IEnumerator IsLoaded()
	{
		// isLoading stays true for one second of scaled game time after the level loads.
		yield return new WaitForSeconds(1f); 
		isLoading = false;
	}

	void CheckGamesPlayed(GameScene gameScene)
	{
		if (gameScene == GameScene.CraneGame ||
			gameScene == GameScene.CoinPusher ||
			gameScene == GameScene.AlienWhacker ||
			gameScene == GameScene.HoopHero)
		{
			hasPlayedGameMachine = true;
		}

		// The exit event fires on the first MainMenu load after any machine scene, and then the
		// flag resets.
		if (hasPlayedGameMachine && gameScene == GameScene.MainMenu)
		{
			EventManager.Instance.TriggerEvent(new OnExitGameMachineEvent());
			hasPlayedGameMachine = false;
		}
	}

	void CheckSounds (GameScene gameScene)
	{
		CheckBGM(gameScene);
		CheckAdjustVolume (gameScene);
	}

	void CheckBGM(GameScene gameScene)
	{
		// When no entry matches the scene, the current music keeps playing; a matching clip that
		// is already set is not restarted.
		var bgm = gameMusicList.Find(x => x.scene == gameScene);
		if(bgm != null && bgm.bgm != Grid.soundManager.bgmSource.clip){
			Grid.soundManager.PlayBGM(bgm.bgm);
		}
	}

	void CheckAdjustVolume(GameScene gameScene)
	{
		Grid.soundManager.bgmSource.volume = 0.5f;
	}
}
