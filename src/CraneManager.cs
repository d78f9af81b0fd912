/*
 * Runs the crane game scene: it registers as the collect area's delegate, restores saved items
 * through the spawner, charges moveCost coins per move, and turns collected items into coins,
 * prize records and stat updates. UsePowerup locks the powerup menu and, for instaprize and bomb,
 * the crane button; DidUseInstaprize or the bomb timer unlocks them again. CollectData rewrites
 * the saved item list from the spawner's live items. The help panel text comes from a localized
 * string split into pieces that are placed in two containers.
 */
using System;
using System.Collections.Generic;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class CraneManager : PAGameScene, ICollectArea<CraneItem>
{
	public CraneSpawner craneSpawner;
	public CraneCollector collectArea;
	public GameObject bombPrefab;
	public CraneMachine craneMachine;

	public CraneParticleManager particleManager;

	public Transform earnPosition;
	public GameObject earnPrefab;
	public CraneButton button;

	public CraneInstaprizePowerup instaprize;
	public PowerupMenu powerupMenu;

	public GameObject collectedEffect;
	public Transform collectedPoint;

	public GameObject coinBannerPrefab;
	public Transform coinBannerSpendTarget;

	public GameObject helpPanel;
	public GameObject coinParticleEffect;
	public Text[] textSegment;
	public GameObject[] segments;
	[SerializeField] private string[] helpTextHolder;

	/// <summary>
	/// Limits StartGame's stat update and help panel hiding to the first call in the scene.
	/// </summary>
	private bool isGameStarted = false;
	public int moveCost = 5;

	public Transform uiCanvas;


	private bool canUseButton = true;

	private void Awake()
	{
		// Set in Awake so the collector has its delegate before any Start runs.
		collectArea.collectDelegate = this;
	}

	private void Start()
	{
		instaprize.EnablePowerup(false);
		LoadSavedItems();
		ChangeLanguage();
	}

	private void ChangeLanguage()
	{
		string text = Grid.languageController.GetText("modal_fail_play");
		if (text != null)
		{
			// The text's {0} is filled with the literal "5" and then split on commas, so a text
			// "A,{0},B" gives the pieces "A", "5" and "B".
			helpTextHolder = string.Format(text, "5").Split(',');
			SpawnLanguage();
		}
	}
	/// <summary>
	/// Pieces 0 and 1 take their parent from GetObjectParent, and later pieces always go to
	/// segments[1]. For "A", "5", "B", the first two land in segments[0] and "B" lands in
	/// segments[1].
	/// </summary>
	private void SpawnLanguage()
	{
		for (int i = 0; i < helpTextHolder.Length; i++)
		{
			if (i < 2)
			{
				GameObject segment = Instantiate(GetObjectSegment(i), transform.position, Quaternion.identity);
				segment.transform.SetParent(GetObjectParent(i));
				segment.GetComponent<Text>().text = helpTextHolder[i];
				segment.transform.localScale = new Vector2(1f, 2f);
			}
			else
			{
				GameObject segment = Instantiate(GetObjectSegment(i), transform.position, Quaternion.identity);
				segment.transform.SetParent(segments[1].transform);
				segment.GetComponent<Text>().text = helpTextHolder[i];
				segment.transform.localScale = new Vector2(1f, 2f);
			}
		}
	}
	private Transform GetObjectParent(int segmentNumber)
	{
		// Segment 1 moves to the second container unless it is the "5" cost segment.
		if (segmentNumber == 1 && helpTextHolder[segmentNumber] != "5")
		{
			return segments[1].transform;
		}

		return segments[0].transform;
	}
	/// <summary>
	/// The "5" piece is cloned from textSegment[1], and any other piece from textSegment[0].
	/// </summary>
	private GameObject GetObjectSegment(int segmentNumber)
	{
		if (helpTextHolder[segmentNumber] != "5")
		{
			return textSegment[0].gameObject;
		}

		return textSegment[1].gameObject;
	}
	private void LoadSavedItems()
	{
		// An empty saved list leaves the spawner to fill the machine through its own Update.
		if (SingletonBehaviour<AccountManager>.Instance.SaveData.CraneItems.Count > 0) {
			craneSpawner.SpawnInitial(SingletonBehaviour<AccountManager>.Instance.SaveData.CraneItems);
		}	
	}

	protected override void CollectData()
	{
		// Clearing first makes the saved list match the spawner's current items exactly; objects
		// without a CraneItem are skipped.
		SingletonBehaviour<AccountManager>.Instance.SaveData.CraneItems.Clear();
		foreach (var item in craneSpawner.items) {
			CraneItem craneItem = item.GetComponent<CraneItem>();
			if (craneItem != null) {
				SingletonBehaviour<AccountManager>.Instance.SaveData.AddCraneItem(craneItem);
			}
		}
	}

	public bool CanMove()
	{
		// Equal counts pass: 5 coins with moveCost 5 allows a move.
		return Grid.coinManager.Coins >= moveCost;
	}

	private void HideHelpPanel()
	{
		if (helpPanel.activeSelf) {
			helpPanel.SetActive(false);
		}
	}

	public void StartGame()
	{
		if (!isGameStarted) {
			SingletonBehaviour<AccountManager>.Instance.SaveData.SetStat("UC_Play", 1);
			Grid.achievementReporter.CheckStat("UC_Play");
			HideHelpPanel();
			isGameStarted = true;
		}
	}

	/// <summary>
	/// Shows the spend banner and deducts moveCost; the balance check is CanMove, which this method
	/// does not call.
	/// </summary>
	public void Move()
	{
		GameObject coinBanner = Instantiate(coinBannerPrefab);
		coinBanner.GetComponent<CoinBanner>().SpendAt(transform, coinBannerSpendTarget, moveCost);
		coinBanner.GetComponent<CoinBanner>().Resize(36);
		coinBanner.transform.localRotation = Quaternion.identity;

		Grid.coinManager.UseCoin(moveCost);
	} 

	/// <summary>
	/// Handles only the empty case, showing the warning for that powerup type.
	/// </summary>
	public void OnUsePowerup(CranePowerup powerup)
	{
		if (!powerup.HasStock())
		{
			ShowNoPowerupsWarning(powerup.powerupType);
		}
	}

	/// <summary>
	/// Every call records Powerup_Used, then each known type records its own stat and locks the
	/// menu. Magnet keeps the crane button on, while instaprize and bomb turn it off until
	/// DidUseInstaprize or BombDidExplode turns it back on. Any powerup use also starts the game.
	/// </summary>
	public void UsePowerup(PowerupType type)
	{
		SingletonBehaviour<AccountManager>.Instance.SaveData.SetStat("Powerup_Used", 1);
		Grid.achievementReporter.CheckStat("Powerup_Used");
		if (type == PowerupType.UC_InstaPrize) {			
			SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("UC_InstaPrize_Used", 1);
			Grid.achievementReporter.CheckStat("UC_InstaPrize_Used");
			instaprize.EnablePowerup(true);
			ActivatePowerupMenu(false);
			EnableCraneButton(false);
		} else if (type == PowerupType.UC_Magnet)	{
			SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("UC_Magnet_Used", 1);
			Grid.achievementReporter.CheckStat("UC_Magnet_Used");
			craneMachine.UseMagnet(true);
			ActivatePowerupMenu(false);
			EnableCraneButton(true);
		} else if (type == PowerupType.UC_Bomb) {
			SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("UC_Bomb_Used", 1);
			Grid.achievementReporter.CheckStat("UC_Bomb_Used");
			DropBomb();
			ActivatePowerupMenu(false);
			EnableCraneButton(false);
		}

		StartGame();
	}

	public void DidUseInstaprize()
	{
		EnableCraneButton(true);
		ActivatePowerupMenu(true);
	}

	private void BombDidExplode()
	{
		EnableCraneButton(true);
		ActivatePowerupMenu(true);
	}

	private void DropBomb()
	{
		Vector3 point = craneSpawner.RandomPoint();
		GameObject bomb = Instantiate(bombPrefab);
		bomb.transform.position = point;
		// The wait is startTime plus one second, so a 2 s fuse unlocks the UI after 3 s; it is
		// read from the new bomb when it is dropped, not signalled by its explosion.
		StartCoroutine(BombWaitForRoutine(bomb.GetComponent<Bomb>().startTime + 1f));
	}

	private System.Collections.IEnumerator BombWaitForRoutine(float duration) {
		yield return new WaitForSeconds(duration);
		BombDidExplode();
	}

	public void EarnCoins(int coinCount)
	{
		Grid.coinManager.AddCoin(coinCount, true);
	}

	/// <summary>
	/// The spawner forgets the item first so its counts drop. Destroy takes effect only after the
	/// current frame's update, so the item's fields stay readable below.
	/// </summary>
	public void DidCollectItem(CraneItem item)
	{
		craneSpawner.DidCollect(item.gameObject);
		GameObject coinEffect = Instantiate(earnPrefab);
		Destroy(item.gameObject);

		int coinCount = 0;
		if (item.isPrize) {
			ShowPrizeEffect();
			// A prize already owned pays duplicatePrizeReward coins, passing false as AddCoin's
			// second argument, and spawns a coin effect. CollectPrize runs whether or not the
			// prize is a duplicate.
			if (SingletonBehaviour<AccountManager>.Instance.SaveData.HasCollectedPrize(item.key)) {
				int duplicateCoins = Grid.rewardsManager.duplicatePrizeReward;
				PACurrencySpawner.Instance.SpawnDaily(
						item.transform.position,
						Grid.coinManager.Coins,
						new CurrencyValueCount(5, 1f),
						"coins",
						0);
				coinCount = duplicateCoins;
				Grid.coinManager.AddCoin(duplicateCoins, false);
			}
			Grid.prizeManager.CollectPrize(item.key, "ufo_catcher");
		} else {
			int itemCoinValue = item.coinValue;
			// Items worth zero give no coins or banner, but they still count toward UC_Asteroid.
			if (itemCoinValue > 0) {
				ShowEarnEffect(itemCoinValue, transform);
				coinCount = itemCoinValue;
				Grid.coinManager.AddCoin(itemCoinValue, true);
			}
			SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("UC_Asteroid", 1);
			Grid.achievementReporter.CheckStat("UC_Asteroid");
		}
	}

	public void ShowParticle()
	{
		GameObject particle = Instantiate(collectedEffect);
		particle.transform.position = collectedPoint.position;
		particle.transform.rotation = collectedPoint.rotation;
		particle.transform.SetParent(collectedPoint);
	}

	private void ShowEarnEffect(int value, Transform transform)
	{
		GameObject effect = Instantiate(coinBannerPrefab);
		CoinBanner banner = effect.GetComponent<CoinBanner>();
		banner.Resize(128);
		banner.EarnBigAt(transform, collectedPoint, value);
		effect.transform.localRotation = Quaternion.identity;
	}

	private void ShowPrizeEffect()
	{
		GameObject effect = Instantiate(collectedEffect);
		effect.transform.position = collectedPoint.position;
		// With worldPositionStays false, the position assigned above becomes the effect's local
		// position under uiCanvas.
		effect. transform.SetParent(uiCanvas, false);
	}

	public void ClearData()
	{
		
	}

	/// <summary>
	/// Null entries are skipped; each other item is removed and pays its coinValue through
	/// ClaimCoins.
	/// </summary>
	public void ClaimItems(List<CraneItem> items)
	{
		foreach (CraneItem item in items) {
			if (item != null) {
				ClaimCoins(item);
			}		
		}
	}

	/// <summary>
	/// Follows the coin path of DidCollectItem but ignores isPrize, so it always pays coinValue and
	/// counts UC_Asteroid.
	/// </summary>
	private void ClaimCoins(CraneItem item)
	{
		craneSpawner.DidCollect(item.gameObject);
		Destroy(item.gameObject);

		GameObject coinEffect = Instantiate(coinBannerPrefab);
		coinEffect.GetComponent<CoinBanner>().Resize(128);
		coinEffect.GetComponent<CoinBanner>().EarnBigAt(transform, collectedPoint, item.coinValue);
		coinEffect.transform.localRotation = Quaternion.identity;

		GameObject coinParticle = Instantiate(coinParticleEffect);
		coinParticle.transform.position = item.transform.position;

		EarnCoins(item.coinValue);
		Grid.soundManager.PlaySingleAtPoint("uc_meteor_coin", collectedPoint.position);

		SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("UC_Asteroid", 1);
		Grid.achievementReporter.CheckStat("UC_Asteroid");
	}

	#region UI

	public bool CanUseButton()
	{
		return canUseButton;
	}

	public void DidOpenPowerup()
	{
		// The crane button is off while the powerup menu is open and on once it closes.
		if (powerupMenu.IsOpen()) {
			EnableCraneButton(false);
		} else {
			EnableCraneButton(true);
		}
	}

	public void EnableCraneButton(bool isEnabled)
	{
		canUseButton = isEnabled;
		button.EnableButton(isEnabled);
	}

	public void ActivatePowerupMenu(bool isEnabled)
	{
		powerupMenu.canOpen = isEnabled;
		// Disabling also closes an open menu, so the menu cannot stay open while it is locked.
		if (!isEnabled) {
			powerupMenu.ClosePowerup();
		}
		powerupMenu.EnableButton(isEnabled);	
	}

	public void UpdatePhase(CraneButton.CraneButtonState phase)
	{
		Debug.Log("CUR PHASE: " + phase);
		button.SetButtonState(phase);
	}

	public void ShowNoPowerupsWarning(PowerupType powerupType)
	{
		var noPowerupWarningModal = (NoPowerUpWarningModalGroup)Grid.modalManager.modalGroupList.Find(modal => modal.groupType == ModalGroupType.NoPowerupsWarning);
		noPowerupWarningModal.SetPowerupType(powerupType);
		Grid.modalManager.ShowModal(ModalGroupType.NoPowerupsWarning);
	}

	public void ShowNoCoinsWarning()
	{
		Grid.modalManager.ShowModal(ModalGroupType.NoCoinsWarning);
	}

#endregion
}
