/*
 * Drives the hoop machine through Game's command strings and checks both the printed screen and
 * the live HoopGameManager found in the scene. Enter, Playing, Basket and Miss build each test's
 * state in order: a started game with its welcome coins spent down, the machine entered, then
 * optionally started past its 3 s countdown, then flicked balls that hit the net trigger and the
 * despawner. Tests read and change static state such as Grid.coinManager, Grid.powerupManager and
 * the save, so they rely on the assembly-wide setting that runs tests one at a time. Waits like
 * "wait 31" cover the 30 s round timer plus a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// The hoop machine (scene 5), entered from the main menu after the welcome coins.
	public class HoopHeroTests
	{
		/// <summary>
		/// Drags from screen point (360,180) straight up to (360,600); an upward drag of this
		/// length is what throws the held ball, as the launch test checks by the ball's positive y
		/// velocity.
		/// </summary>
		const string Flick = "swipe 360 180 360 600";

		/// A fresh player who took the welcome coins (100), spent down to the given count, and walked
		/// into the hoop machine.
		static Game Enter(int coins = 100)
		{
			var g = Game.Started();
			// UseCoin spends the difference from the 100 welcome coins: Enter(4) spends 96 and
			// leaves 4, one short of the 5 a start costs.
			Grid.coinManager.UseCoin(100 - coins);
			g.Do("click HoopHeroButton", "wait 3");
			return g;
		}

		static HoopGameManager Hoop
		{
			// Looks the object up by name on every read, so it returns the manager of the hoop
			// scene loaded at that moment; with no object named GameManager, Find returns null and
			// GetComponent throws.
			get { return GameObject.Find("GameManager").GetComponent<HoopGameManager>(); }
		}

		/// A ball flicked through the net, then gone through the despawner under it.
		static void Basket(Game g, int times = 1)
		{
			// Each pass is a flick, then the net trigger, then the despawner; reaching the net
			// before the despawner is what counts as a basket, unlike Miss.
			for (int i = 0; i < times; i++)
				g.Do(Flick, "trigger Net ball", "collide Despawner ball");
		}

		static void Miss(Game g)
		{
			// The ball reaches the despawner without touching the net, so nothing scores; this is
			// what ends a combo streak.
			g.Do(Flick, "collide Despawner ball");
		}

		static Game Playing(int coins = 100)
		{
			var g = Enter(coins);
			// The 3 s wait covers the countdown after Start, so the round timer is already running
			// when Playing returns.
			g.Do("click StartButton", "wait 3");
			return g;
		}

		[Fact]
		public void StartSpendsFiveCoinsThenCountsDownAndRunsTheRoundTimer()
		{
			var g = Enter();
			// The screen is read straight after the click, while the countdown is still showing.
			var counting = g.Do("click StartButton", "screen");
			Assert.Equal(95, Grid.coinManager.Coins);
			Assert.Contains("Count3: 3", counting);
			// Only the text after "buttons:" lists the visible buttons, so splitting there keeps
			// names in other sections from matching.
			Assert.DoesNotContain("StartButton", counting.Split("buttons:")[1]);

			var started = g.Do("wait 3", "screen");
			Assert.Contains("Level: Round 01", started);
			Assert.Contains("Target: 10", started);
			Assert.Contains("Timer: 30", started);
			Assert.Contains("PowerupButton", started.Split("buttons:")[1]);
			// Ten seconds after the countdown, the 30 s timer reads 20.
			Assert.Contains("Timer: 20", g.Do("wait 10", "screen"));
		}

		[Fact]
		public void StartWithTooFewCoinsShowsTheNoCoinsWarningAndChargesNothing()
		{
			var g = Enter(4);
			// With 4 coins, the 5-coin start cannot be paid.
			var screen = g.Do("click StartButton", "wait 1", "screen");
			Assert.Contains("modal: NoCoinsWarning", screen);
			Assert.Equal(4, Grid.coinManager.Coins);
			Assert.False(Hoop.machine.IsStarted);

			// Closing it starts nothing: the start button stays.
			var closed = g.Do("click NoCoinsCloseButton", "wait 3.5", "screen");
			Assert.Contains("StartButton", closed.Split("buttons:")[1]);
			Assert.False(Hoop.machine.IsStarted);
			// Engine.Exceptions gathers errors thrown during the run; empty means closing the
			// warning raised none.
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AFlickLaunchesABallAndABasketScoresTheLevelsPointsPerShot()
		{
			var g = Playing();
			g.Do(Flick);
			var ball = GameObject.Find("ball").GetComponent<Ball>();
			Assert.True(ball.IsThrown);
			Assert.True(ball.GetComponent<Rigidbody>().velocity.y > 0f);

			// Level 1 pays 2 per basket, so one basket makes both Score and RoundScore 2.
			var screen = g.Do("trigger Net ball", "collide Despawner ball", "wait 0.1", "screen");
			Assert.Contains("Score: 2", screen);
			Assert.Contains("RoundScore: 2", screen);
			Assert.Equal(1, AccountManager.Instance.SaveData.GetStat("HH_Balls_Shot"));
			Assert.Equal(5, Hoop.ballManager.balls.Count);
		}

		[Fact]
		public void ADownwardOrShortDragDropsTheBallUnthrown()
		{
			var g = Playing();
			// The first drag moves down (y 180 to 100) and the second moves only 2 px each way;
			// neither one may throw a ball.
			g.Do("swipe 360 180 360 100");
			g.Do("swipe 360 180 362 182");
			Assert.DoesNotContain(Hoop.ballManager.balls, b => b.GetComponent<Ball>().IsThrown);
		}

		[Fact]
		public void ATouchTheSystemCancelsLetsGoOfTheHeldBall()
		{
			var g = Playing();
			// SetTouch with a single Engine.Step drives one touch phase per frame instead of a
			// whole swipe, so the touch can be cancelled between the press and the release.
			Input.SetTouch(TouchPhase.Began, new Vector2(360, 180));
			Engine.Step();
			var ball = Hoop.ballManager.balls.Select(b => b.GetComponent<Ball>()).Single(b => b.IsHeld);
			Input.SetTouch(TouchPhase.Canceled, new Vector2(360, 180));
			Engine.Step();
			Assert.False(ball.IsHeld);
			// Not kinematic means the ball is back under physics rather than held in place.
			Assert.False(ball.GetComponent<Rigidbody>().isKinematic);
		}

		[Fact]
		public void FiveBasketsInARowPutTheShooterOnFireForThreePointsUntilABallMisses()
		{
			var g = Playing();
			// Five baskets at 2 each make 10, and the fifth in a row starts the streak.
			Basket(g, 5);
			Assert.Equal(10, Hoop.RoundScore);
			Assert.True(Hoop.detector.IsComboStreak);

			// On fire, the sixth basket pays 3: 10 + 3 = 13.
			Basket(g);
			Assert.Equal(13, Hoop.RoundScore);

			// The miss ends the streak, so the next basket pays 2 again: 13 + 2 = 15.
			Miss(g);
			Assert.False(Hoop.detector.IsComboStreak);
			Basket(g);
			Assert.Equal(15, Hoop.RoundScore);
		}

		[Fact]
		public void ReachingTheTargetAdvancesToTheNextLevelWithItsHoopPattern()
		{
			var g = Playing();
			// 10 points meets level 1's target of 10, yet the round keeps running until its timer
			// ends.
			Basket(g, 5);
			g.Do("wait 20");
			// Twenty seconds into the round, level 1's hoop is still centred at x 0.
			Assert.Equal(0f, Hoop.hoopManager.hoop.localPosition.x);

			// 10 s ends the 30 s timer (20 + 10) and 3 s covers the next countdown; Score keeps
			// the 10 while RoundScore starts again at 0.
			var next = g.Do("wait 10", "wait 3", "screen");
			Assert.Contains("Level: Round 02", next);
			Assert.Contains("Target: 12", next);
			Assert.Contains("Score: 10", next);
			Assert.Contains("RoundScore: 0", next);
			g.Do("wait 1");
			// One second into level 2, its pattern has moved the hoop off centre.
			Assert.NotEqual(0f, Hoop.hoopManager.hoop.localPosition.x);
		}

		/// Through levels 1 and 2 to level 2's bonus round: three prize balls, and the one through
		/// the net picks a toy (the seed makes the pick a toy); after the prize shows, level 3.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TheBonusRoundsPrizeBallWinsAToyOrPaysForADuplicate(bool owned)
		{
			var g = Playing();
			Basket(g, 5);
			// 33 s is the rest of round 1 plus round 2's countdown.
			g.Do("wait 33");
			// Six baskets, aimed at level 2's target of 12.
			Basket(g, 6);
			// Once round 2's 30 s are over, the bonus round begins.
			Assert.Contains("Level: BONUS TIME", g.Do("wait 30", "screen"));
			g.Do("wait 3");
			Assert.Equal(3, Hoop.ballManager.balls.Count(b => b.GetComponent<Ball>().BallType == BallType.Prize));

			var save = AccountManager.Instance.SaveData;
			// Toys are the prize entries flagged isPrize; in the owned case each one is collected
			// first, so the one won is a duplicate.
			var toys = Hoop.bonusManager.prizeData.itemList.Where(p => p.isPrize).Select(p => p.key).ToArray();
			if (owned)
				foreach (var toy in toys)
					save.CollectPrize(toy);
			int coins = Grid.coinManager.Coins;
			g.Do(Flick);
			// The seed is set after the flick and before the net trigger, so it controls the prize
			// pick.
			Random.InitState(8);
			g.Do("trigger Net ball", "wait 1");

			Assert.Equal(owned ? 4 : 1, save.CollectedPrizes.Where(p => toys.Contains(p.Key)).Sum(p => p.Qty));
			// A duplicate pays duplicatePrizeReward coins; a new toy pays no coins.
			Assert.Equal(coins + (owned ? Grid.rewardsManager.duplicatePrizeReward : 0), Grid.coinManager.Coins);
			Assert.Equal(1, save.GetStat("HH_Prize_Earned"));
			// 8 s covers the prize display and level 3's countdown.
			Assert.Contains("Level: Round 03", g.Do("wait 8", "screen"));
		}

		/// A hoop that waits 4 s at each stop, sent away with the app early in its first wait, starts
		/// over at its first stop after the restart's countdown and waits there.
		[Fact]
		public void AHoopPausedDuringAStopWaitStartsItsPatternOverAfterTheRestart()
		{
			var g = Enter();
			// Instead of adding a pattern, the test renames 2Sweep in the move list to 4Sweep and
			// points level 1 (index 0) at it, at speed 3.
			Hoop.hoopManager.moveList.GetPatterns().Find(p => p.key == "2Sweep").key = "4Sweep";
			Hoop.hoopLevelData.levelData[0].hoopType = "4Sweep";
			Hoop.hoopLevelData.levelData[0].hoopSpeed = 3;
			// 3 s of countdown plus 1.5 s of play bring the hoop to its first stop at x 3.2.
			g.Do("click StartButton", "wait 4.5");
			Assert.Equal(3.2f, Hoop.hoopManager.hoop.localPosition.x);
			// After the resume, 4 s covers the restart's countdown and the start of the wait,
			// leaving the hoop at the first stop rather than further along.
			g.Do("pause", "resume", "wait 4");
			Assert.Equal(3.2f, Hoop.hoopManager.hoop.localPosition.x);
			Assert.True(Hoop.machine.IsStarted);
		}

		[Fact]
		public void WhenTimeRunsOutShortOfTheTargetTheScoreIsRecordedAndAContinueIsOffered()
		{
			var g = Playing();
			Basket(g);
			// 31 s runs past the 30 s timer with only 2 of the 10 points.
			var over = g.Do("wait 31", "screen");
			Assert.Contains("[PlayGames] leaderboard", over);
			Assert.Contains("ContinueHighScore: 2", over);
			Assert.Contains("ContinueLevel: Round 1", over);
			Assert.Contains("ContinueButton", over);
			Assert.False(Hoop.machine.IsStarted);

			// A continue costs another 5 coins (95 - 5 = 90) and restarts level 1 with a fresh
			// timer, keeping the total score.
			var again = g.Do("click ContinueButton", "wait 3", "screen");
			Assert.Equal(90, Grid.coinManager.Coins);
			Assert.Contains("Timer: 30", again);
			Assert.Contains("Score: 2", again);
			Assert.Contains("RoundScore: 0", again);
			Assert.Contains("Level: Round 01", again);

			// Declining after the second game over goes back to the Start button and charges
			// nothing more.
			var stopped = g.Do("wait 31", "click DeclineButton", "wait 0.1", "screen");
			Assert.Contains("HighScore: 2", stopped);
			Assert.Contains("StartButton", stopped.Split("buttons:")[1]);
			Assert.DoesNotContain("ContinueButton", stopped);
			Assert.Equal(-9.81f, Physics.gravity.y);
			Assert.Equal(90, Grid.coinManager.Coins);
		}

		/// A shop visit in play resumes the game; after game over, at the offer or after declining
		/// it, a shop visit resumes nothing.
		[Fact]
		public void TheShopResumesOnlyARunningGame()
		{
			var g = Playing();
			// "Machine has started." in the output is the sign that closing the shop resumed play.
			Assert.Contains("Machine has started.", g.Do("click BuyCoinsButton", "wait 1", "click CloseShop", "wait 3.5"));

			g.Do("wait 31");
			Assert.DoesNotContain("Machine has started.", g.Do("click BuyCoinsButton", "wait 1", "click CloseShop", "wait 3.5"));
			Assert.Contains("ContinueButton", g.Screen.Split("buttons:")[1]);

			g.Do("click DeclineButton", "wait 0.5");
			Assert.DoesNotContain("Machine has started.", g.Do("click BuyCoinsButton", "wait 1", "click CloseShop", "wait 3.5"));
			var screen = g.Screen;
			Assert.Contains("StartButton", screen.Split("buttons:")[1]);
			Assert.DoesNotContain("ContinueButton", screen);
			// Only the first start's 5 coins were spent, because no continue was taken.
			Assert.Equal(95, Grid.coinManager.Coins);
		}

		[Fact]
		public void AContinueWithTooFewCoinsShowsTheNoCoinsWarningAndKeepsTheOffer()
		{
			// Playing(9) pays 5 to start and leaves 4, short of the 5 a continue costs.
			var g = Playing(9);
			g.Do("wait 31");
			var screen = g.Do("click ContinueButton", "wait 1", "screen");
			Assert.Contains("modal: NoCoinsWarning", screen);
			Assert.Contains("ContinueButton", screen);
			Assert.Equal(4, Grid.coinManager.Coins);

			// Closing it resumes nothing, so no second game over follows: the offer stays.
			var closed = g.Do("click NoCoinsCloseButton", "wait 3.5", "screen");
			Assert.DoesNotContain("Game over.", closed);
			Assert.Contains("ContinueButton", closed.Split("buttons:")[1]);
		}

		[Fact]
		public void TheHighScoreKeepsTheBestGameAfterAWorseOne()
		{
			var g = Playing();
			Basket(g);
			// The second game scores nothing; "wait 34" covers its countdown and its 30 s round.
			g.Do("wait 31", "click DeclineButton", "click StartButton");
			Assert.Contains(" score 2 (best", g.Do("wait 34"));
			Assert.Contains("HighScore: 2", g.Do("click DeclineButton", "wait 0.1", "screen"));
		}

		[Fact]
		public void PowerupsFromStockAddTimeDoubleThePointsAndEnlargeTheHoop()
		{
			var g = Enter();
			// Stock is two time bonuses and one of each of the other two.
			foreach (var type in new[] { PowerupType.HH_TimeBonus, PowerupType.HH_DoublePoint, PowerupType.HH_BigHoop })
				Grid.powerupManager.AddPowerup(type, 1);
			Grid.powerupManager.AddPowerup(PowerupType.HH_TimeBonus, 1);
			g.Do("click StartButton", "wait 3", "click PowerupButton", "wait 0.5");

			g.Do("click TimeBonusButton");
			// A time bonus puts three time balls into play.
			Assert.Equal(3, Hoop.ballManager.balls.Count(b => b.GetComponent<Ball>().BallType == BallType.Time));
			float timer = Hoop.timer;
			Basket(g);
			// A basket while time balls are in play adds 4 to 5 s to the timer, allowing for the
			// time the basket itself takes.
			Assert.InRange(Hoop.timer, timer + 4f, timer + 5f);
			// Past its cooldown, the second one is used too.
			g.Do("wait 3", "click TimeBonusButton");

			g.Do("click DoublePointButton");
			Basket(g);
			// 2 from the earlier basket plus 4 for the doubled one.
			Assert.Equal(2 + 4, Hoop.RoundScore);

			g.Do("click BigHoopButton");
			Assert.True(Hoop.hoopManager.ringAnim.GetBool("bighoop"));
			// 2.1 s later the big hoop has ended and the flag is off again.
			g.Do("wait 2.1");
			Assert.False(Hoop.hoopManager.ringAnim.GetBool("bighoop"));

			// All stock is used up, including both time bonuses.
			foreach (var type in new[] { PowerupType.HH_TimeBonus, PowerupType.HH_DoublePoint, PowerupType.HH_BigHoop })
				Assert.Equal(0, Grid.powerupManager.GetCount(type));
		}

		[Fact]
		public void APowerupOutOfStockShowsTheNoPowerupsWarningAndPausesUntilItCloses()
		{
			var g = Playing();
			// Playing adds no power-ups, so BigHoop has none in stock.
			var screen = g.Do("click PowerupButton", "wait 0.5", "click BigHoopButton", "wait 1", "screen");
			Assert.Contains("modal: NoPowerupsWarning", screen);
			Assert.True(Hoop.machine.IsPaused);
			Assert.False(Hoop.hoopManager.ringAnim.GetBool("bighoop"));
			// Nothing was used, so nothing counts toward the use achievements.
			Assert.Equal(0, AccountManager.Instance.SaveData.GetStat("HH_BigHoop_Used"));
			Assert.Equal(0, AccountManager.Instance.SaveData.GetStat("Powerup_Used"));

			// 3.5 s covers the close and the resume countdown before IsStarted is checked.
			g.Do("click NoPowerupsModalCloseButton", "wait 3.5");
			Assert.True(Hoop.machine.IsStarted);

			// Its shop button pauses until the shop closes.
			g.Do("click BigHoopButton", "wait 1", "click NoPowerupsShopButton", "wait 1");
			Assert.True(Hoop.machine.IsPaused);
			g.Do("click CloseShop", "wait 3.5");
			Assert.True(Hoop.machine.IsStarted);
		}
	}
}
