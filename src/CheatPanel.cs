/*
 * Debug actions: add the typed number of coins, collect every prize in the item list, or open the
 * permission modal.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatPanel : MonoBehaviour
{
    public InputField coinAmount;
    public PrizeItemData prizeItems;
    
    public void AddCoins()
    {
        var amount = 0;
        // TryParse leaves amount at 0 when it cannot read the text, so a bad entry adds zero
        // coins.
        int.TryParse( coinAmount.text, out amount );
        Grid.coinManager.AddCoin( amount, true );
    }

    public void UnlockAllPrizes()
    {
        foreach ( var prize in prizeItems.itemList )
        {
            Grid.prizeManager.CollectPrize( prize.key, string.Empty );
        }
    }

    public void ShowPermissionPanel()
    {
        Grid.modalManager.ShowModal( ModalGroupType.GrantPermission );
    }
}
