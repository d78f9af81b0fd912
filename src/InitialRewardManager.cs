/*
 * CheckReward shows the InitialReward modal whenever the rewards manager reports that the initial
 * reward has not been claimed.
 */
using UnityEngine;

public class InitialRewardManager : MonoBehaviour {

	public void CheckReward()
	{
		bool hasClaimed = Grid.rewardsManager.HasClaimedReward(RewardType.Initial_Reward);

        if (!hasClaimed) {
            EarnInitialReward ();
        }
	}

	private void EarnInitialReward()
	{
        Grid.modalManager.ShowModal(ModalGroupType.InitialReward);
	}


}
