using Lanretor.Util;
using Xunit;

namespace Tests
{
	/// The rewards and the power-up stock, as RewardsManager and PowerupManager keep them in the save,
	/// and the modal queue that shows them.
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
	}
}
