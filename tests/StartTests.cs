using System;
using System.IO;
using EnhancedUI.EnhancedScroller;
using Lanretor.PlayFab;
using Lanretor.Util;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// The start: the preload scene, the main menu, the free coins, the way into a machine and back,
	/// and the back key.
	public class StartTests
	{
		static PlayerData Save
		{
			get { return AccountManager.Instance.SaveData; }
		}

		[Fact]
		public void AFirstStartSignsInAndShowsTheMenuFourSecondsAfterTheSaveIsReady()
		{
			var g = new Game();
			g.Do("wait 0.1");
			var managers = Managers.Instance;
			Assert.True(AccountManager.Instance.IsInitialized);
			Assert.True(PlayFabManager.Instance.IsLoggedIn);
			Assert.Equal(0, Save.Coins);
			Assert.True(Save.IsMusicEnabled && Save.IsSFXEnabled);
			Assert.Equal(RewardState.Disabled, Save.GetGameReward(RewardType.Initial_Reward));

			Assert.Contains("scenes: 0 Preload", g.Do("wait 3.9", "screen"));
			var menu = g.Do("wait 0.2", "screen");
			Assert.Contains("scenes: 1 _MainMenu", menu);
			Assert.Contains("CoinCount: 0", menu);
			Assert.Same(managers, Managers.Instance);
			Assert.Same(managers.gameObject, GameObject.Find("_holder"));

			// The doors open on the menu, and the welcome reward waits there.
			var welcome = g.Do("wait 1", "screen");
			Assert.Contains("modal: InitialReward", welcome);
			Assert.Contains("WelcomeConfirmButton", welcome);
			var claimed = g.Do("click WelcomeConfirmButton", "wait 6", "screen");
			Assert.Contains("modal: none", claimed);
			Assert.Contains("CoinCount: 100", claimed);
			Assert.True(File.Exists(Path.Combine(g.DataDir, "save0.dat")));
		}

		[Fact]
		public void PauseAndQuitKeepTheProgressForTheNextStartOnTheSameDevice()
		{
			var first = Game.Started();
			first.Do("pause");

			// No welcome again, and the daily reward is due.
			var second = new Game(first.DataDir, first.CloudDir);
			var daily = second.Do("wait 6.5", "screen");
			Assert.Contains("modal: DailyReward", daily);
			Assert.Equal(100, Save.Coins);
			second.Do("click DailyPrizeOkButton", "wait 6");
			int coins = Save.Coins;
			Assert.InRange(coins, 110, 120);
			Assert.Equal(1, Save.DailiesEarned);
			second.Do("quit");

			var third = new Game(first.DataDir, first.CloudDir);
			var menu = third.Do("wait 6.5", "screen");
			Assert.Contains("modal: none", menu);
			Assert.Contains("CoinCount: " + coins, menu);

			var other = new Game(Game.NewDir(), first.CloudDir);
			Assert.Contains("modal: InitialReward", other.Do("wait 6.5", "screen"));
			Assert.Equal(0, Save.Coins);
		}

		[Fact]
		public void BelowFiftyCoinsOneComesBackEachFiveMinutes()
		{
			// Quit with 10 coins, 280 s into the five minutes to the next one.
			var first = Game.Started();
			first.Do("quit");
			Game.EditSave(first.DataDir, d =>
			{
				d.Coins = 10;
				d.CoinRestockTimer = 280f;
			});

			var g = new Game(first.DataDir, first.CloudDir);
			var menu = g.Do("wait 6.5", "screen");
			Assert.Contains("CoinCount: 10", menu);
			Assert.Contains("CoinTimerLabel: Next free coin in: ", menu);
			// The real seconds between the quit and the new start's first frame count as time away.
			Assert.Matches(@"CoinTimerText: 1[0-3]\n", menu);
			var refilled = g.Do("wait 14", "screen");
			Assert.Contains("CoinCount: 11", refilled);
			Assert.Matches(@"CoinTimerText: 29\d\n", refilled);
		}

		[Fact]
		public void TheTimeAwayEarnsAFreeCoinEachFiveMinutesUpToFifty()
		{
			// 700 s away with 120 s of the timer run: 820 s, two coins and 220 s into the next one.
			var first = Game.Started();
			first.Do("quit");
			Game.EditSave(first.DataDir, d =>
			{
				d.Coins = 10;
				d.CoinRestockTimer = 120f;
				d.LastActiveSessionTime = DateTime.Now.AddSeconds(-700);
			});
			var g = new Game(first.DataDir, first.CloudDir);
			var menu = g.Do("wait 0.1", "screen");
			Assert.Equal(12, Save.Coins);
			Assert.InRange(Grid.coinManager.coinTimer.Timer, 219f, 226f);

			// A day away stops at the cap, with the timer stopped and hidden.
			g.Do("quit");
			Game.EditSave(first.DataDir, d =>
			{
				d.Coins = 48;
				d.LastActiveSessionTime = DateTime.Now.AddDays(-1);
			});
			var full = new Game(first.DataDir, first.CloudDir);
			var capped = full.Do("wait 6.5", "screen");
			Assert.Equal(50, Save.Coins);
			Assert.False(Grid.coinManager.coinTimer.IsRunning);
			Assert.Contains("CoinCount: 50", capped);
			Assert.DoesNotContain("CoinTimerText", capped);

			// Above the cap, time away adds nothing.
			full.Do("quit");
			Game.EditSave(first.DataDir, d =>
			{
				d.Coins = 80;
				d.LastActiveSessionTime = DateTime.Now.AddDays(-1);
			});
			new Game(first.DataDir, first.CloudDir).Do("wait 0.1");
			Assert.Equal(80, Save.Coins);
		}

		[Fact]
		public void TheArrowsAndASwipeBrowseTheMachinesAndChoosingOneLoadsIt()
		{
			var g = Game.Started();
			var scroller = UnityEngine.Object.FindObjectOfType<EnhancedScroller>();
			var menu = UnityEngine.Object.FindObjectOfType<GameMenu>();
			Assert.Equal(0f, scroller.ScrollPosition);

			g.Do("click RightArrow", "wait 0.2");
			Assert.Equal(720f, scroller.ScrollPosition);
			Assert.True(menu.audioSources[0].isPlaying);
			Assert.Equal("common_scroll", menu.audioSources[0].clip.name);
			g.Do("click LeftArrow", "wait 0.2", "click LeftArrow", "wait 0.2");
			Assert.Equal(4 * 720f, scroller.ScrollPosition);

			// A swipe to the left settles on the next machine, which the arrows then go on from.
			g.Do("wait 2", "click RightArrow", "wait 0.2", "swipe 600 640 100 640");
			Assert.Equal(720f, scroller.ScrollPosition);
			Assert.True(menu.audioSources[0].isPlaying);
			g.Do("click RightArrow", "wait 0.2");
			Assert.Equal(2 * 720f, scroller.ScrollPosition);

			var door = GameObject.Find("LoadingScreen").GetComponent<Animator>();
			g.Do("click CoinPusherButton", "wait 0.1");
			Assert.False(door.GetBool("isDoorOpen"));
			Assert.Contains("scenes: 1 _MainMenu", g.Screen);
			var machine = g.Do("wait 0.5", "screen");
			Assert.Contains("scenes: 3 CoinPusher", machine);
			Assert.True(door.GetBool("isDoorOpen"));
			Assert.Equal(GameScene.CoinPusher, Grid.gameManager.LoadedMenuItem);
		}

		[Fact]
		public void BackFromAMachineSavesAndTheFirstMenuAfterItRaisesTheExitEventOnce()
		{
			var g = Game.Started();
			int exits = 0;
			EventManager.Instance.AddListener<OnExitGameMachineEvent>(e => exits++);
			Grid.gameManager.BackToMenu();
			g.Do("wait 2");
			Assert.Equal(0, exits);

			g.Do("click AlienWhackerButton", "wait 2");
			Save.Coins = 33;
			var menu = g.Do("click MenuButton", "wait 2", "screen");
			Assert.Contains("scenes: 1 _MainMenu", menu);
			Assert.Contains("CoinCount: 33", menu);
			Assert.Equal(1, exits);
			Assert.Equal(2 * 720f, UnityEngine.Object.FindObjectOfType<EnhancedScroller>().ScrollPosition);
			Game.EditSave(g.DataDir, d => Assert.Equal(33, d.Coins));

			Grid.gameManager.BackToMenu();
			g.Do("wait 2");
			Assert.Equal(1, exits);
		}

		[Fact]
		public void TheBackKeyClosesTheModalThenSendsTheGameToTheBackgroundAndInAMachineGoesBack()
		{
			// Every group hears the key, but only the modal shown closes.
			var g = Game.Started();
			g.Do("click FacebookLoginButton", "wait 0.5", "click FacebookCloseButton", "wait 0.5");
			Assert.Contains("modal: Settings", g.Do("click SettingsButton", "wait 0.5", "screen"));
			Assert.Contains("modal: none", g.Do("key back", "wait 0.5", "screen"));
			Assert.Contains("modal: Settings", g.Do("click SettingsButton", "wait 0.5", "screen"));
			Assert.Contains("modal: none", g.Do("click SettingsCloseButton", "wait 0.5", "screen"));
			Assert.Empty(Engine.Exceptions);

			Save.Coins = 7;
			Assert.Contains("moveTaskToBack", g.Do("key back"));
			var saved = new Game(g.DataDir, g.CloudDir);
			saved.Do("wait 0.1");
			Assert.Equal(7, Save.Coins);

			// In a machine it goes back to the menu, but not while the doors still move.
			saved.Do("wait 6.5", "click AlienWhackerButton", "wait 0.6", "key back", "wait 2");
			Assert.Contains("scenes: 4 AlienWhacker", saved.Screen);
			Assert.Contains("scenes: 1 _MainMenu", saved.Do("key back", "wait 2", "screen"));
		}
	}
}
