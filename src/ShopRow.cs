/*
 * Serializable asset base for a shop row, carrying only its row type.
 */
using UnityEngine;

[System.Serializable]
public class ShopRow : ScriptableObject {
    public ShopRowType rowType;
}
