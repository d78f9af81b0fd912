using System.Collections.Generic;
using Lanretor.Social;
using Lanretor.Util;
using PlayFab.ClientModels;
using Xunit;

namespace Tests
{
	/// The profile, the local save and the cloud copy, as AccountManager joins them.
	public class AccountTests
	{
		static PlayerData Save
		{
			get { return SingletonBehaviour<AccountManager>.Instance.SaveData; }
		}

		/// The login reward is taken first, so that the coins show which copy was kept.
		static void LogInToFacebook()
		{
			Save.SetGameReward(RewardType.FacebookLogin, RewardState.Claimed);
			SingletonBehaviour<FacebookManager>.Instance.LogInWithReadPermissions((m, r) => { }, (m, r) => { });
		}

		[Fact]
		public void TheCloudRecordsCarryTheWholeProfile()
		{
			new Game().Do("wait 1");
			var save = Save;
			var day = new System.DateTime(2026, 3, 4, 5, 6, 7);
			save.Coins = 12;
			save.SetPowerUp(PowerupType.UC_Bomb, 3);
			save.CollectPrize("robot");
			save.SetGameReward(RewardType.DailyReward, RewardState.Claimed);
			save.DailiesEarned = 4;
			save.DailyRewardClaimDate = day;
			save.MembershipType = (int)MembershipType.Silver;
			save.MembershipStartDate = day;
			save.IncrementStat("UC_Games_Played", 5);
			save.HasPurchasedInApp = true;

			var copy = new PlayerData();
			var records = new Dictionary<string, UserDataRecord>();
			foreach (var pair in save.GetUserData())
				records[pair.Key] = new UserDataRecord { Value = pair.Value };
			copy.IngestUserData(records);

			Assert.Equal(12, copy.Coins);
			Assert.Equal(3, copy.GetPowerUp(PowerupType.UC_Bomb));
			Assert.True(copy.HasCollectedPrize("robot"));
			Assert.Equal(RewardState.Claimed, copy.GetGameReward(RewardType.DailyReward));
			Assert.Equal(4, copy.DailiesEarned);
			Assert.Equal(day, copy.DailyRewardClaimDate);
			Assert.Equal((int)MembershipType.Silver, copy.MembershipType);
			Assert.Equal(day, copy.MembershipStartDate);
			Assert.Equal(5, copy.GetStat("UC_Games_Played"));
			Assert.True(copy.HasPurchasedInApp);
		}

		[Fact]
		public void AFirstStartMakesAProfileWithTheDefaultsAndStartsTheGame()
		{
			var game = new Game();
			game.Do("wait 5");

			Assert.Equal(0, Save.Coins);
			Assert.True(Save.IsMusicEnabled && Save.IsSFXEnabled);
			Assert.Equal(RewardState.Disabled, Save.GetGameReward(RewardType.Initial_Reward));
			Assert.Contains("scenes: 1 _MainMenu", game.Screen);
		}

		[Fact]
		public void CoinsSavedOnTheDeviceAreThereAfterARestart()
		{
			var first = new Game();
			first.Do("wait 5");
			Grid.coinManager.AddCoin(42);
			first.Do("quit");

			new Game(first.DataDir, first.CloudDir).Do("wait 1");

			Assert.Equal(42, Save.Coins);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ACloudCopyThatDiffersIsResolvedEitherWayToEqualCopies(bool keepLocal)
		{
			var deviceA = new Game();
			deviceA.Do("wait 5");
			Grid.coinManager.AddCoin(7);
			LogInToFacebook();
			deviceA.Do("quit");

			var deviceB = new Game(Game.NewDir(), deviceA.CloudDir);
			deviceB.Do("wait 5");
			Grid.coinManager.AddCoin(3);
			int conflicts = 0;
			Grid.cloudSyncManager.OnDataConflict += (local, cloud) => conflicts++;
			LogInToFacebook();
			Assert.Equal(1, conflicts);

			Grid.cloudSyncManager.SetConflictResolution(keepLocal);
			Grid.cloudSyncManager.FinishCloudSync();

			Assert.Equal(keepLocal ? 3 : 7, Save.Coins);
			Assert.True(Save.Equals(Game.Cloud()));
		}
	}
}
