/*
 * Shows this object's child count in a Text label and rewrites the text only when the count
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChildCounter : MonoBehaviour
{
    public Text display;
    public int lastCount;

    void Start()
    {        
    }

    void Update()
    {
        if (  display != null )
        {
            // Comparing against lastCount avoids building a new string every frame.
            if ( lastCount != transform.childCount)
            {
                lastCount = transform.childCount;

                display.text = "Children: " + lastCount;
            }
        }
    }
}
