/*
 * Drives the alien whacker machine through the Game host and reads its state from the scene. Enter
 * goes from the main menu into the machine and sets the coins, and Started also presses start and
 * waits out the countdown. Whacks are touches at each popper's screen position. PlayTo clears
 * rounds by whacking every alien, waiting through Until, which runs the clock in tenth-second
 * steps.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// The alien whacker machine, entered from the main menu; whacks are touches on the screen.
	public class AlienWhackerTests
	{
		static Whackamole Machine { get { return Object.FindObjectOfType<Whackamole>(); } }
		static PlayerData Save { get { return AccountManager.Instance.SaveData; } }
		/// <summary>
		/// True while the continue panel is shown at game over; tests poll it to know the game has
		/// ended.
		/// </summary>
		static bool Offer { get { return Object.FindObjectOfType<ContinueHandler>().continuePanel.activeSelf; } }

		static Game Enter(int coins)
		{
			var g = Game.Started();
			g.Do("click AlienWhackerButton", "wait 3");
			// The balance is set after entering, so the machine opens with exactly this many
			// coins.
			Grid.coinManager.SetCoin(coins);
			return g;
		}

		static Game Started(int coins = 20)
		{
			var g = Enter(coins);
			// The 3.1 s wait covers the countdown, so round 1 is up when this returns.
			g.Do("click StartButton", "wait 3.1");
			return g;
		}

		static Popper[] Up(Func<Mole, bool> which)
		{
			// Only poppers not in the Returned state count as raised, so a whacked popper, which
			// goes to Returned, drops out of later calls.
			return Machine.popController.SelectedPoppers.Where(p => p.popperState != PopperState.Returned && which(p.GetComponentInChildren<Mole>())).ToArray();
		}

		static bool Alien(Mole m) { return !m.CanReturn; }

		/// Touches the screen where each given popper stands.
		static void Touch(Game g, params Popper[] poppers)
		{
			foreach (var p in poppers)
			{
				// The format rounds the screen point to whole pixels, e.g. (412.6, 233.2) is sent
				// as "touch 413 233".
				var at = Camera.main.WorldToScreenPoint(p.transform.position);
				g.Do(string.Format("touch {0:0} {1:0}", at.x, at.y));
			}
		}

		static void Until(Game g, Func<bool> done, float seconds = 60f)
		{
			// The condition is checked before each 0.1 s step, for about 600 steps by default; the
			// final assert fails the test if it never held.
			for (float t = 0f; t < seconds && !done(); t += 0.1f)
				g.Do("wait 0.1");
			Assert.True(done());
		}

		/// Whacks every alien of each round until round n is up.
		static void PlayTo(Game g, int n)
		{
			// A round that raises no aliens touches nothing and just runs out its timer before the
			// round number grows.
			while (Machine.roundManager.Round < n)
			{
				int round = Machine.roundManager.Round;
				Touch(g, Up(Alien));
				Until(g, () => Machine.roundManager.Round > round);
			}
		}

		[Fact]
		public void StartSpendsFiveCoinsCountsDownAndRunsTimedRounds()
		{
			var g = Enter(20);
			g.Do("click StartButton");
			// Starting takes five coins at the click, 20 down to 15, before the countdown ends.
			Assert.Equal(15, Grid.coinManager.Coins);
			Assert.True(Machine.startTimer.startTimerImage.gameObject.activeInHierarchy);
			Assert.DoesNotContain("StartButton", g.Screen);

			g.Do("wait 3.1");
			var up = Machine.popController.SelectedPoppers;
			Assert.Contains("Round: 1", g.Screen);
			Assert.Contains("Item: Alien", g.Screen);
			Assert.All(up, p => Assert.Equal(PopperState.Popped, p.popperState));
			Assert.Equal(1, Save.GetStat("AW_Play"));

			// With nothing whacked the poppers are all back after 3 s and round 2 is up half a
			// second later.
			g.Do("wait 3");
			Assert.All(up, p => Assert.Equal(PopperState.Returned, p.popperState));
			Assert.DoesNotContain("Item: Alien", g.Screen);
			g.Do("wait 0.5");
			Assert.Contains("Round: 2", g.Screen);
		}

		[Fact]
		public void StartWithFewerThanFiveCoinsShowsTheNoCoinsWarning()
		{
			var g = Enter(4);
			g.Do("click StartButton", "wait 3.1");

			Assert.Contains("modal: NoCoinsWarning", g.Screen);
			Assert.Equal(4, Grid.coinManager.Coins);
			Assert.True(Machine.IsStopped);
			Assert.Contains("StartButton", g.Screen);
		}

		[Fact]
		public void WhackingAnAlienScoresAndHittingAHumanCostsALife()
		{
			var g = Started();
			var aliens = Up(Alien);
			Touch(g, aliens);
			Assert.Contains("Score: " + aliens.Length, g.Screen);
			Assert.Equal(aliens.Length, Save.GetStat("AW_Alien_Hits"));
			Assert.All(aliens, p => Assert.Equal(PopperState.Returned, p.popperState));

			// Rounds go on until one raises a human beside its aliens.
			while (Up(m => !m.CanHit).Length == 0)
				PlayTo(g, Machine.roundManager.Round + 1);
			// Hitting the first human up takes lives from three to two and spawns an XMark.
			Touch(g, Up(m => !m.CanHit)[0]);
			Assert.Contains("Lives: 2", g.Screen);
			Assert.NotNull(GameObject.Find("XMark(Clone)"));
		}

		[Fact]
		public void GameOverOffersAContinueThatRepeatsTheRoundAndDecliningShowsTheHighScore()
		{
			var g = Started();
			Touch(g, Up(Alien));
			int score = Save.GetStat("AW_Alien_Hits");
			var output = "";
			// Waits up to 600 tenth-second steps without whacking, keeping the host output so the
			// leaderboard report at game over can be checked.
			for (int i = 0; i < 600 && !Offer; i++)
				output += g.Do("wait 0.1");
			Assert.True(Offer);
			int round = Machine.roundManager.Round;
			Assert.Contains("Lives: 0", g.Screen);
			Assert.Contains("ContinueButton", g.Screen);
			Assert.Contains("[PlayGames] leaderboard ", output);

			// The continue costs five: 20 less the start's 5 is 15, and this click leaves 10;
			// lives refill to three and the same round is replayed.
			g.Do("click ContinueButton");
			Assert.Equal(10, Grid.coinManager.Coins);
			Assert.Contains("Lives: 3", g.Screen);
			g.Do("wait 3.1");
			Assert.Equal(round, Machine.roundManager.Round);
			Assert.True(Machine.IsStarted);

			Until(g, () => Offer);
			g.Do("click NoThanksButton");
			Assert.Contains("StartButton", g.Screen);
			Assert.Contains("HighScore: " + score, g.Screen);
			Assert.Contains("Score: 0", g.Screen);
		}

		[Fact]
		public void TheHighScoreKeepsTheBestGameAfterAWorseOne()
		{
			var g = Started();
			Touch(g, Up(Alien));
			int score = Save.GetStat("AW_Alien_Hits");
			Until(g, () => Offer);
			// The second game has no whacks, so the high score shown must still be the first
			// game's.
			g.Do("click NoThanksButton", "click StartButton", "wait 3.1");
			Until(g, () => Offer);
			g.Do("click NoThanksButton");
			Assert.Contains("HighScore: " + score, g.Screen);
		}

		[Fact]
		public void AContinueWithoutItsCostShowsTheNoCoinsWarningAndKeepsTheOffer()
		{
			// Starting with 9 leaves 4, one short of the continue's five, so the offer stays and
			// nothing is spent.
			var g = Started(9);
			Until(g, () => Offer);
			g.Do("click ContinueButton");

			Assert.Contains("modal: NoCoinsWarning", g.Screen);
			Assert.Equal(4, Grid.coinManager.Coins);
			Assert.True(Offer);
			Assert.True(Machine.IsStopped);
		}

		[Fact]
		public void PowerupsFromStockMalletLuckyWhackerAndZeroGravity()
		{
			var g = Enter(20);
			foreach (var type in new[] { PowerupType.AW_MightyMallet, PowerupType.AW_LuckyWhacker, PowerupType.AW_ZeroGravity })
				Grid.powerupManager.AddPowerup(type, 1);
			g.Do("click StartButton", "wait 3.1");

			int aliens = Up(Alien).Length;
			// The mallet whacks every alien up in one click, so the score equals the count taken
			// just before.
			Assert.Contains("[PlayGames] achievement powerup_user progress 100", g.Do("click MalletButton"));
			Assert.Contains("Score: " + aliens, g.Screen);
			Assert.Empty(Up(Alien));
			Assert.Equal(0, Grid.powerupManager.GetCount(PowerupType.AW_MightyMallet));

			PlayTo(g, 2);
			g.Do("click LuckyButton");
			int coins = Grid.coinManager.Coins;
			aliens = Up(Alien).Length;
			Touch(g, Up(Alien));
			// Each alien whacked with the lucky whacker pays one to three coins, e.g. 4 aliens add
			// between 4 and 12.
			Assert.InRange(Grid.coinManager.Coins - coins, aliens, 3 * aliens);
			Assert.Contains("BannerText: +", g.Screen);

			PlayTo(g, 3);
			var up = Machine.popController.SelectedPoppers;
			g.Do("click GravityButton");
			// The round's poppers float and the round timer stops; 6.5 s later they are up again
			// and round 3 runs on.
			Assert.All(up, p => Assert.Equal(PopperState.Floating, p.popperState));
			g.Do("wait 4.5");
			Assert.Equal(3, Machine.roundManager.Round);
			Assert.False(Machine.roundManager.roundTimer.IsRunning);
			g.Do("wait 2");
			Assert.All(up, p => Assert.Equal(PopperState.Popped, p.popperState));
			Assert.True(Machine.roundManager.roundTimer.IsRunning);
			Assert.Equal(0, Grid.powerupManager.GetCount(PowerupType.AW_ZeroGravity));
		}

		[Fact]
		public void APowerupWithNoStockShowsTheNoPowerupsWarningAndPauses()
		{
			var g = Started();
			g.Do("click GravityButton");

			Assert.Contains("modal: NoPowerupsWarning", g.Screen);
			Assert.True(Machine.IsPaused);
			Assert.All(Machine.popController.SelectedPoppers, p => Assert.Equal(PopperState.Returned, p.popperState));
		}

		[Fact]
		public void APowerupGainedAfterLeavingTheMachineNoLongerReachesItsButtons()
		{
			var g = Enter(20);
			// The Quantity is taken while the machine is loaded; after going back to the main
			// menu, stock added later leaves it at 0.
			var stock = GameObject.Find("GravityButton").GetComponent<Quantity>();
			Assert.Contains("scenes: 1 _MainMenu\n", g.Do("key back", "wait 4", "screen"));

			Grid.powerupManager.AddPowerup(PowerupType.AW_ZeroGravity, 2);

			Assert.Equal(0, stock.quantity);
		}

		[Fact]
		public void EveryTenthRoundIsABonusRoundOfGiftsAndALifeWithOneHit()
		{
			var g = Started();
			// Round 10 is a bonus round with a fixed set: gifts in Hole4 and Hole6, a life in
			// Hole5.
			PlayTo(g, 10);
			Assert.True(Machine.roundManager.IsBonusRound);
			Assert.True(Machine.roundManager.roundUI.bonusGroup.activeSelf);
			var holes = Machine.popController.SelectedPoppers;
			Assert.Equal("Hole4 Gift Hole5 Life Hole6 Gift", string.Join(" ", holes.Select(p => p.name + " " + p.GetComponentInChildren<Mole>().name.Replace("(Clone)", ""))));

			// The bonus round still stands after 5 s; whacking the life takes lives to four and
			// round 11 follows within 0.6 s.
			g.Do("wait 5");
			Assert.Equal(10, Machine.roundManager.Round);
			Touch(g, holes[1]);
			Assert.Contains("Lives: 4", g.Screen);
			g.Do("wait 0.6");
			Assert.Equal(11, Machine.roundManager.Round);
			Assert.False(Machine.roundManager.IsBonusRound);
		}

		[Fact]
		public void ABonusGiftPaysAPrizeADuplicatePrizePaysCoinsAndNoSecondHitCounts()
		{
			var g = Started();
			var prizes = Object.FindObjectOfType<WhackamolePrizeManager>();
			// With only RayGun left and the coin chances at zero, a gift always pays RayGun, which
			// is already owned and so a duplicate.
			prizes.prizeItemData.itemList.RemoveAll(item => item.key != "RayGun");
			prizes.singleCoinChance = prizes.coinBundleChance = new[] { 0f };
			prizes.prizeChance = new[] { 1f };
			Save.CollectPrize("RayGun");
			PlayTo(g, 10);
			int coins = Grid.coinManager.Coins;

			var holes = Machine.popController.SelectedPoppers;
			// Once the gift is hit the life touch does not register: the duplicate reward is paid
			// once, the RayGun quantity goes to 2 and lives stay at three.
			Touch(g, holes[0], holes[1]);
			Assert.Equal(coins + Grid.rewardsManager.duplicatePrizeReward, Grid.coinManager.Coins);
			Assert.False(holes[1].isHit);
			Assert.Contains("Lives: 3", g.Screen);
			Assert.Equal(2, Save.CollectedPrizes.Find(p => p._key == "RayGun")._qty);
			Assert.Equal(1, Save.GetStat("AW_Prize_Earned"));
			Assert.NotNull(GameObject.Find("RayGun(Clone)"));

			g.Do("wait 5.6");
			Assert.Null(GameObject.Find("RayGun(Clone)"));
			Assert.Equal(11, Machine.roundManager.Round);
		}
	}
}
