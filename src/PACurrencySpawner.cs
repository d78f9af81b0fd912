/*
 * Single-instance currency spawner that sends particle bursts from a start point to the coin
 * panel. CoinCountForValue splits an amount into a particle count and a per-particle step. The
 * spawn methods pack the key, count, start amount, skip count and an optional callback into burst
 * data for the base spawner.
 */
using UnityEngine;

public class PACurrencySpawner : CurrencySpawner {
    public static PACurrencySpawner instance;

    public static PACurrencySpawner Instance {
        get {
            return instance;
        }
        private set {
            instance = value;
        }
    }

    protected override void Awake() {
        // The first instance registers itself and runs the base setup. Any later one destroys its
        // own GameObject, so only the first is kept.
        if (Instance != null) {
            if (Instance != this) {
                Destroy(gameObject);
            }
        } else {
            Instance = this;
            base.Awake();
        }
    }

    public static CurrencyValueCount CoinCountForValue(int amount) {
        // Below 10, one particle per unit: 7 gives 7 particles of 1. Zero and negative amounts
        // also land here.
        if (amount < 10) {
            return new CurrencyValueCount(amount, 1);
        } else if(amount <= 500) {
            // Up to 500 uses 10 particles: 250 gives 10 particles of 25 each.
            int count = 10;
            float countStep = (float)amount / count;
            return new CurrencyValueCount(count, countStep);
        } else if(amount <= 1500) {
            // Up to 1500 uses 20 particles (1500 gives 20 of 75); above that 30, so 3000 gives 30
            // of 100.
            int count = 20;
            float countStep = (float)amount / count;
            return new CurrencyValueCount(count, countStep);
        } else {
            int count = 30;
            float countStep = (float)amount / count;
            return new CurrencyValueCount(count, countStep);
        }
    }

    private CoinPanel coinPanel;
    public CoinPanel CoinPanel
    {
        get
        {
            // Searched by tag on every read, so each spawn call looks through the scene; a missing
            // tagged object throws.
            coinPanel = GameObject.FindWithTag("CoinPanel").GetComponent<CoinPanel>();
            return coinPanel;
        }
    }

    public virtual void SpawnItem(Vector3 start, float startAmount, CurrencyValueCount cvc, string key, int skipCount = 0) {
        ICurrencyCallback icc = null;
        // Only the coins key gets the panel as callback; other keys get none but still fly to the
        // panel.
        if(key == "coins") {
            icc = CoinPanel;
        }

        Vector3 end = CoinPanel.transform.position;

        CurrencyBurstData cbd = new CurrencyBurstData(key, cvc);
        cbd.callback = icc;
        cbd.startAmount = startAmount;
        cbd.skipCount = skipCount;

        SpawnParticle(start, end, cbd);
    }

    public virtual void SpawnDaily(Vector3 start, float startAmount, CurrencyValueCount cvc, string key, int skipCount = 0) {
        ICurrencyCallback icc = null;
        if (key == "coins") {
            icc = CoinPanel;
        }

        Vector3 end = CoinPanel.transform.position;

        CurrencyBurstData cbd = new CurrencyBurstData(key, cvc);
        cbd.callback = icc;
        cbd.startAmount = startAmount;
        cbd.skipCount = skipCount;

        SpawnParticle(start, end, cbd);
    }

    /// <summary>
    /// The caller supplies the callback directly, so no key check is made.
    /// </summary>
    public virtual void SpawnDaily(ICurrencyCallback callback, Vector3 start, float startAmount, CurrencyValueCount cvc, string key, int skipCount = 0) {
        Vector3 end = CoinPanel.transform.position;

        CurrencyBurstData cbd = new CurrencyBurstData(key, cvc);
        cbd.callback = callback;
        cbd.startAmount = startAmount;
        cbd.skipCount = skipCount;

        SpawnParticle(start, end, cbd);
    }

	public void SpawnRewardParticle(Sprite particleSprite, ICurrencyCallback callback, Vector3 start, float startAmount, CurrencyValueCount cvc, string key, int skipCount = 0) {
		Vector3 end = CoinPanel.transform.position;

		CurrencyBurstData cbd = new CurrencyBurstData(key, cvc);
		cbd.callback = callback;
		cbd.startAmount = startAmount;
		cbd.skipCount = skipCount;

		// Uses the sprite overload so the burst shows the given reward sprite.
		SpawnParticle(particleSprite, cbd, start, end);
	}
}
