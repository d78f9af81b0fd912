/*
 * Fills poppers with items built from the item data asset. Start splits the mole list by
 * canReturn: items that cannot return form the alien pool, and the rest form the ordinary pool.
 * SpawnMoles gives the first targetAlienCount poppers a random alien and the rest a random
 * ordinary item. SpawnBonus fills poppers from a fixed gift order by key. Each spawn clears the
 * popper's container, instantiates the item prefab under it, and copies the data's values onto its
 * Mole component, adding one if the prefab has none.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns moles onto poppers.
/// </summary>
public class MoleSpawner : MonoBehaviour 
{
	public WhackamoleItemData itemData;
    private int prizeCount;

    private List<WhackamoleItem> moleList;
    private List<WhackamoleItem> giftItem;

    private List<WhackamoleItem> alienList;
    private List<WhackamoleItem> nonAlienList;

	// Use this for initialization
	void Start () 
    {
        moleList = itemData.moleList;
        giftItem = itemData.giftItem;

        alienList = moleList.FindAll(x => !x.canReturn);
        nonAlienList = moleList.FindAll(x => x.canReturn);
	}

    /// <summary>
    /// Spawns the moles.
    /// </summary>
    /// <param name="poppers">Poppers.</param>
    public void SpawnMoles(List<Popper> poppers, int targetAlienCount)
    {
        int currentAlienCount = 0;
        for (int i = 0; i < poppers.Count; ++i)
        {
            WhackamoleItem data;
            // Aliens take the first popper slots in list order. Example: 3 poppers with a target
            // of 1 give one alien followed by two ordinary items.
            if (currentAlienCount < targetAlienCount)
            {
                data = GetAlienData();
                ++currentAlienCount;
            }
            else
            {
                data = GetMoleData();
            }
            SpawnMole(poppers[i], data);
        }
    }

    public void SpawnBonus(List<Popper> poppers)
    {
        prizeCount = poppers.Count;
        // Keys are assigned by popper index, so at most three poppers can be passed, which matches
        // the three that SelectBonusPoppers picks.
        string [] giftOrder = new string[3]{ "gift", "life", "gift"};
        for (int i = 0; i < poppers.Count; ++i)
        {
            string itemToSpawn = giftOrder [i];
            // Find returns null when no gift has the given key.
            WhackamoleItem prize = GetGiftData(itemToSpawn);
            SpawnMole(poppers[i], prize);
        }
    }

    private void SpawnMole(Popper popper, WhackamoleItem moleData)
    {
        
        // Destroy is deferred to the end of the frame, so the old children sit in the container
        // beside the new item until then.
        if (!popper.IsEmpty())
        {
            popper.Clear();
        }
        GameObject mole = GameObject.Instantiate(moleData.itemObject);
        mole.transform.SetParent(popper.container.transform);
        mole.transform.localPosition = Vector3.zero;
        Mole moleItem = mole.GetComponent<Mole>();
        if(moleItem == null)
        {
            moleItem = mole.AddComponent<Mole>();
        }
        moleItem.Score = moleData.value;
        moleItem.HP = moleData.hp;
        moleItem.CanHit = moleData.canHit;
        moleItem.CanReturn = moleData.canReturn;
        moleItem.IsLifeUp = moleData.isLifeUp;
    }

    private WhackamoleItem GetGiftData(string key)
    {
        return giftItem.Find(x => x.key == key);
    }

    private WhackamoleItem GetMoleData()
    {
        // Integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can be
        // picked; the pool must not be empty.
        return nonAlienList[Random.Range(0, nonAlienList.Count)];
    }

    private WhackamoleItem GetAlienData()
    {
        return alienList[Random.Range(0, alienList.Count)];
    }

}
