/*
 * Runs the coin-splash reward for one reward pair. SetStartingCoins shows and stores the starting
 * count, and SetReward stores the pair and re-arms the trigger. TriggerReward plays a sound and
 * has PACurrencySpawner fly particles from spawnPoint, with this object as the ICurrencyCallback.
 * As currency lands, DidEarnCurrency updates the panel; DidFinishEarn refreshes the coin manager
 * and raises didCompleteAnim a second later.
 */
using UnityEngine;
using UnityEngine.Events;

public class ParticleRewarder : MonoBehaviour, ICurrencyCallback
{

    public Transform spawnPoint;
    public CoinPanel panel;

    public UnityEvent didCompleteAnim;

    public bool isTriggered;

    int startingCoins;

    GameRewardDataPair rewardDataPair;
    // Use this for initialization
    void Start()
    {
        
    }

    public void SetStartingCoins(int amount) {
        panel.SetCoinCount(amount);
        startingCoins = amount;
    }

    public void SetReward(GameRewardDataPair rewardDataPair) {
        this.isTriggered = false;
        this.rewardDataPair = rewardDataPair;
    }

    public void TriggerReward()
    {
        // The flag makes repeat calls do nothing until SetReward clears it again.
        if (!this.isTriggered)
        {
            this.isTriggered = true;
            Vector3 point = spawnPoint.position;
            Grid.soundManager.PlaySingleAtPoint("cp_coin_splash", spawnPoint.position);
            CurrencyValueCount coinCount = PACurrencySpawner.CoinCountForValue(rewardDataPair.amount);

            PACurrencySpawner.Instance.SpawnRewardParticle(rewardDataPair.gameReward.rewardParticleSprite, this, point, startingCoins, coinCount, rewardDataPair.gameReward.key);
        }
    }

    public void DidEarnCurrency(string type, float amount)
    {
        if (type.Contains("coins") && panel != null)
        {
            panel.SetCoinCount((int)amount);
        }
    }

    public void DidFinishEarn(string type)
    {
        if (gameObject != null)
        {

            // Invoke finds the method by its name, so renaming DelayedDidComplete silently stops
            // didCompleteAnim.
            Invoke("DelayedDidComplete", 1f);
            Grid.coinManager.UpdateCoins();
        }
    }

    void DelayedDidComplete()
    {
        didCompleteAnim.Invoke();
    }
}
