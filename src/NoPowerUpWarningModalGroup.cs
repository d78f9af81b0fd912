/*
 * Group for the no-power-up warning. SetPowerupType passes the power-up to the warning modal and
 * the matching shop item to the shop info modal. Show then shows only the shop info modal, and
 * closing that info modal closes the group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using PocketArcade;

public class NoPowerUpWarningModalGroup : ModalGroup
{    
    public NoPowerupsWarningModal noPowerupsWarningModal;
    public PowerupShopItemInfoModal powerupShopItemInfoModal;
    List<ShopItem> shopItemList;

    void Start()
    {
        if (powerupShopItemInfoModal != null)
            powerupShopItemInfoModal.OnClose += Close;
    }

    public override void Show()
    {
        base.Show();
        powerupShopItemInfoModal.Show();   
    }

    public void SetPowerupType(PowerupType powerupType)
    {
        if (noPowerupsWarningModal != null)
            noPowerupsWarningModal.SetPowerup(powerupType);
        
        if (powerupShopItemInfoModal != null)
        {
            shopItemList = Grid.shopManager.shopItemData.powerupList;
            // Takes the first PowerupShopItem with that powerupType; when nothing matches, the
            // info modal keeps its previous item.
            PowerupShopItem item = (PowerupShopItem)shopItemList.Find(x => x is PowerupShopItem && ((PowerupShopItem)x).powerupType == powerupType);
            if (item != null)
                powerupShopItemInfoModal.SetItem(item);
        }
    }

    public override void OnBackPressed(OnBackPressedEvent _Event)
    {
        powerupShopItemInfoModal.Close();
    }
}
