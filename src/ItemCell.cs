/*
 * Cell showing one power-up's icon and a count such as "x3".
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCell : MonoBehaviour
{
    [SerializeField]
    private Text _quantity;
    [SerializeField]
    private Image _icon;

    public void SetData(PowerupShopItem item, int quantity)
    {
        // Also stores the quantity on the item itself.
        item.qty = quantity;
        _icon.sprite = item.itemSprite;
        _quantity.text = "x" + quantity.ToString();
    }
}
