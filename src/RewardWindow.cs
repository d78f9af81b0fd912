/*
 * Turns one RewardData into a queue of RewardItemDialog screens shown one at a time. Show enqueues
 * at most one chest entry, then at most one coin entry, then every powerup entry; each button text
 * counts the dialogs still to follow. ShowTop pops the front item and ShowDialog builds and wires
 * its dialog. Finishing a dialog calls DidPress, which destroys it and shows the next; after the
 * last one, completionCallback runs. Claims on powerup dialogs spawn currency through
 * currencyCallback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RewardWindow : MonoBehaviour
{
    public string prefix = "You got";
    public string suffix = "Keep playing for more cool rewards!";

    public Vector3 lastPosition;

    public GameObject rewardChestDialog;
    ShopItem shopItem;
    RewardData data;
    bool chestMode;
    List<RewardItemData> rewardQueue;

    public ICurrencyCallback currencyCallback;

    RewardItemDialog lastDialog;

    public ItemPairList pairList;

    public System.Action<RewardData> completionCallback;

    public void Show (RewardData data)
    {
        this.data = data;
        rewardQueue = new List<RewardItemData>();

        // count starts at the table size and drops by one per handled entry, so it tracks how many
        // dialogs are still to come. Example: chest, coins and two pup keys give 4, then 3 after
        // the chest, 2 for coins ("2 More!"), 1 for the first pup ("1 More!") and 0 for the last
        // ("Enjoy!"). Keys that match no pattern stay in count.
        int count = data.rewardTable.Count;

        if (count < 1)
        {
            // An empty table reports completion at once. Show still runs on, but with nothing
            // enqueued ShowTop shows nothing.
            completionCallback(data);
        }

        // FirstOrDefault on key/value pairs yields a default pair whose Key is null; that null Key
        // is how a missing chest is detected.
        KeyValuePair<string, GameRewardDataPair> chest = data.rewardTable.Where(x => x.Key.StartsWith("chest")).FirstOrDefault();
        if (chest.Key != null)
        {
            GameRewardDataPair dataPair = chest.Value;
            GameRewardData rewardData = dataPair.gameReward;
            // The collect type and count default to Chest and 0, which makes this a chest dialog
            // in ShowDialog.
            Enqueue(rewardData.rewardSprite, "Awesome", prefix + "\na " + rewardData.rewardName + "!\n" + suffix, "Open!");

            count--;
        }


        KeyValuePair<string, GameRewardDataPair> coins = data.rewardTable.Where(x => x.Key.Contains("coins")).FirstOrDefault();
        if (coins.Key != null )
        {
            GameRewardDataPair dataPair = coins.Value;
            // count is lowered for this entry even when zero coins show no dialog.
            count--;
            if (dataPair.amount > 0)
            {
                GameRewardData rewardData = dataPair.gameReward;
                Enqueue(rewardData.rewardSprite, "Awesome", prefix + "\n" + dataPair.amount + " coins\n", GetButtonText(count), CollectType.Coin, dataPair.amount);
            }
        }

        IEnumerable<KeyValuePair<string, GameRewardDataPair>> powerups = data.rewardTable.Where(x => x.Key.StartsWith("pup"));
        foreach (KeyValuePair<string, GameRewardDataPair> pair in powerups)
        {
            if (pair.Key != null)
            {
                GameRewardDataPair dataPair = pair.Value;
                PowerupRewardData rewardData = (PowerupRewardData)dataPair.gameReward;
                // PowerupType is cast to CollectType by numeric value and DidClaim casts it back,
                // so the values of the two enums must line up. --count runs before the button text
                // is built.
                Enqueue(rewardData.rewardSprite, "Awesome", prefix + "\n" + dataPair.amount + " " + rewardData.rewardName + "\n", GetButtonText(--count), (CollectType)rewardData.powerupType, dataPair.amount);
            }
        }

        ShowTop();
    }

    public string GetButtonText(int count)
    {
        if (count > 0)
        {
            return(count + " More!");
        }
        return("Enjoy!");
    }

    public void Enqueue(Sprite sprite, string titleText, string bodyText, string buttonText, CollectType type= CollectType.Chest, int count = 0)
    {
        RewardItemData data = new RewardItemData();
        data.sprite = sprite;
        data.titleText = titleText;
        data.bodyText = bodyText;
        data.buttonText = buttonText;
        data.type = type;
        data.count = count;

        rewardQueue.Add(data);
    }

    public void ShowTop()
    {
        if (rewardQueue.Count > 0)
        {
            RewardItemData itemData = rewardQueue[0];
            // Remove drops the first reference equal to itemData, which is the item just read from
            // index 0.
            rewardQueue.Remove(itemData);
            ShowDialog(itemData);
        }


    }

    public void ShowDialog(RewardItemData data)
    {
        this.lastDialog = Instantiate(rewardChestDialog).GetComponent<RewardItemDialog>();
        // The dialog is parented first; then scale, offsets, z and rotation are reset so the
        // prefab's stored layout values are replaced under this window.
        this.lastDialog.transform.SetParent(this.transform);


        RectTransform dialogRect = (RectTransform)this.lastDialog.transform;
        dialogRect.localScale = Vector3.one;

        dialogRect.offsetMax = Vector2.zero;
        dialogRect.offsetMin = Vector2.zero;

        // Finishing the dialog calls DidPress and claiming calls DidClaim.
        lastDialog.didFinish += DidPress;
        lastDialog.didClaim += DidClaim;

        Vector2 anchoredPoint = dialogRect.anchoredPosition;
        dialogRect.anchoredPosition3D = new Vector3(anchoredPoint.x, anchoredPoint.y, 0);
        dialogRect.localRotation = Quaternion.identity;

        dialogRect.localScale = Vector3.one;

        // Chest dialogs play the open animation on their button instead of the plain hide.
        lastDialog.isChest = data.type == CollectType.Chest;
        lastDialog.SetData(data);

    }

    public void DidClaim(RewardItemData itemData)
    {
        if (itemData.type == CollectType.Coin)
        {
            Vector3 inPos = lastDialog.image.transform.position;
            CurrencyValueCount coinCount = PACurrencySpawner.CoinCountForValue(itemData.count);
        }
        else if (itemData.type != CollectType.Chest)
        {
            // Every item that is neither a coin nor a chest is treated as a powerup.
            // currencyCallback is passed straight to the spawner, so the owner must set it.
            Vector3 inPos = lastDialog.image.transform.position;
            PowerupType type = (PowerupType)itemData.type;
            CurrencyValueCount coinCount = new CurrencyValueCount(itemData.count, 1);
            PACurrencySpawner.Instance.SpawnDaily(currencyCallback, inPos, Grid.powerupManager.GetCount(type), coinCount, type.ToString());
        }
    }

    public void DidAnimateDone()
    {
        
    }

    public void DidPress()
    {
        if (rewardQueue.Count > 0)
        {
            // The finished dialog is destroyed only when another follows. After the last one, the
            // callback runs and that dialog's object stays.
            Destroy(lastDialog.gameObject);
            ShowTop();
        } else
        {
            completionCallback(data);
        }
    }
}
