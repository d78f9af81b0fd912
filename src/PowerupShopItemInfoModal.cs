/*
 * Purchase modal for powerups. SetItem fills the base fields and shows the game name. It then
 * seeds the quantity from the item, redraws the cost, and swaps the English game name and powerup
 * description for localized text by matching the English strings. Add and subtract keep the
 * quantity within 1 to 99 and recompute the total. BuyItem checks and buys that quantity, plays a
 * particle reward from this modal's origin, and hides the modal.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupShopItemInfoModal : ShopItemInfoModal {
	public GameObject gameNamePanel;
	public Text gameLabel;
	public Text gameName;
	public Text itemQty;
	private int qty;

	public Button addButton;
	public Button subtractButton;

	private ParticleRewarder particleRewarder;
	public Transform particleRewarderOrigin;

	private void Start() {
		// Takes the first ParticleRewarder found in the scene and moves its spawn point here, so
		// rewards start from this modal.
		particleRewarder = FindObjectOfType<ParticleRewarder>();
		particleRewarder.spawnPoint = particleRewarderOrigin;
	}

	public override void SetItem(ShopItem shopItem) {
		base.SetItem(shopItem);

		// The test is on gameName, but gameNamePanel is also used. The cast throws for items that
		// are not powerups.
		if (gameName != null) {
			gameNamePanel.SetActive(true);
			gameName.text = ((PowerupShopItem)shopItem).GetGameName();
		}

		// The quantity starts at the asset's own qty, not at one. It is not clamped until the
		// first add or subtract.
		qty = shopItem.qty;

		SetCost();

		// This must follow the lines above, because it matches the English text they just wrote.
		ChangeLanguage();
	}

	private void ChangeLanguage() {
		if(gameName != null){
		
			// Cases must equal GetGameName's strings exactly; unmatched names stay in English.
			switch (gameName.text) {
			case "Coin Pusher":
				gameName.text = Grid.languageController.GetText ("cp_name");
				break;

			case "UFO Catcher":
				gameName.text = Grid.languageController.GetText ("uc_name");
				break;
			case "Alien Whacker":
				gameName.text = Grid.languageController.GetText ("aw_name");
				break;
			case "Hoop Hero":
				gameName.text = Grid.languageController.GetText ("hh_name");
				break;
			}
		}
		string sItemName;
		if(itemName != null){
			// Uppercased so matching ignores the asset name's case, e.g. "Magnet" matches
			// "MAGNET".
			sItemName = itemName.text.ToUpperInvariant();
		}else{
			// Fallback when this modal has no itemName field: the name comes from a
			// NoPowerupsWarningModal on the same object, so one must be present there.
			sItemName = GetComponent<NoPowerupsWarningModal> ().GetPowerupHolder ().rewardName.ToUpperInvariant();
		}
		// Names not listed keep the English description written by SetItem.
		switch (sItemName) {
			//UFO Catcher powerups
			case "INSTA-PRIZE":
				itemDescription.text = Grid.languageController.GetText ("uc_powerup_desc_instaprize");
				break;
			case "MAGNET":
				itemDescription.text = Grid.languageController.GetText ("uc_powerup_desc_magnet");
				break;
			case "BOMB":
				itemDescription.text = Grid.languageController.GetText ("uc_powerup_desc_bomb");
				break;

			//Coin Pusher Powerups
			case "COIN WALL":
				itemDescription.text = Grid.languageController.GetText ("cp_powerup_desc_coin_wall");
				break;
			case "BONUS":
				itemDescription.text = Grid.languageController.GetText ("cp_powerup_desc_bonus");
				break;
			case "SHAKE":
				itemDescription.text = Grid.languageController.GetText ("cp_powerup_desc_shake");
				break;
			case "GIANT COIN":
				itemDescription.text = Grid.languageController.GetText ("cp_powerup_desc_giant_coin");
				break;
			//Aliean Whacker powerups
			case "MIGHTY MALLET":
				itemDescription.text = Grid.languageController.GetText ("aw_powerup_desc_mighty_mallet");
				break;
			case "LUCKY WHACKER":
				itemDescription.text = Grid.languageController.GetText ("aw_powerup_desc_lucky_whacker");
				break;
			case "ZERO GRAVITY":
				itemDescription.text = Grid.languageController.GetText ("aw_powerup_desc_zero_gravity");
				break;
			//Hoopl Hero Powerups
			case "TIME BALL":
				itemDescription.text = Grid.languageController.GetText ("hh_powerup_desc_time_ball");
				break;
			case "DOUBLE SCORE":
				itemDescription.text = Grid.languageController.GetText ("hh_powerup_desc_double_score");
				break;
			case "BIG HOOP":
				itemDescription.text = Grid.languageController.GetText ("hh_powerup_desc_big_hoop");
				break;
		}
	}

	public void BuyItem() {
		// The check and the purchase both use the chosen qty. The reward and hide follow only a
		// successful check.
		if (Grid.shopManager.CanBuyItem(shopItem, qty)) {
			Grid.shopManager.BuyItem(shopItem, qty);
			ShowReward();
			RewardFinished();
		} else {
			Debug.LogWarning("Not enough coins.");
			Grid.shopManager.OnBuyItemFailed(shopItem);
		}
	}

	private void ShowReward() {
		var reward = Grid.rewardsManager.GetGameRewardDataForKey(shopItem.key);
		// The reward shown is the one stored under the item's key, paired with the chosen qty.
		var rewardPair = new GameRewardDataPair(reward, qty);
		particleRewarder.SetReward(rewardPair);
		particleRewarder.TriggerReward();
	}

	private void RewardFinished() {
		Hide();
	}

	public void AddQty() {
		// The increment happens inside Clamp, so at 99 the value goes to 100 and is clamped back
		// to 99.
		qty = Mathf.Clamp(qty += 1, 1, 99);
		OnChangeQty();
	}

	public void SubtractQty() {
		// Likewise 1 becomes 0 and is clamped back to 1, so the quantity never drops below one.
		qty = Mathf.Clamp(qty -= 1, 1, 99);
		OnChangeQty();
	}

	private void OnChangeQty() {
		SetCost();
	}

	protected override void SetCost() {
		// Guards add and subtract presses that arrive before SetItem has run.
		if (shopItem == null) {
			return;
		}

		if (itemQty != null) {
			itemQty.text = "x" + qty.ToString("N0");
		}

		if (itemCost != null) {
			// The total is qty times unit cost in the item's format, e.g. 3 × 250 with N0 shows
			// "750".
			itemCost.text = (qty * shopItem.cost).ToString(shopItem.GetCostFormat());
		}
	}
}
