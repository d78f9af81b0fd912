/*
 * Component holding prize data and a direction vector, with no behaviour of its own.
 */
using UnityEngine;

public class SpawnItemsAsChildren : MonoBehaviour
{
    public PrizeItemData data;
    public Vector3 direction;
}
