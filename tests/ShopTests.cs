/*
 * Opens the shop from the menu or from a machine through Game.Do taps, then checks the loaded
 * scenes, the save's coins and the power-up counts after coin and real-money purchases. InShop and
 * InWhacker give each test a freshly started game holding the welcome 100 coins, and every
 * expected number is worked from that. A real-money buy pays only when
 * StoreStandIn.CompleteNextPurchase is called before the tap. Powerups sums the count of every
 * PowerupType, so a grant of mixed types can be checked as one total.
 */
using System.IO;
using System.Linq;
using Lanretor.Util;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
	/// The shop (scene 7, on top of the menu) and its purchases: power-ups for coins, real-money items
	/// through the store stand-in, which answers unpaid unless a test pays the next purchase.
	public class ShopTests
	{
		static PlayerData Save
		{
			get { return SingletonBehaviour<AccountManager>.Instance.SaveData; }
		}

		static int Powerups
		{
			get { return System.Enum.GetValues(typeof(PowerupType)).Cast<PowerupType>().Sum(t => Grid.powerupManager.GetCount(t)); }
		}

		/// A first start with the welcome reward claimed (100 coins), then the menu's shop entry.
		static Game InShop()
		{
			var g = Game.Started();
			g.Do("click ShopButton", "wait 0.5");
			return g;
		}

		[Fact]
		public void TheMenuOpensTheShopOnItsTabsAndClosingUnloadsItAndSaves()
		{
			var g = InShop();
			var coinsTab = g.Screen;
			g.Do("click TabPowerups", "wait 0.1");
			var powerupsTab = g.Screen;
			// The save file is deleted before closing, so finding it again proves the close wrote
			// it.
			File.Delete(Path.Combine(g.DataDir, "save0.dat"));

			g.Do("click CloseShop", "wait 0.1");

			// The shop loads as scene 7 beside the menu rather than replacing it.
			Assert.Contains("scenes: 1 _MainMenu, 7 Shop", coinsTab);
			foreach (var row in new[] { "Header: Special Bundle", "BundleStarter", "CoinsHandful", "ChestGolden", "MembershipSilver", "PromoWatchAd" })
				Assert.Contains(row, coinsTab);
			Assert.DoesNotContain("PowerupMagnet", coinsTab);
			Assert.Contains("Header: UFO Catcher", powerupsTab);
			Assert.Contains("PowerupBigHoop", powerupsTab);
			Assert.DoesNotContain("CoinsHandful", powerupsTab);
			// After the close only the menu scene is left.
			Assert.Contains("scenes: 1 _MainMenu\n", g.Screen);
			Assert.True(File.Exists(Path.Combine(g.DataDir, "save0.dat")));
			// The shop loads again after being unloaded.
			Assert.Contains("scenes: 1 _MainMenu, 7 Shop", g.Do("click BuyCoinsButton", "wait 0.1", "screen"));
		}

		[Fact]
		public void TheBackKeyOverAMachinesShopClosesOnlyThatShopAfterAnEarlierShopWasClosedByItsButton()
		{
			var g = InShop();
			// The first shop closes by its button, then a machine is entered and its own shop
			// opened.
			g.Do("click CloseShop", "wait 0.1", "click CoinPusherButton", "wait 3", "click BuyCoinsButton", "wait 1");
			// The back key removes scene 7 but leaves the machine's scene.
			Assert.Contains("scenes: 3 CoinPusher\n", g.Do("key back", "wait 3", "screen"));
		}

		[Fact]
		public void PowerupsBoughtWithCoinsCostTheUnitPriceTimesTheQuantity()
		{
			var g = InShop();
			// One Add press raises the quantity to x2.
			g.Do("click TabPowerups", "wait 0.1", "click PowerupMagnet", "wait 0.5", "click PowerupInfoModalAddButton");
			var info = g.Screen;

			g.Do("click PowerupInfoModalBuyButton", "wait 3");

			// Two magnets cost 100, all of the welcome coins, so coins end at 0 and the owned
			// count reads 2.
			Assert.Contains("PowerupInfoModalQty: x2", info);
			Assert.Contains("PowerupInfoModalCost: 100", info);
			Assert.Equal(0, Save.Coins);
			Assert.Equal(2, Grid.powerupManager.GetCount(PowerupType.UC_Magnet));
			Assert.Contains("OwnedQty: 2", g.Screen);
			Assert.Contains("modal: none", g.Screen);
		}

		[Fact]
		public void TooFewCoinsForTheQuantityBuyNothingAndTheFailedModalOffersAnAdThatPays()
		{
			var g = InShop();
			// Two Add presses make three magnets at 150, more than the 100 held.
			g.Do("click TabPowerups", "wait 0.1", "click PowerupMagnet", "wait 0.5",
				"click PowerupInfoModalAddButton", "click PowerupInfoModalAddButton", "click PowerupInfoModalBuyButton", "wait 0.5");

			Assert.Contains("PowerupFailedTitle: Need More Coins!", g.Screen);
			Assert.Equal(100, Save.Coins);
			Assert.Equal(0, Grid.powerupManager.GetCount(PowerupType.UC_Magnet));
			// Closed and met again before its hide clip ends, it stays shown.
			g.Do("click PowerupFailedCloseButton", "wait 0.1", "click PowerupInfoModalAddButton", "click PowerupInfoModalAddButton",
				"click PowerupInfoModalBuyButton", "wait 0.5");
			Assert.Contains("PowerupFailedTitle: Need More Coins!", g.Screen);

			// The ad pays 20 coins, from 100 to 120, and buys nothing by itself.
			g.Do("click PowerupFailedWatchAdButton", "wait 6");

			Assert.Equal(120, Save.Coins);
			Assert.Equal(0, Grid.powerupManager.GetCount(PowerupType.UC_Magnet));
		}

		[Fact]
		public void AnUnpaidPurchaseShowsTheFailedModalAndGrantsNothing()
		{
			// A payment left unused by an earlier start does not carry into this one.
			StoreStandIn.CompleteNextPurchase();
			var g = InShop();

			var output = g.Do("click CoinsBag", "wait 0.5");

			// The output names the decline reason; the save keeps 100 coins and no in-app flag.
			Assert.Contains("declined: unpaid", output);
			Assert.Contains("PurchaseFailedText", g.Screen);
			Assert.Equal(100, Save.Coins);
			Assert.False(Save.HasPurchasedInApp);
			g.Do("click PurchaseFailedOkButton", "wait 0.5");
			Assert.Contains("modal: none", g.Screen);
		}

		[Fact]
		public void ACompletedPurchaseGrantsTheItemFoundByItsStoreCodeOnceAndSyncs()
		{
			var g = InShop();
			// Paying is set after the shop opens, so it reaches this start's store.
			StoreStandIn.CompleteNextPurchase();

			var output = g.Do("click CoinsBag", "wait 0.5");

			// The bag holds 1200 coins: 100 + 1200 = 1300, and the purchase uploads the save.
			Assert.Equal(1300, Save.Coins);
			Assert.True(Save.HasPurchasedInApp);
			Assert.Contains("Uploaded the data", output);
			Assert.Contains("PurchasePrizeMessage: You received 1200 Coins", g.Screen);
			g.Do("click PurchasePrizeOkButton", "wait 6");
			Assert.Contains("modal: none", g.Screen);
			Assert.Equal(1300, Save.Coins);
			// A second tap without paying again adds nothing.
			g.Do("click CoinsBag", "wait 0.5");
			Assert.Equal(1300, Save.Coins);
		}

		[Fact]
		public void AChestAMembershipAndABundleGrantWhatTheyHold()
		{
			var g = InShop();

			StoreStandIn.CompleteNextPurchase();
			g.Do("click ChestBronze", "wait 0.5");
			// The bronze chest gives 300 coins and 3 power-ups: 100 becomes 400.
			Assert.Equal(400, Save.Coins);
			Assert.Equal(3, Powerups);

			// A membership holds its coins and its chest, as the reward list says.
			var rewards = Grid.rewardsManager.rewardList;
			var bronze = rewards.membershipRewardList.Find(m => m.membershipType == MembershipType.Bronze);
			// The chest is found by the type the membership names, so the expected totals come
			// from the reward list rather than fixed numbers.
			var chest = rewards.chestRewardList.Find(c => c.chestType == bronze.chestType);
			StoreStandIn.CompleteNextPurchase();
			g.Do("click MembershipBronze", "wait 0.5");
			Assert.Equal((int)MembershipType.Bronze, Save.MembershipType);
			Assert.Equal(400 + bronze.noOfCoins + chest.noOfCoins, Save.Coins);
			Assert.Equal(3 + chest.noOfPowerups, Powerups);

			int coins = Save.Coins, powerups = Powerups;
			StoreStandIn.CompleteNextPurchase();
			g.Do("click BundleStarter", "wait 0.5");
			// The starter bundle adds 1200 coins and 4 power-ups on top of what the earlier buys
			// left.
			Assert.Equal(coins + 1200, Save.Coins);
			Assert.Equal(powerups + 4, Powerups);
		}

		/// The alien whacker (it pauses under the shop) entered from the menu after the welcome reward.
		static Game InWhacker()
		{
			var g = Game.Started();
			g.Do("click AlienWhackerButton", "wait 3");
			return g;
		}

		[Fact]
		public void AMachinePausesUnderTheShopAndGoesOnWhenItCloses()
		{
			var g = InWhacker();
			var machine = UnityEngine.Object.FindObjectOfType<Whackamole>();
			// The machine runs for 3.1 s before the shop opens over it.
			g.Do("click StartButton", "wait 3.1", "click BuyCoinsButton", "wait 0.5");

			Assert.Contains("scenes: 4 AlienWhacker, 7 Shop", g.Screen);
			Assert.True(machine.IsPaused);

			// After the close the machine scene is left alone and the game is started again.
			g.Do("click CloseShop", "wait 3.5");

			Assert.Contains("scenes: 4 AlienWhacker\n", g.Screen);
			Assert.True(machine.IsStarted);
		}

		/// The warnings a machine shows when its coins or a power-up run out: the power-up one sells
		/// the missing power-up in place, both lead to the shop.
		[Fact]
		public void TheNoCoinsAndNoPowerupsWarningsLeadToTheShopOrSellInPlace()
		{
			var g = InWhacker();
			// Zero coins make Start show the no-coins warning instead of starting.
			Grid.coinManager.SetCoin(0);
			g.Do("click StartButton", "wait 0.5");
			Assert.Contains("modal: NoCoinsWarning", g.Screen);
			// The warning's shop button opens the shop and closes the warning.
			Assert.Contains("scenes: 4 AlienWhacker, 7 Shop", g.Do("click NoCoinsShopButton", "wait 0.5", "screen"));
			Assert.Contains("modal: none", g.Screen);
			g.Do("click CloseShop", "wait 0.5");

			Grid.coinManager.SetCoin(100);
			// With 100 coins and no mallets, the mallet button shows the warning naming that
			// power-up.
			g.Do("click StartButton", "wait 3.1", "click MalletButton", "wait 0.5");
			Assert.Contains("NoPowerupsText: You ran out of / <color=#39ffb2>Mighty Mallet</color> power-ups!", g.Screen);
			// Buying in place adds one mallet and leaves 45 coins without leaving the machine.
			g.Do("click NoPowerupsModalBuyButton", "wait 3");
			Assert.Equal(1, Grid.powerupManager.GetCount(PowerupType.AW_MightyMallet));
			Assert.Equal(45, Save.Coins);
			Assert.Contains("modal: none", g.Screen);

			g.Do("click GravityButton", "wait 0.5");
			// The gravity power-up is missing too; its warning's shop button opens the full shop
			// instead.
			Assert.Contains("scenes: 4 AlienWhacker, 7 Shop", g.Do("click NoPowerupsShopButton", "wait 0.5", "screen"));
			Assert.Contains("modal: none", g.Screen);
		}
	}
}
