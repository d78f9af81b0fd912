/*
 * Serializable data for one prize entry: key, value, rigidbody, prize flag and chance.
 */
using UnityEngine;

[System.Serializable]
public class PrizeItem
{
    public string key;
    public int value;
    public Rigidbody itemObject;
    public bool isPrize;
    public int chance;
}
