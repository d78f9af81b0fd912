/*
 * Runs the bonus round of the hoop game. ActivateBonusRound switches ball spawning to prize balls
 * and fills the HUD, GivePrize draws a weighted random prize into the activePrizes queue, and
 * Update shows the head of that queue whenever no prize is on display. Update ends the round when
 * the ball list empties. Showing a prize pays coins and spawns a spinning copy plus an effect;
 * after prizeDuration it removes both, ends the round and drops anything still queued. A pause
 * cuts the display short through StopPrize.
 */
using DG.Tweening;
using Lanretor.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusManager : MonoBehaviour
{
    private enum PrizeType { SingleCoin, CoinBundle, PrizeToy }

    public HoopMachine machine;
    public BallManager ballManager;
    public HoopGameManager gameManager;
    public PrizeItemData prizeData;

    public Text scoreText;
    public Text timerText;
    public Text levelText;
    public Text targetNextText;
    public Text roundScoreText;

    public Transform prizeContainer;
    public GameObject prizePrefab;
    public Transform spawnPoint;

    public float prizeDuration = 5.0f;

    /// <summary>
    /// _isShowing stops Update from starting a second prize while one is on display; StopPrize and
    /// the end of ShowPrizeRoutine clear it.
    /// </summary>
    private bool _isStarted, _isActivated, _isShowing, _hasfinished;

    /// <summary>
    /// Queue of prizes waiting to be shown; only the element at index 0 is ever shown, and ending
    /// the round clears it.
    /// </summary>
    private List<PrizeItem> activePrizes;

    private PrizeItem _currentPrizeShown;

    public bool IsActivated { get { return _isActivated; } }
    public bool IsStarted { get { return _isStarted; } set { _isStarted = value; } }

    Coroutine prizeRoutine;
    GameObject prizeObject;
    GameObject prizeEffectObject;

    void Start()
    {
        activePrizes = new List<PrizeItem>();

        // Pausing the machine calls StopPrize, so a prize display in progress stops before its
        // coroutine reaches EndBonusRound.
        machine.OnPauseGame += StopPrize;
    }

    void Update()
    {
        if (!machine.IsStarted)
            return;

        if (!IsActivated)
        {
            return;
        }
        if (!_isShowing && activePrizes.Count > 0)
        {
            ShowPrize(activePrizes[0]);
        }

        // With no balls left the round ends at once, even if prizes are still queued.
        if (ballManager.balls.Count <= 0)
        {
            EndBonusRound();
        }
    }

    public void EndBonusRound()
    {
        activePrizes.Clear();

        DeactivateBonusRound();
    }

    public void SetText()
    {
        timerText.text = "--";
        targetNextText.text = "--";
        roundScoreText.text = "--";
        levelText.text = "BONUS TIME";
    }

    public void GivePrize()
    {
        var data = gameManager.GetCurrentLevelData;

        // The three weights need not sum to one; dividing each by their total turns them into
        // fractions of one.
        var total = data.singleCoinChance + data.coinBundleChance + data.prizeChance;

        var randomValue = Random.value;

        var sum = 0f;

        var normalizedChance = new float[]{

        data.singleCoinChance / total,
        data.coinBundleChance / total,
        data.prizeChance      / total
    };

        // Walks the cumulative intervals [sum, nextSum). For example, weights 50, 30 and 20 give
        // 0.5, 0.3 and 0.2, and a roll of 0.65 misses [0, 0.5) but falls in [0.5, 0.8), so index
        // 1, CoinBundle, is chosen. The index is cast straight to PrizeType, so the array order
        // must match the enum order.
        for (int i = 0; i < normalizedChance.Length; i++)
        {
            var chance = normalizedChance[i];

            var nextSum = sum + chance;

            // The last upper bound is pinned to 1 so float rounding in the fractions cannot leave
            // a gap at the top of the range.
            if (i == normalizedChance.Length - 1)
                nextSum = 1.0f;

            if (randomValue >= sum && randomValue < nextSum)
            {
                SelectPrize((PrizeType)i);

                break;
            }

            sum = nextSum;
        }
    }

    void SelectPrize(PrizeType item)
    {
        var itemToAdd = new PrizeItem();

        switch (item)
        {
            case PrizeType.SingleCoin:
            case PrizeType.CoinBundle:

                if (item == PrizeType.SingleCoin)
                {
                    itemToAdd = prizeData.itemList.Find(x => x.key == "Coin");
                }
                else if (item == PrizeType.CoinBundle)
                {
                    itemToAdd = prizeData.itemList.Find(x => x.key == "CoinStack");
                }
                Debug.Log("Adding Coin.");

                break;

            case PrizeType.PrizeToy:

                // Integer Random.Range excludes its maximum, so this picks from index 2 up to the
                // last entry and never picks the first two list entries.
                itemToAdd = prizeData.itemList[Random.Range(2, prizeData.itemList.Count)];
                Debug.Log("Adding Prize Toy.");
                break;
        }

        activePrizes.Add(itemToAdd);
    }

    public void ShowPrize(PrizeItem prize)
    {
        _isShowing = true;

        int value = prize.value;

        if (prize.isPrize)
        {
            // This check runs before CollectPrize records the key, so a toy's first win pays its
            // own value and each repeat pays the duplicate reward instead.
            if (AccountManager.Instance.SaveData.HasCollectedPrize(prize.key))
            {
                value = Grid.rewardsManager.duplicatePrizeReward;
            }
            Grid.prizeManager.CollectPrize(prize.key, "hoop_hero");
        }

        // A value of zero or less skips both the coin animation and the coin credit.
        if (value > 0)
        {
            PACurrencySpawner.Instance.SpawnDaily(prizeContainer.position, Grid.coinManager.Coins, new CurrencyValueCount(value, 1), "coins");

            Grid.coinManager.AddCoin(value, false);
        }

        _currentPrizeShown = prize;

        prizeRoutine = StartCoroutine(ShowPrizeRoutine(prize));
    }

    public void StopPrize()
    {
        if (prizeRoutine != null)
            StopCoroutine(prizeRoutine);

        if (prizeObject != null)
            Destroy(prizeObject);

        if (prizeEffectObject != null)
            Destroy(prizeEffectObject);

        // Dropping the interrupted prize from the queue keeps Update from showing it again once
        // _isShowing is cleared.
        if (activePrizes.Contains(_currentPrizeShown))
        {
            activePrizes.Remove(_currentPrizeShown);
        }

        _isShowing = false;
    }

    IEnumerator ShowPrizeRoutine(PrizeItem prize)
    {
        prizeObject = GameObject.Instantiate(prize.itemObject.gameObject);
        prizeObject.transform.parent = prizeContainer;
        prizeObject.transform.localPosition = Vector3.zero;
        prizeObject.transform.localRotation = prizeObject.transform.rotation;

        var rb = prizeObject.GetComponent<Rigidbody>();
        // The copy is made kinematic so physics does not move it while RotateBody spins it in
        // place at 50 around the up axis.
        rb.isKinematic = true;

        var rotator = prizeObject.AddComponent<RotateBody>();
        rotator.rotationSpeed = 50;
        rotator.rotationAxis = Vector3.up;

        ShowPrizeEffect();

        yield return new WaitForSeconds(prizeDuration);

        Destroy(prizeObject);
        Destroy(prizeEffectObject);

        activePrizes.Remove(prize);

        _isShowing = false;

        // The round finishes once a display runs its full duration, and EndBonusRound discards any
        // prizes still queued.
        EndBonusRound();
    }

    void ShowPrizeEffect()
    {
        prizeEffectObject = GameObject.Instantiate(prizePrefab);
        prizeEffectObject.transform.position = spawnPoint.position;
        prizeEffectObject.transform.rotation = spawnPoint.rotation;

        prizeEffectObject.transform.SetParent(spawnPoint);
    }

    public void ActivateBonusRound()
    {
        _isActivated = true;

        SetText();

        ballManager.CountBeforeDestroyed = 3;
        ballManager.TypeToSpawn = BallType.Prize;
        // _isActivated was just set to true, so this turns spawn-on-destroy off for the bonus
        // round; DeactivateBonusRound runs the same expression after clearing the flag, which
        // turns it back on.
        ballManager.CanSpawnOnDestroy = !_isActivated;

        AccountManager.Instance.SaveData.IncrementStat("Bonus_Round_Played", 1);

        Grid.achievementReporter.CheckStat("Bonus_Round_Played");
    }

    void DeactivateBonusRound()
    {
        _isActivated = false;
        IsStarted = false;

        ballManager.TypeToSpawn = BallType.Regular;
        ballManager.CanSpawnOnDestroy = !_isActivated;

        // Nothing in this class sets HasFinished back to false.
        HasFinished = true;
    }

    public bool HasFinished { get { return _hasfinished; } set { _hasfinished = value; } }
}
