/*
 * Shows a RewardData as a sequence of RewardModal popups. ShowReward queues one pair per
 * rewardTable entry: the first uses primaryModalPrefab and the rest secondaryModalPrefab. ShowTop
 * then instantiates the front pair under modalHolder. Each modal's hide event destroys it and
 * shows the next until the queue is empty. As an ICurrencyCallback it counts the claims it spawns.
 * DidFinishEarn calls OnComplete and destroys itself when currentModal is null, the queue is empty
 * and claims is back at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardModalHandler : MonoBehaviour, ICurrencyCallback
{
    public GameObject modalHolder;
    public GameObject primaryModalPrefab;
    public GameObject secondaryModalPrefab;
    /// <summary>
    /// Pending modals, front first; ShowTop removes index 0 each time.
    /// </summary>
    List<RewardModalPair> rewardModals;

    public class RewardModalPair
    {
        public GameObject modalPrefab;
        public GameRewardDataPair rewardDataPair;

        public RewardModalPair(GameObject modalPrefab, GameRewardDataPair rewardDataPair)
        {
            this.modalPrefab = modalPrefab;
            this.rewardDataPair = rewardDataPair;
        }
    }

    RewardModal currentModal;

    RewardData rewardData;

    public System.Action OnComplete;

    private CoinPanel coinPanel;

    /// <summary>
    /// Raised in OnClaim for each coin or pup reward and lowered in DidFinishEarn. Completion needs
    /// it to be back at zero.
    /// </summary>
    private int claims = 0;

    void Start() {
        // The coin panel is looked up once by tag; if no object has the tag, coinPanel stays null.
        GameObject coinPanelGameObject = GameObject.FindWithTag("CoinPanel");
        if (coinPanelGameObject != null) {
            coinPanel = coinPanelGameObject.GetComponent<CoinPanel>();
        }
    }

    void Awake() {
        // Created in Awake so the list exists before any ShowReward call, even one made before
        // Start.
        rewardModals = new List<RewardModalPair>();
    }

    public void ShowReward(RewardData rewardData)
    {
        this.rewardData = rewardData;

        QueueRewards(rewardData);

        ShowTop();
    }

    void QueueRewards (RewardData rewardData)
    {
        // A new list replaces any modals still queued from an earlier call.
        rewardModals = new List<RewardModalPair>();

        foreach (KeyValuePair<string, GameRewardDataPair> pair in rewardData.rewardTable)
        {
            RewardModalPair modalPair;
            // Only the first entry enumerated gets the primary prefab: a table of three entries
            // gives primary, secondary, secondary.
            if (rewardModals.Count < 1)
            {
                modalPair = new RewardModalPair(primaryModalPrefab, pair.Value);
            } else
            {
                modalPair = new RewardModalPair(secondaryModalPrefab, pair.Value);
            }
            
            rewardModals.Add(modalPair);
        }
    }
    
    void ShowTop()
    {
        if (rewardModals.Count < 1)
        {
            return;
        }

        RewardModalPair modalPair = rewardModals[0];
        // The pair is removed before its modal is shown, so the check in the hide handler sees
        // only modals still waiting.
        rewardModals.RemoveAt(0);

        GameObject rewardObject = Instantiate(modalPair.modalPrefab);
        rewardObject.transform.SetParent(modalHolder.transform);

        RectTransform rewardItemRect = (RectTransform)rewardObject.transform;
        Vector2 anchoredPoint = rewardItemRect.anchoredPosition;
        // Keeps the x and y of the anchored position but places the modal at z = 0 under the
        // holder.
        rewardItemRect.anchoredPosition3D = new Vector3(anchoredPoint.x, anchoredPoint.y, 0);
        rewardItemRect.offsetMax = Vector2.zero;
        rewardItemRect.offsetMin = Vector2.zero;
        // Written after the offsets, so this size replaces the one the zero offsets gave.
        rewardItemRect.sizeDelta = new Vector2(440, 653.5f);

        currentModal = rewardObject.GetComponent<RewardModal>();

        if (currentModal != null)
        {
            // A multiplier of 1 shows the reward amount unchanged.
            currentModal.SetData(modalPair.rewardDataPair, 1);
            // Each modal gets its own lambda that destroys that modal's object and then shows the
            // next queued modal, so the sequence advances through hides. A prefab without a
            // RewardModal gets no handler, and the sequence stops there.
            currentModal.OnHideRewardModal += () => {
                Destroy(rewardObject);
                CheckQueuedModals();

            };
        }
    }

    void CheckQueuedModals()
    {
        if (rewardModals.Count > 0)
        {
            ShowTop();
        }
    }

    void OnClaim(GameRewardDataPair rewardDataPair)
    {
        // Coins match on the exact key. Powerups match any key starting with "pup", and their
        // gameReward must be a PowerupRewardData for the cast below.
        if (rewardDataPair.gameReward.key == "coins")
        {
            claims++;
            Vector3 inPos = currentModal.image.transform.position;
            CurrencyValueCount coinCount = PACurrencySpawner.CoinCountForValue(rewardDataPair.amount);
        }
        else if (rewardDataPair.gameReward.key.StartsWith("pup"))
        {
            claims++;
            Vector3 inPos = currentModal.image.transform.position;
            PowerupType type = ((PowerupRewardData)rewardDataPair.gameReward).powerupType;
            CurrencyValueCount coinCount = new CurrencyValueCount(rewardDataPair.amount, 1);
            // The spawn starts at the current modal's image and from the current powerup count,
            // and reports back to this handler through ICurrencyCallback.
            PACurrencySpawner.Instance.SpawnDaily(this, inPos, Grid.powerupManager.GetCount(type), coinCount, type.ToString());
        }
    }

    public void DidEarnCurrency(string type, float amount)
    {
        // Needs an exact "coins" match. The panel is looked up by tag on every call, and the float
        // amount is truncated to an int.
        if (type == "coins")
        {
            GameObject coinPanelGameObject = GameObject.FindWithTag("CoinPanel");
            if (coinPanelGameObject != null)
            {
                coinPanelGameObject.GetComponent<CoinPanel>().SetCoinCount((int)amount);
            }
        }
    }

    public void DidFinishEarn(string type)
    {
        claims--;
        // Completion is not checked while currentModal is set.
        if (currentModal != null)
        {
            return;
        }

        // OnComplete runs before Destroy, and Destroy removes the handler's whole GameObject.
        if (rewardModals.Count <= 0 && claims == 0)
        {

            //.......... Let our caller know.
            if (OnComplete != null)
            {
                OnComplete();
            }

            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Waits only when started with StartCoroutine. WaitForSeconds counts scaled time, so a time
    /// scale of 0 holds it indefinitely.
    /// </summary>
    public IEnumerator WaitThenDestroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        //.......... Let our caller know.
        if (OnComplete != null)
        {
            OnComplete();
        }
        Destroy(gameObject);
    }
}
