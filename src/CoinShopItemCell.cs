/*
 * Shop-cell add-on that, at Start, reads the item from the ShopItemCell on the same object and
 * sets its discounted price and badges.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinShopItemCell : MonoBehaviour
{
    public GameObject discountOverlay;
    public GameObject oldPriceObject;
    public Text oldPrice;
    public Text price;
    public GameObject bestValueBadge;
    public GameObject mostPopularBadge;

    private ShopItem shopItem;
    private float discount;

    void Start()
    {
        var shopItemCell = gameObject.GetComponent<ShopItemCell>();

        // Without a ShopItemCell, price and badges stay as authored.
        if (shopItemCell != null)
        {
            shopItem = shopItemCell.Item;
            SetItemPrice();
            SetBadge();
        }
    }

    void SetBadge()
    {
        bestValueBadge.SetActive(shopItem.isBestValue);
        mostPopularBadge.SetActive(shopItem.isMostPopular);
    }

    void SetItemPrice()
    {
        // Discount multiplies the cost: 0.8 on a cost of 5 shows 4, with 5 as the old price.
        if (discount > 0)
        {
            discountOverlay.SetActive(true);
            price.text = (discount * shopItem.cost).ToString(shopItem.GetCostFormat());
            price.alignment = TextAnchor.MiddleRight;
            oldPriceObject.SetActive(true);
            oldPrice.text = shopItem.cost.ToString(shopItem.GetCostFormat());
        }
    }
}
