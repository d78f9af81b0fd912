// What several scenes build the same way: the coin panel that every scene with coins shows, and
// the effect of a prize won.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	static class Common
	{
		/// The coin panel, tagged "CoinPanel": the coin count, the time to the next free coin (hidden
		/// until the refill timer runs) and the buy button, which opens the shop through the scene's
		/// LoadShop (a PAGameScene pauses its game first; without one, the GameManager's).
		public static GameObject CoinPanel(GameObject parent, MonoBehaviour shop = null)
		{
			var go = Host.Build.UI("CoinPanel", parent);
			go.tag = "CoinPanel";
			var panel = go.Add<CoinPanel>();
			panel.coinCountText = Host.Build.Text("CoinCount", go, "0");
			if (shop == null)
				shop = GameObject.Find("_holder").GetComponent<GameManager>();
			panel.buyButton = Host.Build.Button("BuyCoinsButton", go, shop, "LoadShop");
			panel.bouncer = go.Add<JellyBouncer>();
			panel.coinTransfer = Host.Build.UI("CoinTransfer", go).transform;
			panel.bannerParent = (RectTransform)go.transform;

			var banner = Host.Build.UI("CoinBanner");
			var coinBanner = banner.Add<CoinBanner>();
			coinBanner.text = Host.Build.Text("BannerText", banner);
			coinBanner.animator = Host.Build.Animator(banner,
				("Spend", null, "DidFinishAnimation", 1f), ("Earn", null, "DidFinishAnimation", 1f),
				("SpendBig", null, "DidFinishAnimation", 1f), ("EarnBig", null, "DidFinishAnimation", 1f));
			panel.coinBannerPrefab = Host.Build.Prefab(banner);

			var timer = go.Add<CoinTimer>();
			timer.coinImage = Host.Build.Image("CoinImage", go);
			timer.timerPanel = Host.Build.UI("TimerPanel", go);
			timer.timerLabel = Host.Build.Text("CoinTimerLabel", timer.timerPanel);
			timer.timerText = Host.Build.Text("CoinTimerText", timer.timerPanel);
			timer.timerPanel.SetActive(false);
			panel.coinTimer = timer;
			return go;
		}

		/// The effect of a prize won: its clip starts on willShowPrizeEffect and ends with the
		/// DidFinishAnimation event.
		public static GameObject PrizeEffect()
		{
			var go = Host.Build.UI("PrizeEffect");
			var effect = go.Add<PrizeEffect>();
			effect.anim = Host.Build.Animator(go, ("willShowPrizeEffect", true, "DidFinishAnimation", 2f));
			effect.prizeParticlesSpawnPoint = go.transform;
			return Host.Build.Prefab(go);
		}
	}
}
