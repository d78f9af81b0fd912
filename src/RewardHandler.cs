/*
 * Steps through a RewardData's rewards one at a time on a RewardModal. SetModal hooks ShowRewards
 * to the modal's hide, so each dismissal shows the next entry. Once all are shown, the
 * OnFinishRewards listeners get the data. SetRewards must come before ShowRewards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Lanretor.Util;

public class RewardHandler : MonoBehaviour
{

    private RewardModal rewardModal;
    private RewardData _rewardData;

    private int rewardsIndex;
    private string[] keys;
    private Action<RewardData> _onFinishRewards;

    public event Action<RewardData> OnFinishRewards
    {
        add
        {
            _onFinishRewards -= value;
            _onFinishRewards += value;
        }
        remove
        {
            _onFinishRewards -= value;
        }
    }

    private int _multiplierReward;

    public void SetRewards(RewardData rewardData)
    {
        _rewardData = rewardData;
        // Snapshot of the table's keys, fixing the order the rewards are shown in.
        keys = new string [rewardData.rewardTable.Keys.Count];
        rewardData.rewardTable.Keys.CopyTo(keys, 0);
        rewardsIndex = 0;
        _multiplierReward = 1;
    }

    GameRewardDataPair gameRewardHolder;

    public void ShowRewards()
    {
        if (rewardsIndex < keys.Length)
        {
            var rewardPair = _rewardData.rewardTable[keys[rewardsIndex]];
            gameRewardHolder = rewardPair;

            rewardsIndex ++;
            ShowReward(rewardPair);
        }
        else
        {
            if(_onFinishRewards != null)
                _onFinishRewards(_rewardData);
        }
    }

    private void ShowReward(GameRewardDataPair rewardPair)
    {
        rewardModal.SetData(rewardPair, _multiplierReward);
        rewardModal.Show();
    }

    public void SetModal(RewardModal modal)
    {
        rewardModal = modal;
        rewardModal.OnHideRewardModal += ShowRewards;
    }

    public void RemoveRewards()
    {
        if(rewardModal != null)
        {
            rewardModal.OnHideRewardModal -= ShowRewards;
        }

        Grid.promoHandler.RemoveFinishReward();
    }

    /// <summary>
    /// Steps back one so the next ShowRewards shows the same reward again with the multiplier:
    /// after the first reward the index is 1, so it returns to 0, and the Max keeps it from going
    /// below 0.
    /// </summary>
    public void SetMultiplier(int multiplierReward)
    {
        _multiplierReward = multiplierReward;
        rewardsIndex = Mathf.Max(0, rewardsIndex - 1);
    }
}
