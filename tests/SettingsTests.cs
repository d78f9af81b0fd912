/*
 * Drives a started game through scripted taps and waits with Game.Do, then checks the save, the
 * sound manager, the Facebook state and the screen dump for settings, language, Facebook login,
 * cloud conflicts and the cheat panel. A restart on the same device is a new Game on the old
 * DataDir and CloudDir, which is how the tests check that values persist. The conflict tests share
 * two helpers. LoggedIn gives a device with the login reward, and SecondDeviceInConflict puts a
 * second device on the same cloud folder so the two copies differ. Save reads whatever save the
 * AccountManager singleton holds when it is accessed.
 */
using System.Collections.Generic;
using Facebook.Unity;
using Lanretor.Util;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// The settings and the language, as the settings modal and LanguageController join them; the
	/// Facebook login, the cloud save conflict and the cheat panel that the menu and settings reach.
	public class SettingsTests
	{
		/// <summary>
		/// Read through the singleton on each access rather than stored, so code after a new Game
		/// reads that game's save, as SecondDeviceInConflict does.
		/// </summary>
		static PlayerData Save
		{
			get { return SingletonBehaviour<AccountManager>.Instance.SaveData; }
		}

		/// The menu's login button among the buttons that can be tapped.
		const string MenuLoginButton = @"[:,] FacebookLoginButton\b";

		[Fact]
		public void TheSwitchesTurnMusicAndEffectsOffAtOnceAndTheyStayOffAfterARestart()
		{
			var g = Game.Started();
			var bgm = Grid.soundManager.bgmSource;
			Assert.True(bgm.isPlaying);
			// The half-second wait lets the modal finish opening before the screen dump is read.
			Assert.Contains("modal: Settings", g.Do("click SettingsButton", "wait 0.5", "screen"));

			g.Do("click MusicSwitch", "click SfxSwitch");

			Assert.False(bgm.isPlaying);
			Assert.False(Grid.soundManager.IsMusicEnabled || Grid.soundManager.IsSoundEffectEnabled);
			// The switch image's sprite name is the visible off state, checked alongside the
			// manager's flags.
			Assert.Equal("switch_off", GameObject.Find("MusicSwitch").GetComponent<Image>().sprite.name);

			// Closing saves them, and the group queued behind settings shows.
			g.Do("click SettingsFacebookLoginButton", "wait 0.5");
			Assert.Contains("modal: FacebookLogin", g.Screen);
			// Checked on the save rather than the manager, so it proves the values were stored
			// before the quit.
			Assert.False(Save.IsMusicEnabled || Save.IsSFXEnabled);
			g.Do("quit");

			// Same folders make this a restart on the same device; the waits cover the preload,
			// the daily reward and the doors before settings can open.
			var next = new Game(g.DataDir, g.CloudDir);
			next.Do("wait 6.5", "click DailyPrizeOkButton", "wait 6", "click SettingsButton", "wait 0.5");
			Assert.False(Grid.soundManager.bgmSource.isPlaying);
			Assert.False(Grid.soundManager.IsMusicEnabled || Grid.soundManager.IsSoundEffectEnabled);
			// The effects switch is read back as a Slider at 0, so the stored off state reached
			// the control.
			Assert.Equal(0f, GameObject.Find("SfxSwitch").GetComponent<Slider>().value);
			next.Do("click MusicSwitch");
			// Turning music on again starts the background source at once.
			Assert.True(Grid.soundManager.bgmSource.isPlaying);
		}

		[Fact]
		public void AConfirmedLanguageChangesEveryShownTextAtOnceAndIsKeptForTheNextStart()
		{
			var g = Game.Started();
			g.Do("click SettingsButton", "wait 0.5", "click LanguageButton", "wait 0.5");
			// Six language buttons exist, but the current language's button is not among those
			// shown.
			Assert.Equal(6, Object.FindObjectsOfType<LanguageButton>().Length);
			Assert.DoesNotContain("EnglishButton", g.Screen);

			// Cancelled, nothing changes.
			g.Do("click RussianButton", "wait 0.5");
			// Picking a language only asks; the confirm text names the picked one.
			Assert.Contains("LanguageConfirmText: Do you want to change your language to Russian?", g.Screen);
			g.Do("click LanguageDenyButton", "wait 0.5");
			Assert.Contains("SettingsTitle: Settings", g.Screen);
			// A modal destroyed, as when its scene goes, is no longer called by the change.
			var noCoins = Object.FindObjectOfType<NoCoinsWarningModal>();
			// The text is read before the destroy so it can be compared afterwards; an unchanged
			// value shows the destroyed modal was not updated.
			string needMoreCoins = noCoins.needMoreCoins.text;
			Object.Destroy(noCoins.gameObject);

			// The result is checked on the settings modal, the Facebook label and the menu's coin
			// timer label, so texts outside the modal change too.
			var spanish = g.Do("click SpanishButton", "wait 0.5", "click LanguageConfirmButton", "wait 0.5", "screen");
			Assert.Equal(needMoreCoins, noCoins.needMoreCoins.text);
			Assert.Contains("SettingsTitle: Ajustes", spanish);
			Assert.Contains("SelectedLanguage: SPANISH", spanish);
			Assert.Contains("FacebookConnect: Conectar", spanish);
			Assert.Equal("Próxima moneda gratis en: ", Object.FindObjectOfType<CoinTimer>().timerLabel.text);
			Assert.DoesNotContain("LanguageConfirmText", spanish);
			g.Do("quit");

			var next = new Game(g.DataDir, g.CloudDir);
			// A new start on the same folders shows Spanish again, so the choice was saved.
			Assert.Contains("FacebookConnect: Conectar", next.Do("wait 6.5", "screen"));
		}

		[Fact]
		public void LoggingInToFacebookPaysTheRewardOnceAndSwapsTheLoginAndLogoutButtons()
		{
			var g = Game.Started();
			// Welcome 100 plus the 100 login reward gives 200 in the save at once.
			g.Do("click FacebookLoginButton", "wait 0.5", "click FacebookModalLoginButton", "wait 1");
			Assert.Equal(200, Save.Coins);
			Assert.DoesNotMatch(MenuLoginButton, g.Screen);
			// The shown count runs up from 100 toward 200, so a second later it reads 110 to 199
			// while the save already holds 200.
			Assert.Matches(@"CoinCount: 1[1-9]\d\n", g.Do("wait 1", "screen"));
			var done = g.Do("wait 3", "screen");
			Assert.Contains("modal: none", done);
			Assert.Contains("CoinCount: 200", done);

			// Logging out from settings hides the logout button and brings back the menu's login
			// button.
			g.Do("click SettingsButton", "wait 0.5", "click FacebookLogoutButton", "wait 0.1");
			Assert.False(FB.IsLoggedIn);
			Assert.DoesNotContain("FacebookLogoutButton", g.Screen);
			Assert.Matches(MenuLoginButton, g.Screen);

			// Once per profile: a second login pays nothing.
			g.Do("click SettingsFacebookLoginButton", "wait 0.5", "click FacebookModalLoginButton", "wait 5");
			Assert.True(FB.IsLoggedIn);
			Assert.Equal(200, Save.Coins);
			Assert.Contains("modal: none", g.Screen);
		}

		[Fact]
		public void AFailedOrCancelledLoginShowsTheErrorModalAndPaysNothing()
		{
			var g = Game.Started();
			g.Do("click FacebookLoginButton", "wait 0.5");

			// The failure is set just before the modal's login press, so only this attempt fails;
			// OK closes the error text but leaves the login modal to press again.
			FacebookStandIn.FailNextLogin("network");
			g.Do("click FacebookModalLoginButton", "wait 1");
			Assert.Contains("FacebookFailText: Facebook login failed. Please try again.", g.Screen);
			g.Do("click FacebookErrorOkButton", "wait 0.5");
			Assert.DoesNotContain("FacebookFailText", g.Screen);

			// A cancel ends like a failure: same error text, no login, still the welcome 100 coins
			// and the menu's login button.
			FacebookStandIn.CancelNextLogin();
			g.Do("click FacebookModalLoginButton", "wait 1");
			Assert.Contains("FacebookFailText", g.Screen);
			Assert.False(FB.IsLoggedIn);
			Assert.Equal(100, Save.Coins);
			Assert.Matches(MenuLoginButton, g.Screen);
		}

		/// A device logged in to Facebook from the menu: 200 coins with the login reward, of which
		/// the cloud has the 100 uploaded as the account was linked.
		static Game LoggedIn(string cloudDir = null)
		{
			// The six-second wait lets the login, the reward and the count-up finish, so no modal
			// is open when the game is returned.
			var g = Game.Started(null, cloudDir);
			g.Do("click FacebookLoginButton", "wait 0.5", "click FacebookModalLoginButton", "wait 6");
			return g;
		}

		/// Device A logs in and syncs its 200 coins; device B, on the same cloud with the welcome
		/// coins only and the login reward taken, logs in to the same account: the conflict modal
		/// shows both copies.
		static Game SecondDeviceInConflict()
		{
			var a = LoggedIn();
			a.Do("pause", "resume", "quit");
			var b = Game.Started(null, a.CloudDir);
			// Without this, B would also get the reward and reach 200, the same as the cloud, and
			// no conflict would show.
			Save.SetGameReward(RewardType.FacebookLogin, RewardState.Claimed);
			// Only half a second is waited, so the conflict modal is still open when the helper
			// returns.
			b.Do("click FacebookLoginButton", "wait 0.5", "click FacebookModalLoginButton", "wait 0.5");
			return b;
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheCopyPickedAndConfirmedWithYesIsAppliedAndBothCopiesAreThenEqual(bool keepLocal)
		{
			var g = SecondDeviceInConflict();
			var conflict = g.Screen;
			Assert.Contains("KeepLocalCoins: 100", conflict);
			Assert.Contains("LoadCloudCoins: 200", conflict);
			// Times are matched by pattern because they depend on the clock.
			Assert.Matches(@"KeepLocalTime: \d\d-\d\d-\d\d / \d\d:\d\d:\d\d", conflict);
			Assert.Matches(@"LoadCloudTime: \d\d-\d\d-\d\d / \d\d:\d\d:\d\d", conflict);

			// Select only opens a confirm step; the word must be typed before Confirm applies the
			// picked copy.
			g.Do(keepLocal ? "click KeepLocalButton" : "click LoadCloudButton", "click CloudSyncSelectButton", "wait 0.5",
				"type CloudSyncConfirmField yes", "click CloudSyncConfirmButton", "wait 0.5");
			Assert.Contains("CloudSyncSuccessText", g.Screen);
			g.Do("click CloudSyncOkButton", "wait 4");

			// Keeping local leaves 100 and loading the cloud gives 200; either way the save then
			// equals the cloud copy.
			Assert.Equal(keepLocal ? 100 : 200, Save.Coins);
			Assert.True(Save.Equals(Game.Cloud()));
			Assert.DoesNotContain("CloudSync", g.Screen);
			Assert.Contains("modal: none", g.Screen);
		}

		[Fact]
		public void AnyWordButYesAppliesNothing()
		{
			var g = SecondDeviceInConflict();
			// The cloud copy is taken first so its coin value can be compared after the attempt.
			var cloud = Game.Cloud();
			g.Do("click LoadCloudButton", "click CloudSyncSelectButton", "wait 0.5", "type CloudSyncConfirmField no", "click CloudSyncConfirmButton", "wait 3");

			Assert.DoesNotContain("CloudSyncSuccessText", g.Screen);
			// After a wrong word the confirm text stays up and neither copy changes.
			Assert.Contains("CloudSyncConfirmText", g.Screen);
			Assert.Equal(100, Save.Coins);
			Assert.Equal(cloud["Coins"].Value, Game.Cloud()["Coins"].Value);
		}

		[Fact]
		public void AConflictFoundAtTheStartShowsAtOnceAndTheQueuedModalsFollowIt()
		{
			var a = LoggedIn();
			a.Do("quit");
			// B gets 5 more coins and uploads them on pause and resume, so the cloud holds 205
			// while A's folder still holds 200.
			var b = LoggedIn(a.CloudDir);
			Grid.coinManager.AddCoin(5);
			b.Do("pause", "resume", "quit");

			// The conflict shows within half a second, before the preload and the doors finish.
			var g = new Game(a.DataDir, a.CloudDir);
			var start = g.Do("wait 0.5", "screen");
			Assert.Contains("modal: CloudSync", start);
			Assert.Contains("KeepLocalCoins: 200", start);
			Assert.Contains("LoadCloudCoins: 205", start);
			// An upper-case YES is accepted as well.
			g.Do("wait 6", "click KeepLocalButton", "click CloudSyncSelectButton", "wait 0.5",
				"type CloudSyncConfirmField YES", "click CloudSyncConfirmButton", "wait 0.5", "click CloudSyncOkButton", "wait 3");

			// After the conflict closes, this start's queued daily reward shows next, and no
			// exception was logged.
			Assert.Contains("modal: DailyReward", g.Screen);
			Assert.True(Save.Equals(Game.Cloud()));
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>
		/// Keeps the local copy, confirms with yes and dismisses the success message; used by the
		/// test that meets a conflict twice.
		/// </summary>
		static readonly string[] KeepLocal = { "click KeepLocalButton", "click CloudSyncSelectButton", "wait 0.5",
			"type CloudSyncConfirmField yes", "click CloudSyncConfirmButton", "wait 0.5", "click CloudSyncOkButton", "wait 4" };

		/// Another device writes the account's cloud copy while this one earns a coin.
		static void BothCopiesChange()
		{
			// Written straight to the cloud through PlayFab with empty callbacks; the local coin
			// added next makes both copies differ from the last sync.
			PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { "Coins", "300" } } }, r => { }, e => { });
			Grid.coinManager.AddCoin(1);
		}

		[Fact]
		public void AConflictAtALoginAfterOneShownFromTheQueueClosesWithTheLoginModal()
		{
			var g = LoggedIn();
			BothCopiesChange();
			// The pause and resume make the game sync, where it finds the conflict.
			Assert.Contains("modal: CloudSync", g.Do("pause", "resume", "wait 0.5", "screen"));
			g.Do(KeepLocal);
			// Dismisses the daily prize and logs out through settings, so the next login comes
			// from the menu.
			g.Do("wait 2", "click DailyPrizeOkButton", "wait 6", "click SettingsButton", "wait 0.5", "click FacebookLogoutButton", "click SettingsCloseButton", "wait 0.5");

			BothCopiesChange();
			// The second conflict shows right after the login modal's press.
			Assert.Contains("KeepLocalButton", g.Do("click FacebookLoginButton", "wait 0.5", "click FacebookModalLoginButton", "wait 0.5", "screen"));
			g.Do(KeepLocal);
			var settings = g.Do("click SettingsButton", "wait 0.5", "screen");
			Assert.Contains("modal: Settings", settings);
			// Once that conflict closes, opening settings shows no leftover login modal.
			Assert.DoesNotContain("FacebookModalLoginButton", settings);
		}

		[Fact]
		public void TheDebugBuildsCheatPanelAddsTheTypedCoinsAndUnlocksEveryPrize()
		{
			// Set here and reset in finally, so the other tests see a release build even if an
			// assert fails.
			Debug.isDebugBuild = true;
			try
			{
				var g = Game.Started();
				// The version button opens the cheat panel; 25 typed coins on top of the welcome
				// 100 give 125.
				g.Do("click SettingsButton", "wait 0.5", "click GameVersionButton", "type CheatCoinAmount 25", "click CheatAddCoinsButton");
				Assert.Equal(125, Save.Coins);
				g.Do("click CheatUnlockPrizesButton");
				foreach (var collection in Grid.prizeManager.prizeList.collections)
					Assert.True(Grid.prizeManager.IsCollectionComplete(collection));
				// Completing every collection counts the Prize_Complete stat once.
				Assert.Equal(1, Save.GetStat("Prize_Complete"));
			}
			finally
			{
				Debug.isDebugBuild = false;
			}
		}

		[Fact]
		public void AReleaseBuildDoesNotOpenTheCheatPanel()
		{
			var g = Game.Started();
			// The same taps as the debug test, without the flag, leave no cheat button on screen.
			g.Do("click SettingsButton", "wait 0.5", "click GameVersionButton");
			Assert.DoesNotContain("CheatAddCoinsButton", g.Screen);
		}
	}
}
