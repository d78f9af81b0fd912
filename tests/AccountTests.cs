/*
 * Checks that each profile field set on the current save survives the cloud record form.
 * GetUserData turns the save into key/value strings, each is wrapped as a UserDataRecord, and
 * IngestUserData reads them into a new PlayerData, whose fields are then compared with what was
 * set.
 */
using System.Collections.Generic;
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

		[Fact]
		public void TheCloudRecordsCarryTheWholeProfile()
		{
			// A second of game time is run before Save is read from the AccountManager singleton.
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

			// The copy starts from a new PlayerData, so a field the records leave out shows its
			// default here, not the value set above.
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
	}
}
