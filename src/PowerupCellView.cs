/*
 * Shop row cell for a powerup. SetData fills the base view and then a quantity badge. While the
 * cell is enabled it listens to the powerup manager, so the badge refreshes when the count of this
 * cell's powerup type changes. The badge is hidden when the count is below one.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PowerupCellView : ShopSingleItemCellView {
	public GameObject powrupQtyGrp;
	public Text powerupQty;

	protected override void ShowItem() {
		Grid.shopManager.ShowItem(item);
	}

	private void OnEnable() {
		Grid.powerupManager.OnUpdatePowerup += UpdatePowerup;
	}

	private void OnDisable() {
		Grid.powerupManager.OnUpdatePowerup -= UpdatePowerup;
	}

	public override void SetData(SingleShopRow rowData) {
		base.SetData(rowData);
		// This cast throws if the row item is not a PowerupShopItem; UpdatePowerup type-checks
		// first instead.
		var powerupItem = (PowerupShopItem)item;

		UpdatePowerupQty(powerupItem);
	}

	private void UpdatePowerup(PowerupManager powerupManager, PowerupType powerupType) {
		if (item is PowerupShopItem) {
			var powerupItem = (PowerupShopItem)item;

			if (powerupItem.powerupType == powerupType) {
				UpdatePowerupQty(powerupItem);
			}
		}
	}

	private void UpdatePowerupQty(PowerupShopItem powerupItem) {
		var powerupTypeCount = Grid.powerupManager.GetCount(powerupItem.powerupType);


		if (powerupTypeCount < 1) {
			powrupQtyGrp.SetActive(false);
		} else {
			powrupQtyGrp.SetActive(true);
			// N0 adds group separators, e.g. 1500 shows as "1,500" under en-US.
			powerupQty.text = powerupTypeCount.ToString("N0");
		}
	}
}
