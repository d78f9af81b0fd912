/*
 * Plain record for one RewardItemDialog: sprite, texts, collect type and count (default 0).
 */
using UnityEngine;

public class RewardItemData
{
    public CollectType type;
    public int count = 0;
    public Sprite sprite;
    public string titleText;
    public string bodyText;
    public string buttonText;
    public bool isChest;
}
