using System;
using System.Linq;
using System.Text.RegularExpressions;
using Lanretor.Util;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
	/// The rewards and the power-up stock, as RewardsManager and PowerupManager keep them in the save,
	/// and the modal queue that shows them; the reward jobs the menu and the shop reach: the welcome
	/// reward, the daily reward (doubled by an ad), the promos and the membership.
	public class RewardsTests
	{
		static PlayerData Save
		{
			get { return SingletonBehaviour<AccountManager>.Instance.SaveData; }
		}

		[Fact]
		public void AwardedCoinsAndPowerupsLandInTheSaveAndThePowerupStockIsSpent()
		{
			new Game().Do("wait 1");
			var reward = Grid.rewardsManager.GetRewardDataForKey("coins", 30);
			reward.AddGameReward(Grid.rewardsManager.GetRewardForPowerup(PowerupType.UC_Bomb), 2);
			int updates = 0;
			Grid.powerupManager.OnUpdatePowerup += (m, type) => updates++;

			Grid.rewardsManager.AwardRewards(reward);
			Grid.powerupManager.UsePowerup(PowerupType.UC_Bomb, 1);

			Assert.Equal(30, Save.Coins);
			Assert.Equal(1, Save.GetPowerUp(PowerupType.UC_Bomb));
			Assert.Equal(2, updates);
		}

		[Fact]
		public void ARewardIsClaimedOnceAndStaysClaimedInTheSave()
		{
			var first = new Game();
			first.Do("wait 1");
			Assert.False(Grid.rewardsManager.HasClaimedReward(RewardType.WatchAd));
			Grid.rewardsManager.ClaimReward(RewardType.WatchAd);
			first.Do("quit");

			new Game(first.DataDir, first.CloudDir).Do("wait 1");

			Assert.True(Grid.rewardsManager.HasClaimedReward(RewardType.WatchAd));
			Assert.False(Grid.rewardsManager.HasClaimedReward(RewardType.FacebookLogin));
		}

		[Fact]
		public void AModalGroupClosesWhenItsModalHidesAndTheNextQueuedGroupShows()
		{
			var game = new Game();
			game.Do("wait 1");
			Grid.rewardsManager.ClaimReward(RewardType.Initial_Reward);
			game.Do("wait 5", "click SettingsButton", "wait 1");
			Grid.modalManager.ShowModal(ModalGroupType.FacebookLogin);
			Assert.Contains("modal: Settings", game.Screen);

			game.Do("click SettingsCloseButton", "wait 1");

			Assert.Contains("modal: FacebookLogin", game.Screen);
		}

		/// A first start up to the welcome reward claimed (100 coins), quit.
		static Game Welcomed()
		{
			var g = Game.Started();
			g.Do("quit");
			return g;
		}

		/// A later start on the device of an earlier one, its save changed once loaded, up to the
		/// menu with its rewards.
		static Game NextStart(Game earlier, Action<PlayerData> edit = null)
		{
			var g = new Game(earlier.DataDir, earlier.CloudDir);
			g.Do("wait 0.1");
			if (edit != null)
				edit(Save);
			g.Do("wait 7");
			return g;
		}

		/// The amount that the reward modal shown says.
		static int Received(Game g)
		{
			return int.Parse(Regex.Match(g.Screen, @"PrizeMessage: You received (\d+) ").Groups[1].Value);
		}

		[Fact]
		public void TheWelcomeRewardCountsItsCoinsUpAndIsPaidOnceForAProfile()
		{
			var g = new Game();
			Assert.Contains("modal: InitialReward", g.Do("wait 6.5", "screen"));

			var counting = g.Do("click WelcomeConfirmButton", "wait 2.5", "screen");
			Assert.Contains(Regex.Matches(counting, @"CoinCount: (\d+)").Select(m => int.Parse(m.Groups[1].Value)), c => c > 0 && c < 100);
			Assert.Equal(0, Save.Coins);
			g.Do("wait 4");
			Assert.Equal(Grid.rewardsManager.initialCoinReward, Save.Coins);
			Assert.Contains("modal: none", g.Screen);

			// Back on the menu from a machine, it does not show again.
			Assert.Contains("modal: none", g.Do("click AlienWhackerButton", "wait 3", "click MenuButton", "wait 3", "screen"));
			Assert.Contains("scenes: 1 _MainMenu", g.Screen);
			Assert.Equal(100, Save.Coins);
		}

		[Fact]
		public void FromTheSecondStartTheDailyRewardPaysTheDayOnceAndAWatchedAdDoublesIt()
		{
			var g = NextStart(Welcomed());
			var daily = g.Screen;
			Assert.Contains("modal: DailyReward", daily);
			Assert.Single(Regex.Matches(daily, "Obtained: Earned"));
			Assert.Equal(30, UnityEngine.Object.FindObjectsOfType<CellItem>().Length);
			int coins = Received(g);
			Assert.InRange(coins, 10, 20);

			g.Do("click DailyPrizeWatchAdButton", "wait 1");
			Assert.Equal(2 * coins, Received(g));
			Assert.DoesNotContain("DailyPrizeWatchAdButton", g.Screen);
			g.Do("click DailyPrizeOkButton", "wait 6");
			Assert.Equal(100 + 2 * coins, Save.Coins);
			Assert.Equal(1, Save.DailiesEarned);
			Assert.Equal(DateTime.Today, Save.DailyRewardClaimDate.Date);
			Assert.Contains("modal: none", g.Screen);

			// Settings show the track with nothing more to earn today; closed, it leaves no hook that
			// would pay the next reward twice.
			var track = g.Do("click SettingsButton", "wait 0.5", "click DailyRewardsButton", "wait 2", "screen");
			Assert.Contains("modal: DailyReward", track);
			Assert.DoesNotContain("DailyPrizeMessage", track);
			g.Do("click DailyRewardCloseButton", "wait 0.5", "click ShopButton", "wait 0.5");
			Assert.Contains("modal: none", g.Screen);
			StoreStandIn.CompleteNextPurchase();
			g.Do("click CoinsBag", "wait 0.5", "click PurchasePrizeOkButton", "wait 6");
			Assert.Equal(1300 + 2 * coins, Save.Coins);
			Assert.Equal(1, Save.DailiesEarned);
		}

		/// A later start whose last daily claim was some days back with some days earned.
		static Game DailyAfter(Game earlier, int daysAgo, int earned)
		{
			return NextStart(earlier, d =>
			{
				d.DailyRewardClaimDate = DateTime.Now.AddDays(-daysAgo);
				d.DailiesEarned = earned;
			});
		}

		/// The day of the daily reward shown, 0 if none shows.
		static int DayShown(Game g)
		{
			return g.Screen.Contains("modal: DailyReward") ? Grid.dailyRewardManager.currentRewardDay : 0;
		}

		/// Taps OK on each reward the modal shows in turn, until none is left.
		static void TakeAll(Game g, string okButton)
		{
			for (int i = 0; i < 8 && g.Screen.Contains(okButton); i++)
				g.Do("click " + okButton, "wait 6");
		}

		[Fact]
		public void TheDailyDayGoesOnTheNextDayStartsOverAfterAMissedDayOrDayThirtyAndWaitsOnTheSameDay()
		{
			var first = Welcomed();
			Assert.Equal(0, DayShown(DailyAfter(first, 0, 3)));
			Assert.Equal(4, DayShown(DailyAfter(first, 1, 3)));
			Assert.Equal(1, DayShown(DailyAfter(first, 2, 3)));

			// Day 30 is the golden chest: it opens and pays its coins and power-ups, and the next day
			// is day 1 again.
			var g = DailyAfter(first, 1, 29);
			Assert.Equal(30, DayShown(g));
			Assert.Contains("You received 1 Golden Chest", g.Screen);
			g.Do("click DailyPrizeOkButton", "wait 2.5");
			Assert.Contains("You received 100 Coins", g.Screen);
			TakeAll(g, "DailyPrizeOkButton");
			Assert.Equal(200, Save.Coins);
			Assert.Equal(3, Enum.GetValues(typeof(PowerupType)).Cast<PowerupType>().Sum(t => Grid.powerupManager.GetCount(t)));
			Assert.Equal(0, Save.DailiesEarned);
			Assert.Contains("modal: none", g.Screen);
		}

		[Fact]
		public void AnAdPaysOnlyWhenItIsWatchedToTheEnd()
		{
			var g = NextStart(Welcomed());
			int coins = Received(g);

			// Closed early, or not there at all, the daily stays as it was.
			Vungle.WatchedToTheEnd = false;
			Assert.Contains("closed before the end", g.Do("click DailyPrizeWatchAdButton", "wait 1"));
			Assert.Equal(coins, Received(g));
			Vungle.AdAvailable = false;
			g.Do("click DailyPrizeWatchAdButton", "wait 1");
			Assert.Contains("AdFailedTitle: Video Unavailable", g.Screen);
			g.Do("click AdFailedOkButton", "wait 1");
			Assert.Equal(coins, Received(g));
			Assert.Contains("DailyPrizeWatchAdButton", g.Screen);
			g.Do("click DailyPrizeOkButton", "wait 6");
			Assert.Equal(100 + coins, Save.Coins);

			// The shop's watch-a-video promo pays for each video watched to the end, and only then.
			g.Do("click ShopButton", "wait 0.5");
			Vungle.AdAvailable = true;
			g.Do("click PromoWatchAd", "wait 1");
			Assert.Contains("modal: none", g.Screen);
			Vungle.WatchedToTheEnd = true;
			g.Do("click PromoWatchAd", "wait 1");
			Assert.Contains("PromoPrizeMessage: You received 20 Coins", g.Screen);
			g.Do("click PromoPrizeOkButton", "wait 6", "click PromoWatchAd", "wait 1", "click PromoPrizeOkButton", "wait 6");
			Assert.Equal(140 + coins, Save.Coins);
		}

		[Fact]
		public void APromoOpensItsLinkOnceAndPaysWhenTheGameComesBack()
		{
			var g = new Game();
			g.Do("wait 6.5", "click WelcomeConfirmButton", "wait 6", "click ShopButton", "wait 0.5");

			Assert.Contains("OpenURL https://example.com/freecoins", g.Do("click PromoLike", "wait 0.5"));
			Assert.Equal(RewardState.BeginClaim, Save.GetGameReward(RewardType.FreeCoins));
			Assert.Equal(100, Save.Coins);

			// Back in the game, its reward shows first, and the daily reward due after the pause
			// waits behind it.
			g.Do("pause", "wait 1", "resume", "wait 1");
			Assert.Contains("modal: PromoReward", g.Screen);
			Assert.Contains("PromoPrizeMessage: You received 100 Coins", g.Screen);
			g.Do("click PromoPrizeOkButton", "wait 6");
			Assert.Contains("modal: DailyReward", g.Screen);
			Assert.Equal(200, Save.Coins);
			Assert.True(Grid.rewardsManager.HasClaimedPromoType(PromoType.FreeCoins));
			Assert.DoesNotContain("PromoLike", g.Screen);
			Assert.Contains("PromoRate", g.Screen);

			TakeAll(g, "DailyPrizeOkButton");
			int coins = Save.Coins;
			Assert.DoesNotContain("PromoReward", g.Do("pause", "resume", "wait 1", "screen"));
			Assert.Equal(coins, Save.Coins);
		}

		[Fact]
		public void ABoughtMembershipIsSetAndSavedAndItsDailyRewardIsTakenOnceADay()
		{
			var g = new Game();
			g.Do("wait 6.5", "click WelcomeConfirmButton", "wait 6", "click ShopButton", "wait 0.5");
			StoreStandIn.CompleteNextPurchase();

			g.Do("click MembershipSilver", "wait 0.5");
			Assert.Contains("You received 1 Silver Chest", g.Screen);
			TakeAll(g, "PurchasePrizeOkButton");
			Assert.Contains("modal: none", g.Screen);
			var membership = Grid.rewardsManager.membershipManager;
			Assert.Equal(MembershipType.Silver, membership.PlayerMembership);
			Assert.Equal((int)MembershipType.Silver, Save.MembershipType);
			Assert.Equal(170, Save.Coins);

			// The badge on the menu leads to the shop.
			g.Do("click CloseShop", "wait 0.5");
			Assert.Contains("scenes: 1 _MainMenu, 7 Shop", g.Do("click MembershipBadge", "wait 0.5", "screen"));
			g.Do("click CloseShop", "wait 0.5");

			Assert.Contains("Unclaimed rewards: 1", g.Do("pause", "resume"));
			Assert.Contains("already claimed reward for today", g.Do("pause", "resume"));
			g.Do("quit");
			new Game(g.DataDir, g.CloudDir).Do("wait 0.1");
			Assert.Equal((int)MembershipType.Silver, Save.MembershipType);
		}
	}
}
