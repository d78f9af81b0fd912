/*
 * Plays the coin pusher through the Game host after a new player enters it from the main menu.
 * Items lists the DozerItems under the Items object, and Collect reports an item entering the
 * Collector trigger, running 0.02 s after each so its payout is handled before the next. The tests
 * cover the three-coin drop hand, payouts for coins and prizes, the prize batches that collected
 * points bring in, the board kept across visits, the power-up buttons and the debug-only cheat
 * panel.
 */
using System;
using System.Linq;
using CoinDozer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class CoinPusherTests
	{
		/// A new player takes the welcome coins and enters the coin pusher from the main menu.
		static Game Enter()
		{
			var g = Game.Started();
			g.Do("click CoinPusherButton", "wait 3");
			// On failure the whole screen dump is shown; the coin pusher must be loaded as scene
			// 3.
			Assert.True(g.Screen.Contains("3 CoinPusher"), g.Screen);
			return g;
		}

		static PlayerData Save { get { return AccountManager.Instance.SaveData; } }

		static DozerItem[] Items
		{
			get { return GameObject.Find("Items").GetComponentsInChildren<DozerItem>(); }
		}

		static T Find<T>(string name) where T : Component
		{
			return GameObject.Find(name).GetComponent<T>();
		}

		static string Collect(Game g, string item, int times = 1)
		{
			var output = "";
			for (int i = 0; i < times; i++)
				output += g.Do("trigger Collector " + item, "wait 0.02");
			return output;
		}

		// ---- 1. drop coins ----------------------------------------------------------------------

		[Fact]
		public void ADropCostsACoinAndOneOfThreeDropsInHandWhichComeBackAfterTwoSeconds()
		{
			var g = Enter();
			int coins = Grid.coinManager.Coins, items = Items.Length;
			var counter = Find<CoinDropCounter>("DropCounter");

			// Four clicks with a hand of three: only three drops happen and three coins are spent,
			// and every counter image is dark until the hand refills.
			g.Do("click DropCoinButton", "click DropCoinButton", "click DropCoinButton", "click DropCoinButton", "wait 1.6");

			Assert.Equal(coins - 3, Grid.coinManager.Coins);
			Assert.Equal(items + 3, Items.Length);
			Assert.All(counter.coinImages, i => Assert.False(i.enabled));
			Assert.Contains("CoinCount: " + (coins - 3), g.Screen);

			// By 2.1 s all three have come back, so one more drop leaves two lit.
			g.Do("wait 0.5", "click DropCoinButton", "wait 0.6");
			Assert.Equal(coins - 4, Grid.coinManager.Coins);
			Assert.Equal(items + 4, Items.Length);
			Assert.Equal(2, counter.coinImages.Count(i => i.enabled));
		}

		[Fact]
		public void WithNoCoinsTheWarningShowsAndNothingDrops()
		{
			var g = Enter();
			Grid.coinManager.SetCoin(0);
			int items = Items.Length;

			g.Do("click DropCoinButton", "wait 1");

			Assert.Contains("modal: NoCoinsWarning", g.Screen);
			Assert.Equal(items, Items.Length);
			// The refused drop takes nothing from the hand, which stays at 3.
			Assert.Equal(3, Find<StockCounter>("DropCounter").Counter);
		}

		[Fact]
		public void TheFirstBoardIsAFreshGridAndAPrizeAndTheBoardAndPhaseAreKeptWhenTheMachineIsLeft()
		{
			var g = Enter();
			// A fresh board holds 8 by 6 plus 7 by 5 coins, 48 + 35 = 83, and one prize.
			Assert.Equal(8 * 6 + 7 * 5, Items.Count(i => i.key == "Coin"));
			Assert.Single(Items, i => i.isPrize);

			g.Do("click DropCoinButton", "wait 1");
			Collect(g, "Coin(Clone)");
			// Key plus position strings, sorted, let the board be compared whatever the item
			// order.
			var board = Items.Select(i => i.key + i.transform.position).OrderBy(s => s).ToArray();
			g.Do("click BackButton", "wait 3");
			Assert.Contains("1 _MainMenu", g.Screen);
			// Leaving stores the pusher's phase in the save as LerpTime; on return the machine
			// resumes from it plus Time.time, checked to three places.
			float phase = Save.LerpTime;
			Assert.NotEqual(0f, phase);

			g.Do("click CoinPusherButton", "wait 3");
			Assert.Equal(board, Items.Select(i => i.key + i.transform.position).OrderBy(s => s).ToArray());
			Assert.Equal(phase + Time.time, Find<CoinDozerMachine>("Machine").GetLerpTime(), 3);
		}

		[Fact]
		public void ASavedItemThatTheMachineNoLongerHasIsLeftOutAndTheRestOfTheBoardComesBack()
		{
			var g = Game.Started();
			// A saved key with no matching item sits beside a valid coin; loading skips it without
			// an exception and brings back the coin.
			Save.CoinDozerItems.Add(new ItemSpawnData("Retired", new Vector3(0f, 1f, 6f), Quaternion.identity));
			Save.CoinDozerItems.Add(new ItemSpawnData("Coin", new Vector3(0f, 1f, 5f), Quaternion.identity));

			g.Do("click CoinPusherButton", "wait 3");

			Assert.Equal(new[] { "Coin" }, Items.Select(i => i.key));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void APusherInAMachinePlacedAwayFromTheOriginSweepsInPlace()
		{
			// A bare Game with a hand-built rig: a kinematic pusher 15 units along local z in a
			// parent at (5, 2, 0).
			var g = new Game();
			var machine = new GameObject("Rig").transform;
			machine.position = new Vector3(5f, 2f, 0f);
			var pusher = new GameObject("RigPusher");
			pusher.transform.SetParent(machine);
			pusher.transform.localPosition = new Vector3(0f, 0.75f, 15f);
			pusher.AddComponent<Rigidbody>().isKinematic = true;
			var p = pusher.AddComponent<Pusher>();
			p.minZ = 14f;
			p.maxZ = 16f;

			g.Do("wait 1");

			// After a second the pusher keeps world x 5 and y 2 + 0.75 = 2.75, and its local z
			// stays within 14 to 16, so it sweeps relative to its parent.
			Assert.Equal(new Vector2(5f, 2.75f), new Vector2(pusher.transform.position.x, pusher.transform.position.y));
			Assert.InRange(pusher.transform.localPosition.z, 14f, 16f);
		}

		// ---- 2. collect -------------------------------------------------------------------------

		[Fact]
		public void ACollectedCoinPaysItsValue()
		{
			var g = Enter();
			int coins = Grid.coinManager.Coins;

			Collect(g, "Coin(Clone)");

			// A plain coin pays 1, shown as a +1 banner and counted in CP_Coins_Earned.
			Assert.Equal(coins + 1, Grid.coinManager.Coins);
			Assert.Contains("BannerText: +1", g.Screen);
			Assert.Equal(1, Save.GetStat("CP_Coins_Earned"));
		}

		[Fact]
		public void ElevenCoinsCollectedWithinTwoSecondsEarnTheTenAtOnceAchievement()
		{
			var g = Enter();

			// Eleven pickups 0.02 s apart take 0.22 s, well inside two seconds; the output of a
			// further 0.1 s is checked too.
			Assert.Contains("[PlayGames] achievement cp_coins_simultaneous progress 100", Collect(g, "Coin(Clone)", 11) + g.Do("wait 0.1"));
		}

		[Fact]
		public void ACoinThatPassedABonusCollectorPaysDouble()
		{
			var g = Enter();
			Grid.powerupManager.AddPowerup(PowerupType.CP_Bonus, 1);
			// With the bonus switched on, a coin that passed BonusLeft pays 2 instead of 1.
			g.Do("click BonusButton", "wait 0.6");
			int coins = Grid.coinManager.Coins;

			g.Do("trigger BonusLeft Coin(Clone)");
			Collect(g, "Coin(Clone)");

			Assert.Equal(coins + 2, Grid.coinManager.Coins);
			Assert.Contains("BannerText: +2", g.Screen);
		}

		[Fact]
		public void APrizeJoinsTheCollectionAndAnAlreadyCollectedOnePaysTheDuplicateReward()
		{
			var g = Enter();
			var prize = Items.Single(i => i.isPrize);
			int coins = Grid.coinManager.Coins;

			Collect(g, prize.name);
			Assert.True(Save.HasCollectedPrize(prize.key));
			Assert.Equal(coins, Grid.coinManager.Coins);
			Assert.Equal(1, Save.GetStat("CP_Prize_Earned"));

			// With these keys owned as well, the next dropped prize is one already collected, so
			// it pays duplicatePrizeReward and its quantity rises by one.
			foreach (var key in new[] { "Idol", "Mask", "Calendar" })
				Save.CollectPrize(key);
			Find<CoinDozerMachine>("Machine").DropPrizes(1);
			g.Do("wait 0.02");
			prize = Items.Single(i => i.isPrize);
			int qty = Save.CollectedPrizes.Single(p => p.Key == prize.key).Qty;
			Collect(g, prize.name);
			Assert.Equal(coins + Grid.rewardsManager.duplicatePrizeReward, Grid.coinManager.Coins);
			Assert.Equal(qty + 1, Save.CollectedPrizes.Single(p => p.Key == prize.key).Qty);
		}

		[Fact]
		public void PrizesDropInAtTenCollectedPointsThenOnePerTwentyWithAtMostThreeBatchesInPlay()
		{
			var g = Enter();
			Func<int> prizes = () => Items.Count(i => i.isPrize);

			// One coin is one point: the 10th brings a prize, then one per 20 more (30 and 50),
			// giving 4 with the starting one; at 70 the three batches in play hold it at 4.
			Collect(g, "Coin(Clone)", 9);
			Assert.Equal(1, prizes());
			Collect(g, "Coin(Clone)");
			Assert.Equal(2, prizes());
			Collect(g, "Coin(Clone)", 19);
			Assert.Equal(2, prizes());
			Collect(g, "Coin(Clone)", 21);
			Assert.Equal(4, prizes());
			Collect(g, "Coin(Clone)", 20);
			Assert.Equal(4, prizes());

			// A collected prize frees a batch: the points already made bring the next one in.
			Collect(g, Items.First(i => i.isPrize).name);
			// The collected prize takes the count to 3, and this coin, at 71 points, brings the
			// held batch so it is 4 again.
			Collect(g, "Coin(Clone)");
			Assert.Equal(4, prizes());
		}

		// ---- 3. power-ups -----------------------------------------------------------------------

		[Fact]
		public void CoinWallRaisesTheWallsAndIsRefusedOnCooldownAndWhileTheWallIsUp()
		{
			var g = Enter();
			Grid.powerupManager.AddPowerup(PowerupType.CP_CoinWall, 3);
			var wall = Find<CoinWall>("CoinWall");

			// The second click comes while the wall is up and is refused, so only one of three is
			// used.
			g.Do("click CoinWallButton", "click CoinWallButton", "wait 0.6");
			Assert.Equal(2, Save.GetPowerUp(PowerupType.CP_CoinWall));
			Assert.Contains("CoinWallCount: 2", g.Screen);
			Assert.All(wall.colliders, c => Assert.True(c.enabled));

			// At 3.6 s the wall is still up, so this click is refused; 8 s later the walls are
			// down and the next click uses a second one.
			g.Do("wait 3", "click CoinWallButton");
			Assert.Equal(2, Save.GetPowerUp(PowerupType.CP_CoinWall));

			g.Do("wait 8");
			Assert.All(wall.colliders, c => Assert.False(c.enabled));
			g.Do("click CoinWallButton");
			Assert.Equal(1, Save.GetPowerUp(PowerupType.CP_CoinWall));
			Assert.Equal(2, Save.GetStat("CP_CoinWall_Used"));
		}

		[Fact]
		public void ShakeLiftsTheGroundedItemsAndTheGiantCoinBlastsTheCoinsAroundItsLandingAndCountsAsSuch()
		{
			var g = Enter();
			Grid.powerupManager.AddPowerup(PowerupType.CP_Shake, 1);
			Grid.powerupManager.AddPowerup(PowerupType.CP_GiantCoin, 1);

			g.Do("click ShakeButton");
			// Shake gives at least one item a velocity of (0, 2, -2).
			Assert.Contains(Items, i => i.GetComponent<Rigidbody>().velocity == new Vector3(0f, 2f, -2f));

			g.Do("click GiantCoinButton", "wait 0.1");
			Assert.Single(Items, i => i.key == "GiantCoin");
			var camera = GameObject.Find("GameCamera").transform.position;
			var coins = Items.Where(i => i.key == "Coin").ToArray();
			var before = coins.Select(c => c.GetComponent<Rigidbody>().velocity).ToArray();
			// The landing on Floor changes some coin velocities at once, and within 0.1 s the
			// camera has moved.
			g.Do("collide GiantCoin(Clone) Floor 6");
			Assert.Contains(coins, c => c.GetComponent<Rigidbody>().velocity != before[Array.IndexOf(coins, c)]);
			g.Do("wait 0.1");
			Assert.NotEqual(camera, GameObject.Find("GameCamera").transform.position);

			int balance = Grid.coinManager.Coins;
			Collect(g, "GiantCoin(Clone)");
			// A collected giant coin pays 10 and counts in its own stat.
			Assert.Equal(balance + 10, Grid.coinManager.Coins);
			Assert.Equal(1, Save.GetStat("CP_Giant_Coins_Earned"));
		}

		[Fact]
		public void WithNoneInStockAPowerupShowsTheNoPowerupsWarning()
		{
			var g = Enter();

			g.Do("click ShakeButton", "wait 1");

			Assert.Contains("modal: NoPowerupsWarning", g.Screen);
			// The warning's text line names the Shake powerup, and no use is counted.
			Assert.Contains("Shake", g.Screen.Split('\n').Single(l => l.Contains("NoPowerupsText")));
			Assert.Equal(0, Save.GetStat("CP_Shake_Used"));
		}

		[Fact]
		public void APowerupGainedAfterLeavingTheMachineNoLongerReachesItsButtons()
		{
			var g = Enter();
			// The stock label is taken before leaving; powerups added in the menu leave it at 0,
			// while the reopened machine shows 2.
			var stock = Find<Quantity>("ShakeButton");
			g.Do("click BackButton", "wait 3");

			Grid.powerupManager.AddPowerup(PowerupType.CP_Shake, 2);

			Assert.Equal(0, stock.quantity);
			Assert.Contains("ShakeCount: 2", g.Do("click CoinPusherButton", "wait 3", "screen"));
		}

		// ---- 4. cheat panel ---------------------------------------------------------------------

		[Fact]
		public void TheCheatPanelIsOnlyInADebugBuild()
		{
			Assert.DoesNotContain("CheatButton", Enter().Screen);

			// The finally block resets the flag even if an assertion fails, so later tests see a
			// release build.
			Debug.isDebugBuild = true;
			try
			{
				var g = Enter();
				g.Do("click CheatButton");
				int prizes = Items.Count(i => i.isPrize), coins = Items.Count(i => i.key == "Coin");

				g.Do("click DropPrizesButton", "click DropCoinsButton", "wait 0.02");
				// Each cheat drop adds between 5 and 9 prizes and coins.
				Assert.InRange(Items.Count(i => i.isPrize) - prizes, 5, 9);
				Assert.InRange(Items.Count(i => i.key == "Coin") - coins, 5, 9);

				// Flushing removes the Floor for between 1 and 2.1 s.
				g.Do("click FlushCoinsButton", "wait 1");
				Assert.Null(GameObject.Find("Floor"));
				g.Do("wait 1.1");
				Assert.NotNull(GameObject.Find("Floor"));

				int items = Items.Length;
				g.Do("click ResetMachineButton", "wait 0.02");
				// Reset adds a fresh board on top of the items there: 83 coins and one prize, 84
				// more.
				Assert.Equal(items + 8 * 6 + 7 * 5 + 1, Items.Length);
			}
			finally
			{
				Debug.isDebugBuild = false;
			}
		}
	}
}
