/*
 * Base component for items, holding a key, spawn rotation and prize flag; GetValue returns zero
 * unless a subclass overrides it.
 */
using UnityEngine;


public class BaseItem : MonoBehaviour {
    public string key;
    public Vector3 spawnRotation;
    public bool isPrize;

    public virtual int GetValue() {
        return 0;
    }
}
