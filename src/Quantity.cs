/*
 * Holds an item count and mirrors it in optional UI. The label shows the number, the panel shows
 * only when the count is above zero, and the buy button shows only when it is zero or below. Use
 * does not check CanUse, so callers test first or the count can go negative.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;

public class Quantity : MonoBehaviour
{

    public int quantity;
    public Text quantityLabel;
    public GameObject quantityPanel;
    public GameObject buyButton;
    
    public void SetCount(int count)
    {
        quantity = count;
        UpdateUI();
    }

    public void Use(int amount)
    {
        quantity -= amount;
        UpdateUI();
    }

    public bool CanUse(int amount)
    {
        return quantity >= amount;
    }

    void UpdateUI()
    {

        if(quantityLabel != null)
        {
            quantityLabel.text = quantity.ToString();
        }

        if(quantityPanel != null)
        {
            quantityPanel.SetActive(quantity > 0);
        }

        if(buyButton != null)
        {
            buyButton.SetActive(quantity <= 0);
        }        
    }
}
