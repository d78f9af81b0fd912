/*
 * Awards and displays a bonus prize. SelectPrize asks the prize manager for an item. For a real
 * prize, it records the collection and pays the duplicate reward instead of the item's value when
 * the key was already collected. It then spawns coin visuals and adds coins when the value is
 * positive. ShowPrize starts a routine that places a spinning copy of the prize and an effect,
 * waits prizeDuration, destroys both and fires OnEndShowPrizeEvent; StopPrize cuts this short and
 * cleans up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class PrizeHandler : MonoBehaviour
{
    [System.Serializable]
    public class PrizeHandleEvent : UnityEvent
    {

    }

    public PrizeHandleEvent OnEndShowPrizeEvent;

    public WhackamolePrizeManager prizeManager;
    public Transform prizeContainer;
    public GameObject prizePrefab;
    public Transform spawnPoint;
    public Whackamole machine;
    public Life life;
    public AudioSource audioSource;

    private Coroutine prizeRoutine;

    private GameObject prizeObject;
    private GameObject prizeEffectObject;

    public float prizeDuration = 5f;

    public void SelectPrize()
    {
        PrizeItem prize = prizeManager.SelectPrize();

        // check if it's coin or prize
        int value = prize.value;
        if (prize.isPrize)
        {
            // The collected check runs before CollectPrize records this win.
            if (Lanretor.Util.SingletonBehaviour<AccountManager>.Instance.SaveData.HasCollectedPrize(prize.key))
            {
                value = Grid.rewardsManager.duplicatePrizeReward;
            }
            Grid.prizeManager.CollectPrize(prize.key, "alien_whacker");
        }

        // Zero or negative values skip both the coin animation and the coin grant.
        if (value > 0)
        {
            PACurrencySpawner.Instance.SpawnDaily(prizeContainer.position, Grid.coinManager.Coins, new CurrencyValueCount(value, 1), "coins");
            Grid.coinManager.AddCoin(value, false);   
        }

        // The bonus sound plays on every selection, whatever the value.
        Grid.soundManager.PlaySingle(audioSource, "aw_bonus_coin", 1f);

        ShowPrize(prize);
    }

    public void ShowPrize(PrizeItem prize)
    {
        prizeRoutine = StartCoroutine(ShowPrizeRoutine(prize));
    }

    public void StopPrize()
    {
        if (prizeRoutine != null)
        {
            // Stopping the routine also skips its call to OnEndShowPrizeEvent.
            StopCoroutine(prizeRoutine);
        }
        if (prizeObject != null)
        {
            Destroy(prizeObject);
        }
        if (prizeEffectObject != null)
        {
            Destroy(prizeEffectObject);
        }
    }

    IEnumerator ShowPrizeRoutine(PrizeItem prize)
    {
        prizeObject = GameObject.Instantiate<GameObject>(prize.itemObject.gameObject);
        prizeObject.transform.parent = prizeContainer;
        prizeObject.transform.localPosition = Vector3.zero;
        // Assigning the parent keeps the copy's world rotation, which is the prefab's rotation,
        // and this line reuses that rotation as the rotation relative to the container.
        prizeObject.transform.localRotation = prizeObject.transform.rotation;
        Rigidbody rb = prizeObject.GetComponent<Rigidbody>();
        // Making the body kinematic keeps physics from moving the prize while RotateBody spins it;
        // the prefab must have a Rigidbody.
        rb.isKinematic = true;
        RotateBody rotator = prizeObject.AddComponent<RotateBody>();
        rotator.rotationSpeed = 50f;
        // The added RotateBody keeps its default space, Space.World, so the prize turns about the
        // world up axis at 50 degrees per second.
        rotator.rotationAxis = Vector3.up;
        
        ShowPrizeEffect();

        yield return new WaitForSeconds(prizeDuration);

        Destroy(prizeObject);
        Destroy(prizeEffectObject);

        OnEndShowPrizeEvent.Invoke();
    }

    void ShowPrizeEffect()
    {
        prizeEffectObject = Instantiate<GameObject>(prizePrefab);
        prizeEffectObject.transform.position = spawnPoint.position;
        prizeEffectObject.transform.rotation = spawnPoint.rotation;
        // SetParent after placing keeps the world pose, so the effect sits exactly on the spawn
        // point and then moves with it.
        prizeEffectObject.transform.SetParent(spawnPoint);
    }
}
