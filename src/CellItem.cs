/*
 * Shows or hides the obtained overlay of a cell, and when an item is earned, shrinks the overlay
 * to zero before firing the Show animation trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellItem : MonoBehaviour {

    public GameObject obtainedRoot;
    public Image image;

    public void IsEarned(bool isEarned)
    {
        obtainedRoot.SetActive(isEarned);
    }

    public void EarnItem()
    {
        IsEarned(true);
        obtainedRoot.transform.localScale = Vector3.zero;
        GetComponent<Animator>().SetTrigger("Show");
    }

}
