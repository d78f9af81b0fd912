/*
 * Records prize pickups and reports the achievement stats they unlock. It learns the prize
 * catalogue size once the sync manager signals the save data is ready, then each CollectPrize
 * saves the prize, bumps the earning arcade machine's counter, and checks for a full set, a filled
 * collection row and a filled shelf. Every stat is written to the save data before the achievement
 * reporter is told to check it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Lanretor.Util;

public class PrizeManager : MonoBehaviour
{
    /// <summary>
    /// Machine keys accepted by CollectPrize; any other key, including the empty default, counts no
    /// machine stat.
    /// </summary>
    public const string UFO_CATCHER = "ufo_catcher";
    public const string MAYAN_COIN_PUSHER = "mayan_coin_pusher";
    public const string ALIEN_WHACKER = "alien_whacker";
    public const string HOOP_HERO = "hoop_hero";
    
	public WallListData prizeList;

    private List<CollectedPrize> collectedPrizes;
    private int totalPrizeCount;
    private int shelfCount;

    void OnEnable()
    {
        SingletonBehaviour<EventManager>.Instance.AddListener<OnSyncManagerInitEvent>(OnInitUserData);
    }

    void OnDisable()
    {
        SingletonBehaviour<EventManager>.Instance.RemoveListener<OnSyncManagerInitEvent>(OnInitUserData);        
    }

    /// <summary>
    /// totalPrizeCount is the item count summed over all collections, so collections of 4, 5 and 6
    /// prizes give 15; shelfCount is the highest shelf number.
    /// </summary>
    private void OnInitUserData(OnSyncManagerInitEvent aEvent)
    {
        collectedPrizes = SingletonBehaviour<AccountManager>.Instance.SaveData.CollectedPrizes;

        if (prizeList != null)
        {
            totalPrizeCount = prizeList.collections.Sum(x => x.items.Count);
            shelfCount = prizeList.collections.Max(x => x.shelfNo);
        }
    }

    /// <summary>
    /// Expects OnInitUserData to have run, as it reads collectedPrizes and totalPrizeCount set
    /// there.
    /// </summary>
    public void CollectPrize(string prizeKey, string arcadeMachineKey = "")
    {
        SingletonBehaviour<AccountManager>.Instance.SaveData.CollectPrize(prizeKey);

        if (arcadeMachineKey == UFO_CATCHER)
        {
            SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("UC_Prize_Earned", 1);
            Grid.achievementReporter.CheckStat("UC_Prize_Earned");
        }
        else if (arcadeMachineKey == MAYAN_COIN_PUSHER)
        {
            SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("CP_Prize_Earned", 1);
            Grid.achievementReporter.CheckStat("CP_Prize_Earned");
        }
        else if (arcadeMachineKey == ALIEN_WHACKER)
        {
            SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("AW_Prize_Earned", 1);
            Grid.achievementReporter.CheckStat("AW_Prize_Earned");
        }
        else if (arcadeMachineKey == HOOP_HERO)
        {
            SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("HH_Prize_Earned", 1);
            Grid.achievementReporter.CheckStat("HH_Prize_Earned");
        }

        if(collectedPrizes.Count >= totalPrizeCount)
        {
            SingletonBehaviour<AccountManager>.Instance.SaveData.SetStat("Prize_Complete", 1);
            Grid.achievementReporter.CheckStat("Prize_Complete");
        }
        
        // Finds the first collection holding an item with this name; a prize in no collection
        // skips the row and shelf checks.
        var prizeCollection = prizeList.collections.Find(x => x.items.Exists(y => y.name == prizeKey));
        if(prizeCollection != null)
        {
            if(!IsCollectionComplete(prizeCollection))
                return;

            SingletonBehaviour<AccountManager>.Instance.SaveData.SetStat("Prize_Row_Fill", 1);
            Grid.achievementReporter.CheckStat("Prize_Row_Fill");

            if(prizeCollection.collectionName == "Letterblock")
            {
                SingletonBehaviour<AccountManager>.Instance.SaveData.SetStat("Prize_Blocks_Collected", 1);
                Grid.achievementReporter.CheckStat("Prize_Blocks_Collected");
            }

            var prizeShelf = prizeCollection.shelfNo;
            // If shelf 2 holds collections A, B and C and this prize completes A with B done but C
            // not, Prize_Row_Fill is set but the loop returns before Prize_Shelf_Fill.
            var relatedCollections = prizeList.collections.FindAll(x => x.shelfNo == prizeShelf && x.collectionName != prizeCollection.collectionName);
            foreach(var relatedCollection in relatedCollections)
            {
                if(!IsCollectionComplete(relatedCollection))
                    return;
            }

            SingletonBehaviour<AccountManager>.Instance.SaveData.SetStat("Prize_Shelf_Fill", 1);
            Grid.achievementReporter.CheckStat("Prize_Shelf_Fill");
        }
    }

    /// <summary>
    /// True only when the save has every item of the collection; an empty collection counts as
    /// complete.
    /// </summary>
    public bool IsCollectionComplete(PrizeCollectionData collectionData)
    {
        foreach(var item in collectionData.items)
        {
            if(!SingletonBehaviour<AccountManager>.Instance.SaveData.HasCollectedPrize(item.name))
            {
                return false;
            }
        }

        return true;
    }
}
