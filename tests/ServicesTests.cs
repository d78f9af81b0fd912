using System;
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UTNotifications;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// The online services on their stand-ins: achievements and leaderboards (Google Play Games),
	/// local notifications, the review prompt, interstitial ads and a rewarded ad that fails.
	public class ServicesTests
	{
		static PlayerData Save { get { return AccountManager.Instance.SaveData; } }
		static PlayGamesPlatform Games { get { return PlayGamesPlatform.Instance; } }

		/// Walks into the alien whacker and back to the menu the given number of times.
		static string Exits(Game g, int times)
		{
			var output = "";
			// Each round trip enters the whacker and returns to the menu; these returns are what
			// the review prompt and the interstitials count.
			for (int i = 0; i < times; i++)
				output += g.Do("click AlienWhackerButton", "wait 2", "click MenuButton", "wait 2");
			return output;
		}

		static int Count(string output, string line)
		{
			// Escaping matters because the lines contain brackets such as "[PlayGames]", which a
			// regex would read as a character class.
			return Regex.Matches(output, Regex.Escape(line)).Count;
		}

		[Fact]
		public void SignInAtStartThenEachRaisedStatReportsTheAchievementsThatTrackItAndTheIconOpensThem()
		{
			// Progress is held on the static platform across tests, so it is emptied first.
			Games.AchievementProgress.Clear();
			var g = new Game();
			Assert.Contains("[PlayGames] signed in", g.Do("wait 0.1"));
			Assert.True(Social.localUser.authenticated);
			g.Do("wait 6.5", "click WelcomeConfirmButton", "wait 6", "click AlienWhackerButton", "wait 3");

			var played = g.Do("click StartButton", "wait 0.1");

			// Starting the whacker reports its first-play achievement once, and not the unrelated
			// first_uc_play.
			Assert.Equal(1, Count(played, "[PlayGames] achievement first_aw_play progress 100"));
			Assert.Equal(100, Games.AchievementProgress["first_aw_play"]);
			Assert.DoesNotContain("first_uc_play", played);
			Assert.Contains("the achievements screen opened", g.Do("click MenuButton", "wait 2", "click AchievementsButton"));
		}

		[Fact]
		public void DaysInARowAndAnHourStraightCountToo()
		{
			Games.AchievementProgress.Clear();
			var first = Game.Started();
			// The first start counts as day 1, too few to report days_played.
			Assert.Equal(1, Save.GetStat("Days_Played"));
			Assert.False(Games.AchievementProgress.ContainsKey("days_played"));
			first.Do("quit");
			Game.EditSave(first.DataDir, d =>
			{
				// Six days, with the last session yesterday: the next start counts a seventh day
				// in a row and completes the achievement.
				d.SetStat("Days_Played", 6);
				d.LastActiveSessionTime = DateTime.Now.AddDays(-1);
			});

			var g = new Game(first.DataDir, first.CloudDir);
			g.Do("wait 0.1");
			Assert.Equal(7, Save.GetStat("Days_Played"));
			Assert.Equal(100, Games.AchievementProgress["days_played"]);

			// A short pause keeps the hour's time; the hour's end reports it.
			var hour = Grid.achievementReporter._oneHourTimer;
			// Two seconds short of an hour, 3600 s.
			hour.Timer = 3598f;
			// A 5 s pause does not move the timer.
			g.Do("pause", "wait 5", "resume");
			Assert.Equal(3598f, hour.Timer);
			// 2.1 s more passes 3600 and reports the achievement.
			Assert.Contains("achievement one_hour_straight progress 100", g.Do("wait 2.1"));
			Assert.Equal(1, Save.GetStat("One_Hour_Straight"));
		}

		/// The machine's screen touched where each alien stands.
		static void WhackAliens(Game g)
		{
			foreach (var p in Object.FindObjectOfType<Whackamole>().popController.SelectedPoppers)
			{
				// Skips poppers already returned and moles that can return, so only aliens still
				// up are touched.
				if (p.popperState == PopperState.Returned || p.GetComponentInChildren<Mole>().CanReturn)
					continue;
				// Converts the world position to screen pixels, which the format prints without
				// decimals for the touch command.
				var at = Camera.main.WorldToScreenPoint(p.transform.position);
				g.Do(string.Format("touch {0:0} {1:0}", at.x, at.y));
			}
		}

		[Fact]
		public void TheEndOfAWhackerOrHoopGameReportsItsBestScoreToItsLeaderboardAndTheIconsOpenThem()
		{
			Games.BestScores.Clear();
			var g = Game.Started();
			g.Do("click AlienWhackerButton", "wait 3", "click StartButton", "wait 3.1");
			WhackAliens(g);
			var output = "";
			// Polls every 0.1 s, up to 600 times (60 s), until the continue offer shows the game
			// is over; the output gathered on the way holds the leaderboard line.
			for (int i = 0; i < 600 && !output.Contains("ContinueButton"); i++)
				output += g.Do("wait 0.1", "screen");
			int whacker = Save.GetStat("AW_Max_Score");
			Assert.True(whacker > 0);
			Assert.Contains("[PlayGames] leaderboard AW_LEADERBOARD_ID score " + whacker, output);
			Assert.Equal(whacker, Games.BestScores[PA_Leaderboards.AW_Leaderboard]);

			g.Do("click NoThanksButton", "click MenuButton", "wait 2", "click HoopHeroButton", "wait 3", "click StartButton", "wait 3",
				"swipe 360 180 360 600", "trigger Net ball", "collide Despawner ball");
			// One basket scored 2, and 31 s ends the round.
			Assert.Contains("[PlayGames] leaderboard HH_LEADERBOARD_ID score 2", g.Do("wait 31"));
			Assert.Equal(2, Games.BestScores[PA_Leaderboards.HH_Leaderboard]);

			g.Do("click DeclineButton", "click BackButton", "wait 2");
			Assert.Contains("leaderboard screen of AW_LEADERBOARD_ID opened", g.Do("click AlienWhackerLeaderboardButton"));
			Assert.Contains("leaderboard screen of HH_LEADERBOARD_ID opened", g.Do("click HoopHeroLeaderboardButton"));
		}

		[Fact]
		public void PauseAndQuitScheduleTheCoinsFullDailyRewardAndComeBackNotificationsAndResumeCancelsThem()
		{
			var first = Game.Started();
			first.Do("quit");
			Game.EditSave(first.DataDir, d => d.Coins = 10);
			var g = new Game(first.DataDir, first.CloudDir);
			g.Do("wait 6.5", "click DailyPrizeOkButton", "wait 6");

			var coins = Grid.coinManager;
			// Each missing coin takes one countdownTime, less the time already run on the current
			// one: 5 missing at 300 s with 100 s run gives 1400 s.
			float coinsFull = (coins.coinLimit - coins.Coins) * coins.coinTimer.countdownTime - coins.coinTimer.Timer;
			g.Do("pause");
			var due = Manager.Instance.Scheduled;
			// Five notifications: coins full, daily reward, and three come-back reminders.
			Assert.Equal(5, due.Count);
			Assert.InRange(due[0].triggerInSeconds, coinsFull, coinsFull + 1f);
			Assert.Equal("Your coin chest is full. Come back and play now!", due[0].text);
			// The daily reminder is due at the next midnight, give or take a second.
			Assert.InRange((due[1].triggerTime - DateTime.Today.AddDays(1)).TotalSeconds, -1, 1);
			// Come-back reminders after 1, 2 and 7 days, in seconds.
			Assert.Equal(new[] { 86400, 172800, 604800 }, new[] { due[2], due[3], due[4] }.Select(n => n.triggerInSeconds));

			g.Do("resume");
			// Resume cancels all of them; quitting schedules all five again.
			Assert.Empty(Manager.Instance.Scheduled);
			g.Do("quit");
			Assert.Equal(5, Manager.Instance.Scheduled.Count);
		}

		[Fact]
		public void TheTwentiethReturnFromAMachineAsksForAReviewAndYesOpensTheStorePage()
		{
			var g = Game.Started();
			// Nineteen returns show no prompt; the twentieth does.
			Exits(g, 19);
			Assert.DoesNotContain("ReviewText", g.Screen);
			Exits(g, 1);
			Assert.Contains("ReviewText: Enjoying the game?", g.Screen);

			g.Do("click ReviewYesButton", "wait 0.5");
			Assert.DoesNotContain("ReviewText", g.Screen);
			Assert.Contains("ReviewConfirmText: Please rate us on the store!", g.Screen);
			Assert.Contains("[Application] OpenURL market://details?id=", g.Do("click ReviewRateButton", "wait 0.5"));
			Assert.DoesNotContain("ReviewConfirmText", g.Screen);
			// Saving the current version is what keeps the prompt from coming back.
			Assert.Equal(Application.version, Save.ReviewedVersion);
		}

		[Fact]
		public void NoLeadsToTheFeedbackMailAndClosingEitherFollowUpRecordsTheReviewSoItIsAskedOnce()
		{
			var g = Game.Started();
			Exits(g, 20);
			g.Do("click ReviewNoButton", "wait 0.5");
			Assert.Contains("ReviewCancelText", g.Screen);
			Assert.Contains("[Application] OpenURL mailto:feedback@", g.Do("click ReviewFeedbackButton", "wait 0.5"));
			Assert.Equal(Application.version, Save.ReviewedVersion);

			// Closing the confirm modal records it too; the next start does not ask again.
			var other = Game.Started();
			Exits(other, 20);
			// Closing the confirm modal opens no link, yet it still records the version.
			var closed = other.Do("click ReviewYesButton", "wait 0.5", "click ReviewConfirmCloseButton", "wait 0.5");
			Assert.DoesNotContain("OpenURL", closed);
			Assert.Equal(Application.version, Save.ReviewedVersion);
			other.Do("quit");
			var again = new Game(other.DataDir, other.CloudDir);
			// The new start shows a daily reward first, which is taken before the machine walks.
			again.Do("wait 6.5", "click DailyPrizeOkButton", "wait 6");
			// Twenty more returns ask nothing, because the save holds the reviewed version.
			Exits(again, 20);
			Assert.DoesNotContain("ReviewText", again.Screen);
		}

		[Fact]
		public void EveryThirdReturnFromAMachineShowsAnInterstitialButNoneAfterAnInAppPurchase()
		{
			const string shown = "[AdMob] interstitial YOUR_ADMOB_AD_UNIT_ID_ANDROID shown";
			var g = Game.Started();
			// Returns 1 and 2 show nothing and return 3 shows one ad; the cycle then repeats.
			Assert.DoesNotContain(shown, Exits(g, 2));
			Assert.Equal(1, Count(Exits(g, 1), shown));
			Assert.DoesNotContain(shown, Exits(g, 2));
			Assert.Equal(1, Count(Exits(g, 1), shown));

			StoreStandIn.CompleteNextPurchase();
			g.Do("click ShopButton", "wait 0.5", "click CoinsBag", "wait 0.5", "click PurchasePrizeOkButton", "wait 6", "click CloseShop", "wait 0.5");
			Assert.True(Save.HasPurchasedInApp);
			// After an in-app purchase, six returns, two full cycles, show no ad.
			Assert.DoesNotContain(shown, Exits(g, 6));
		}

		/// The shop's magnet bought beyond the player's coins: the failed modal offers a video.
		static Game AtWatchAd()
		{
			var g = Game.Started();
			g.Do("click ShopButton", "wait 0.5", "click TabPowerups", "wait 0.1", "click PowerupMagnet", "wait 0.5",
				"click PowerupInfoModalAddButton", "click PowerupInfoModalAddButton", "click PowerupInfoModalBuyButton", "wait 0.5");
			// With no ad to play, the failed modal's video offer cannot show one.
			Vungle.AdAvailable = false;
			return g;
		}

		[Fact]
		public void ARewardedAdThatCannotShowShowsTheAdFailedModal()
		{
			var g = AtWatchAd();
			Assert.Contains("AdFailedTitle: Video Unavailable", g.Do("click PowerupFailedWatchAdButton", "wait 0.5", "screen"));
			Assert.DoesNotContain("AdFailedTitle", g.Do("click AdFailedOkButton", "wait 0.5", "screen"));
			Assert.Equal(100, Save.Coins);

			// Closing it reports the failure to the ad's caller.
			int failures = 0;
			// A direct request with a failure callback; with no ad, the failed modal shows, and
			// closing it calls back once.
			PA_AdManager.Instance.ShowAd(null, () => failures++);
			g.Do("wait 0.5", "click AdFailedOkButton", "wait 0.5");
			Assert.Equal(1, failures);

			// A request is answered once: a later report of no ad answers neither it nor one that paid.
			Vungle.ReportPlayable(false);
			Vungle.AdAvailable = true;
			PA_AdManager.Instance.ShowAd(null, () => failures++);
			Vungle.ReportPlayable(false);
			Assert.Equal(1, failures);
		}

		[Fact]
		public void WithoutTheStoragePermissionAFailedAdAsksForItUntilTheRefusalIsFinalThenSendsToTheAppSettings()
		{
			var write = NoodlePermissionGranter.NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE;
			// Denied, Refused and RefusedForGood are static, so the finally block empties all
			// three and later tests do not start with them.
			NoodlePermissionGranter.Denied.Add(write);
			try
			{
				var g = AtWatchAd();
				var asked = g.Do("click PowerupFailedWatchAdButton", "wait 0.5", "screen");
				Assert.Contains("PermissionInfoModalAllowButton", asked);
				Assert.DoesNotContain("AdFailedTitle", asked);
				Assert.Contains("the system asks the player for WRITE_EXTERNAL_STORAGE", g.Do("click PermissionInfoModalAllowButton", "wait 0.5"));
				Assert.DoesNotContain("PermissionInfoModalAllowButton", g.Screen);
				// Refused, the system shows its prompt again until the refusal is final.
				var again = g.Do("click PowerupFailedWatchAdButton", "wait 0.5", "click PermissionInfoModalAllowButton", "wait 0.5");
				Assert.Contains("the system asks the player", again);
				// Marking the refusal final changes what Allow does next.
				NoodlePermissionGranter.RefusedForGood.Add(write);

				var settings = g.Do("click PowerupFailedWatchAdButton", "wait 0.5", "click PermissionInfoModalAllowButton", "wait 0.5");
				Assert.Contains("the app's settings screen opened", settings);
				// Denying asks nothing; the end of the request reports the failure to the ad's caller.
				int failures = 0;
				PA_AdManager.Instance.ShowAd(null, () => failures++);
				// The direct request shows the permission modal; denying it logs no permission
				// request and ends the request with one failure.
				var denied = g.Do("wait 0.5", "click PermissionInfoModalDenyButton", "wait 0.5");
				Assert.DoesNotContain("[Permissions]", denied);
				Assert.DoesNotContain("PermissionInfoModalAllowButton", g.Screen);
				Assert.Equal(1, failures);
			}
			finally
			{
				NoodlePermissionGranter.Denied.Clear();
				NoodlePermissionGranter.Refused.Clear();
				NoodlePermissionGranter.RefusedForGood.Clear();
			}
		}
	}
}
