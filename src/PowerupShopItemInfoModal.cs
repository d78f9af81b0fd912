using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info modal for buying a power-up in a chosen quantity from 1 to 99.
/// </summary>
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

	/// <summary>
	/// Assumes a ParticleRewarder exists in the scene; without one this throws.
	/// </summary>
	private void Start() {
		particleRewarder = FindObjectOfType<ParticleRewarder>();
		particleRewarder.spawnPoint = particleRewarderOrigin;
	}

	/// <summary>
	/// Order matters: the game name must be set before ChangeLanguage, which matches the English
	/// name to pick a translation key.
	/// </summary>
	public override void SetItem(ShopItem shopItem) {
		base.SetItem(shopItem);

		if (gameName != null) {
			gameNamePanel.SetActive(true);
			gameName.text = ((PowerupShopItem)shopItem).GetGameName();
		}

		// Starts the picker at the item's default quantity.
		qty = shopItem.qty;

		SetCost();

		ChangeLanguage();
	}

	private void ChangeLanguage() {
		if(gameName != null){
		
			// Only the exact English names from GetGameName are translated; any other text is left
			// as is.
			switch (gameName.text) {
			case "Coin Pusher":
				string course = Grid.languageController.GetText ("cp_name");
				gameName.text = course;
				break;

			case "UFO Catcher":
				string level = Grid.languageController.GetText ("uc_name");
				gameName.text = level;
				break;
			case "Alien Whacker":
				string level1 = Grid.languageController.GetText ("aw_name");
				gameName.text = level1;
				break;
			case "Hoop Hero":
				string level2 = Grid.languageController.GetText ("hh_name");
				gameName.text = level2;
				break;
			}
		}
		// Descriptions are chosen by the upper-cased English item name, so this must run before
		// the name label is translated. With no name label, the name comes from a
		// NoPowerupsWarningModal on the same object.
		string sItemName;
		if(itemName != null){
			sItemName = itemName.text.ToUpperInvariant();
		}else{
			sItemName = GetComponent<NoPowerupsWarningModal> ().GetPowerupHolder ().rewardName.ToUpperInvariant();
		}
		switch (sItemName) {
			//UFO Catcher powerups
			case "INSTA-PRIZE":
				string itemUC = Grid.languageController.GetText ("uc_powerup_desc_instaprize");
				itemDescription.text = itemUC;
				break;
			case "MAGNET":
				string itemMagnet = Grid.languageController.GetText ("uc_powerup_desc_magnet");
				itemDescription.text = itemMagnet;
				break;
			case "BOMB":
				string itemBomb = Grid.languageController.GetText ("uc_powerup_desc_bomb");
				itemDescription.text = itemBomb;
				break;

			//Coin Pusher Powerups
			case "COIN WALL":
				string itemCp1 = Grid.languageController.GetText ("cp_powerup_desc_coin_wall");
				itemDescription.text = itemCp1;
				break;
			case "BONUS":
				string itemCp2 = Grid.languageController.GetText ("cp_powerup_desc_bonus");
				itemDescription.text = itemCp2;
				break;
			case "SHAKE":
				string itemCp3 = Grid.languageController.GetText ("cp_powerup_desc_shake");
				itemDescription.text = itemCp3;
				break;
			case "GIANT COIN":
				string itemCp4 = Grid.languageController.GetText ("cp_powerup_desc_giant_coin");
				itemDescription.text = itemCp4;
				break;
			//Aliean Whacker powerups
			case "MIGHTY MALLET":
				string itemAw = Grid.languageController.GetText ("aw_powerup_desc_mighty_mallet");
				itemDescription.text = itemAw;
				break;
			case "LUCKY WHACKER":
				string itemLw = Grid.languageController.GetText ("aw_powerup_desc_lucky_whacker");
				itemDescription.text = itemLw;
				break;
			case "ZERO GRAVITY":
				string itemZg = Grid.languageController.GetText ("aw_powerup_desc_zero_gravity");
				itemDescription.text = itemZg;
				break;
			//Hoopl Hero Powerups
			case "TIME BALL":
				string itemTb = Grid.languageController.GetText ("hh_powerup_desc_time_ball");
				itemDescription.text = itemTb;
				break;
			case "DOUBLE SCORE":
				string itemDs = Grid.languageController.GetText ("hh_powerup_desc_double_score");
				itemDescription.text = itemDs;
				break;
			case "BIG HOOP":
				string itemBh = Grid.languageController.GetText ("hh_powerup_desc_big_hoop");
				itemDescription.text = itemBh;
				break;
		}
	}

	/// <summary>
	/// Charges for the chosen quantity and plays the reward before closing; on failure the shop
	/// manager is told so it can react.
	/// </summary>
	public void BuyItem() {
		if (Grid.shopManager.CanBuyItem(shopItem, qty)) {
			Grid.shopManager.BuyItem(shopItem, qty);
			ShowReward();
			RewardFinished();
		} else {
			Debug.LogWarning("Not enough coins.");
			Grid.shopManager.OnBuyItemFailed(shopItem);
		}
	}

	/// <summary>
	/// Rewards are looked up by the item's key and scaled by the chosen quantity.
	/// </summary>
	private void ShowReward() {
		var reward = Grid.rewardsManager.GetGameRewardDataForKey(shopItem.key);
		var rewardPair = new GameRewardDataPair(reward, qty);
		particleRewarder.SetReward(rewardPair);
		particleRewarder.TriggerReward();
	}

	private void RewardFinished() {
		Hide();
	}

	public void AddQty() {
		// Clamped to 1..99, so pressing past either end leaves the value unchanged.
		qty = Mathf.Clamp(qty += 1, 1, 99);
		OnChangeQty();
	}

	public void SubtractQty() {
		qty = Mathf.Clamp(qty -= 1, 1, 99);
		OnChangeQty();
	}

	private void OnChangeQty() {
		SetCost();
	}

	/// <summary>
	/// Total cost is unit cost times quantity, e.g. 3 at 150 shows 450 in the item's format.
	/// </summary>
	protected override void SetCost() {
		if (shopItem == null) {
			return;
		}

		if (itemQty != null) {
			itemQty.text = "x" + qty.ToString("N0");
		}

		if (itemCost != null) {
			itemCost.text = (qty * shopItem.cost).ToString(shopItem.GetCostFormat());
		}
	}
}
