/*
 * Collect area for dozer items that plays one of two bottom-drop sounds for each collection.
 */
using UnityEngine;

public class CoinDozerCollector : CollectArea<DozerItem>
{
    public AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }
    
    override protected void OnCollect()
    {
        // Integer Random.Range(1, 3) yields 1 or 2, choosing between the two sound names.
        Grid.soundManager.PlaySingle( audioSource, "cp_coindrop_bottom" + Random.Range( 1, 3 ) );
    }
}
