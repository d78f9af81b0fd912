/*
 * Runs the coin-pusher scene. In Start it sets itself as the delegate of the collector, the
 * machine and every powerup button, then, when save data exists, restores the board from saved
 * items or lays out the default grid. Coin drops go through CanDropCoin and DidDropCoin, which
 * check and then spend the coin balance and the optional drop stock. Each collected item passes
 * through DidCollectItem, which feeds the prize manager, pays coins or a duplicate-prize reward,
 * and updates achievement stats. Powerup presses go through UsePowerup, and the button calls back
 * OnUsePowerup to start the machine effect.
 */
using UnityEngine;

namespace CoinDozer
{
	public class CoinDozerManager : PAGameScene, ICollectArea<DozerItem>, IDropCoin, ICoinDozerPowerup
	{
		public GameObject cheatPanel;
		public CoinDozerCollector coinCollector;
		/// <summary>
		/// Optional; when null, drops are limited only by the coin balance and no stock is spent.
		/// </summary>
		public StockCounter coinDropCounter;
		public CoinDozerMachine coinDozerMachine;
		public DozerPrizeManager prizeManager;
		public InitSpawner initialCoinSpawner;
		public CoinDozerPowerup[] powerups;
		public AudioClip[] dropPrizeClips;
		public GameCamera gameCamera;
		public PointsHandler pointsHandler;
		public GameObject prizeEffectPrefab;
		public Transform spawnPoint;
		public GameObject coinBannerPrefab;
		public Transform coinTransfer;
		public RectTransform bannerParent;
		public Transform minimumHeight;
		public GameObject earnPrefab;
		public Transform uiCanvas;

		/// <summary>
		/// Timing window for CheckSimultaneousCoins; when unassigned, the simultaneous-coins stat
		/// is never checked.
		/// </summary>
		public CountdownTimer simultaneousCounter;
		private int simultaneousCoinCount;

	
		private void Start () {
			// Both delegates are assigned before InitGameParameters spawns the board.
			coinCollector.collectDelegate = this;
			coinDozerMachine.dropCoinDelegate = this;

			InitGameParameters();
		}

		private void InitGameParameters() {
			InitPowerups();
			SpawnInitial();

			//if saved data lerp time exists, use that instead
			//else use the lerp time set on editor
			if (AccountManager.Instance.SaveData != null) {
				coinDozerMachine.SetInitialTime(AccountManager.Instance.SaveData.LerpTime);
			}
		}

		private void InitPowerups() {
			for (int i = 0; i < powerups.Length; i++) {
				powerups[i].powerupDelegate = this;
			}
		}
		
		private void Awake() {
			// Added in Awake and removed in OnDestroy, so giant-coin drops shake the camera only
			// while this object exists.
			EventManager.Instance.AddListener<OnDropGiantCoinEvent>(OnDropGiantCoin);
		}

		private void OnDestroy() {
			EventManager.Instance.RemoveListener<OnDropGiantCoinEvent>(OnDropGiantCoin);
		}

		private void OnDropGiantCoin(OnDropGiantCoinEvent onDropGiantCoinEvent) {
			gameCamera.ShakeCamera();
		}

		//Initial spawn is different from prize spawn
		public void SpawnInitial() {
			// Without save data nothing is spawned here, not even the default grid.
			if (AccountManager.Instance.SaveData == null) {
				return;
			}
			
			// An empty saved list means a fresh board: passing null makes InitSpawner build the
			// default coin grid and the initial prize instead of restoring items.
			if (AccountManager.Instance.SaveData.CoinDozerItems.Count > 0 ) {
				initialCoinSpawner.Spawn(AccountManager.Instance.SaveData.CoinDozerItems);
			} else {
				initialCoinSpawner.Spawn(null);
			}
		}
		
		protected override void CollectData ()
		{
			if (AccountManager.Instance.SaveData == null) {
				return;
			}
			
			// The list is rebuilt each time, so it holds exactly the DozerItems now under the
			// machine's item parent; children without a DozerItem are skipped. SpawnInitial
			// restores from this list.
			AccountManager.Instance.SaveData.CoinDozerItems.Clear();
			
			Transform itemTransform = coinDozerMachine.items.transform;
			for (int i = 0; i < coinDozerMachine.items.transform.childCount; i++) {
				DozerItem item = itemTransform.GetChild(i).GetComponent<DozerItem>();
				if (item != null) {
					AccountManager.Instance.SaveData.AddCoinDozerItem(item);
				}
			}

			// Stored so that InitGameParameters can pass it to SetInitialTime on the next load.
			AccountManager.Instance.SaveData.LerpTime = coinDozerMachine.GetLerpTime();
		}

		public void ClearData() {
		}
		
		/// <summary>
		/// Spawns the default grid and initial prize through InitSpawner's null path and ignores
		/// saved items.
		/// </summary>
		public void ResetMachine() {
			//always reset the machine and only spawn the initial ones when told to
			initialCoinSpawner.Spawn(null);
		}
		
		public bool CanDropCoin() {
			// The no-coins modal appears only for an empty balance; a refusal from coinDropCounter
			// alone returns false with no message.
			bool hasCoins = Grid.coinManager.Coins > 0;
			if (!hasCoins) {
				ShowNoCoinsWarning();
			}

			bool canDrop = hasCoins;
			if (coinDropCounter != null) {
				canDrop = canDrop && coinDropCounter.CanUseStock();
			}

			return canDrop;
		}
		
		/// <summary>
		/// Spends one coin and one unit of drop stock without checking either again; those checks
		/// are in CanDropCoin.
		/// </summary>
		public void DidDropCoin() {
			int dropAmount = 1;
			if (coinDropCounter != null) {
				coinDropCounter.UseStock();
			}

			Grid.coinManager.UseCoin(dropAmount);
			
			AccountManager.Instance.SaveData.SetStat("CP_Play", 1);
			Grid.achievementReporter.CheckStat("CP_Play");
		}
		
		/// <summary>
		/// Counts earning collections that land while the timer runs; the first collection after it
		/// expires restarts the window and counts as one, so the stat fires once when the tenth
		/// collection arrives within one window.
		/// </summary>
		private void CheckSimultaneousCoins() {

			if (simultaneousCounter == null) {
				return;
			}

			//if the timer is still running, increment the counter. Else, reset the timer
			if (simultaneousCounter.IsRunning) {
				simultaneousCoinCount++;
				if (simultaneousCoinCount == 10) {
					AccountManager.Instance.SaveData.SetStat("CP_Coins_Simultaneous", 1);
					Grid.achievementReporter.CheckStat("CP_Coins_Simultaneous");
				}
				
			} else {
				simultaneousCoinCount = 1;
				simultaneousCounter.ResetTimer();
				simultaneousCounter.StartTimer();
			}


		}
		
		public void DidCollectItem(DozerItem item) {

			prizeManager.OnCollectItem(item);

			// Unity defers Destroy until the end of the frame, so the item's fields and transform
			// can still be read below.
			Destroy(item.gameObject);
	
			int earnValue = 0;

			//Show particles if duplicate, else show prize UI
			if (item.isPrize) {
				ShowPrizeEffect();
				GameObject earn = Instantiate(earnPrefab);

				// A prize collected before pays duplicatePrizeReward coins; a first-time prize
				// pays nothing, so earnValue stays 0. CollectPrize below runs in both cases.
				if (AccountManager.Instance.SaveData.HasCollectedPrize(item.key)) {
					int duplicatePrizeReward = Grid.rewardsManager.duplicatePrizeReward;

					PACurrencySpawner.Instance.SpawnDaily(item.transform.position, Grid.coinManager.Coins, new CurrencyValueCount(5, 1), "coins");

					earnValue = duplicatePrizeReward;
					Grid.coinManager.AddCoin(duplicatePrizeReward, false);
				}

				Grid.prizeManager.CollectPrize (item.key, "mayan_coin_pusher");
			} else {
				int earnAmount = item.value;
				// Items worth 0 give no banner, no coins and no simultaneous-coin count.
				if (earnAmount > 0) {
					ShowEarnEffect(earnAmount, item.transform);
					earnValue = earnAmount;
					Grid.coinManager.AddCoin(earnAmount, true);

					CheckSimultaneousCoins();
				}
			}
			
			if (item.key == "GiantCoin") {
				AccountManager.Instance.SaveData.IncrementStat("CP_Giant_Coins_Earned", 1);
				Grid.achievementReporter.CheckStat("CP_Giant_Coins_Earned");
			}
			
			// Counts the coins this collection paid: a coin's value or a duplicate prize's reward.
			AccountManager.Instance.SaveData.IncrementStat("CP_Coins_Earned", earnValue);
			Grid.achievementReporter.CheckStat("CP_Coins_Earned");
		}
		
		private void ShowEarnEffect(int value, Transform transform) {
			GameObject coinBanner = Instantiate(coinBannerPrefab);
			// The banner keeps the item's x, takes minimumHeight's y and the smaller z; an item at
			// z 5 with minimumHeight at z 3 gets z 3.
			Vector3 spawnPosition = transform.position;
			spawnPosition.y = minimumHeight.position.y;
			spawnPosition.z = Mathf.Min(minimumHeight.position.z, transform.position.z);
			CoinBanner banner = coinBanner.GetComponent<CoinBanner>();
			banner.EarnBigAt(bannerParent, spawnPosition, Quaternion.identity, Vector3.one, value);
			
			// Set after EarnBigAt so the banner is unrotated relative to whatever parent EarnBigAt
			// gave it.
			coinBanner.transform.localRotation = Quaternion.identity;
		}

		private void ShowPrizeEffect() {
			GameObject prize = Instantiate(prizeEffectPrefab);
			prize.transform.position = spawnPoint.position;
			// With worldPositionStays false, the coordinates copied from spawnPoint are kept as
			// local coordinates under uiCanvas.
			prize.transform.SetParent(uiCanvas, false);
		}

		public void ToggleCheatPanel () {
			cheatPanel.SetActive(!cheatPanel.activeSelf);
		}

		//Powerup
		//--------
		public void UsePowerup(CoinDozerPowerup powerup) {
			// Checks run in this order: the button's enabled flag, the machine's permission, then
			// stock. Only missing stock shows a warning; the first two refusals are silent.
			if (powerup.IsOnCooldown()) {
				return;
			}

			if (!coinDozerMachine.CanUsePowerup(powerup)) {
				return;
			}
			
			if(powerup.HasStock()) {
				// Use checks cooldown and stock again and, when it goes ahead, calls OnUsePowerup
				// on this manager to start the effect; the stats below are recorded after it
				// returns.
				powerup.Use(1);

				AccountManager.Instance.SaveData.SetStat("Powerup_Used", 1);
				Grid.achievementReporter.CheckStat("Powerup_Used");
			
				switch (powerup.powerupType) {
				case PowerupType.CP_CoinWall:
					AccountManager.Instance.SaveData.IncrementStat("CP_CoinWall_Used", 1);
					Grid.achievementReporter.CheckStat("CP_CoinWall_Used");
					break;
				case PowerupType.CP_Bonus:
					AccountManager.Instance.SaveData.IncrementStat("CP_Bonus_Used", 1);
					Grid.achievementReporter.CheckStat("CP_Bonus_Used");
					break;
				case PowerupType.CP_Shake:
					AccountManager.Instance.SaveData.IncrementStat("CP_Shake_Used", 1);
					Grid.achievementReporter.CheckStat("CP_Shake_Used");
					break;
				case PowerupType.CP_GiantCoin:
					AccountManager.Instance.SaveData.IncrementStat("CP_GiantCoin_Used", 1);
					Grid.achievementReporter.CheckStat("CP_GiantCoin_Used");
					break;

				default: break;
				}
			
			} else {
				ShowNoPowerupsWarning(powerup.powerupType);
			}
		}
		
		public void OnUsePowerup(CoinDozerPowerup powerup) {
			// Reached from CoinDozerPowerup.Use through powerupDelegate. Each type maps to one
			// machine effect, Shake also shakes the camera, and other types do nothing.
			switch(powerup.powerupType) {
				case PowerupType.CP_CoinWall:
					coinDozerMachine.ActivateSideWalls();
				break;
				case PowerupType.CP_Bonus:
					coinDozerMachine.ActivateDividers();
				break;
				case PowerupType.CP_Shake:
					gameCamera.ShakeCamera();
					coinDozerMachine.ShakeMachine();
				break;
				case PowerupType.CP_GiantCoin:
					coinDozerMachine.SpawnGiantCoin();
				break;
				
				default: break;
			}
		}
		
		public void ShowNoCoinsWarning() {
			Grid.modalManager.ShowModal(ModalGroupType.NoCoinsWarning);
		}
		
		public void ShowNoPowerupsWarning(PowerupType powerupType) {
			// The cast needs the group registered as NoPowerupsWarning to be a
			// NoPowerUpWarningModalGroup; its type is set before the modal is shown.
			NoPowerUpWarningModalGroup warningModal = (NoPowerUpWarningModalGroup)Grid.modalManager.modalGroupList.Find(modal => modal.groupType == ModalGroupType.NoPowerupsWarning);
			warningModal.SetPowerupType(powerupType);
			
			Grid.modalManager.ShowModal(ModalGroupType.NoPowerupsWarning);
		}
	}
}
