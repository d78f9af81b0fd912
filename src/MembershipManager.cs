/*
 * Tracks the player's membership tier and daily membership rewards. When the app resumes in the
 * main menu scene, it checks for an active membership and runs the expiry check. If no reward was
 * claimed today, it sets rewardsToEarn to the number of calendar days since the last claim, and
 * OnFinishEarnReward counts that queue down as each reward modal completes. Lookups by membership
 * or chest type search the list copied from shopItemData in Initialize, so Initialize must run
 * first. SetMembership stores the tier in the account save data and raises OnSetMembership.
 */
using System;
using System.Collections.Generic;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MembershipManager : MonoBehaviour {

  public ShopItemListData shopItemData;
  /// <summary>
  /// Stays null until Initialize runs with shopItemData set. The Get*Item lookups throw before
  /// that.
  /// </summary>
  private List<ShopItem> shopItems;

  public GameObject membershipRewardPanel;

  private MembershipType playerMembership;
  
  private int daysLeft;
  /// <summary>
  /// Null means no claim recorded. HasClaimedReward then returns false and GetDaysPassed returns 1.
  /// </summary>
  private DateTime? lastClaimRewardDate;

  /// <summary>
  /// Number of rewards still to hand out in the current run. It is lowered by OnFinishEarnReward.
  /// </summary>
  private int rewardsToEarn;

  public event Action OnSetMembership;

  public MembershipType PlayerMembership{
    get { return this.playerMembership; }
  }

  // Use this for initialization
  void Start () {
    Initialize();
  }

  public void Initialize()
  {
    if (shopItemData != null)
    {
      shopItems = shopItemData.shopItemList;
    }
  }

  private void OnDisable()
  {
  }

  private void OnApplicationPause(bool pauseStatus)
  {
    if (pauseStatus)
    {
      // App is closing or going to background
    } else
    {
      // App is opening or coming back from background
      if (SceneManager.GetActiveScene().name == "_MainMenu")
      {
        CheckMembershipRewards();
      }
    }
  }

  /// <summary>
  /// Checks the player's membership. If the player has no membership, do nothing.
  /// If the player's membership is active, check how many days they have left.
  /// If the player's membership is expired, reset the player membership.
  /// 
  /// If the player's membership is active and they have not claimed today's rewards, earn rewards.
  /// </summary>
  private void CheckMembershipRewards()
  {
    if (!HasActiveMembership())
    {
      print("There is no active membership.");
      return;
    }

    // Player has an active membership.
    CheckMembershipExpiry();

    // Check if membership is still active.
    if (HasActiveMembership())
    {
      if (HasClaimedReward())
      {
        print ("Player has already claimed reward for today.");
        return;
      }

      // A last claim three calendar days ago gives 3 rewards.
      int daysPassed = GetDaysPassed(lastClaimRewardDate);
      EarnRewardsForDays(daysPassed);
    }
  }

  public void EarnRewardsForDays(int days)
  {
    // Overwrites any count left over from an earlier run.
    rewardsToEarn = days;
    print ("Unclaimed rewards: " + rewardsToEarn);

    CheckRewardsToEarn();
  }

  private void CheckRewardsToEarn()
  {
    // Zero or negative counts do nothing.
    if (rewardsToEarn > 0)
    {
      EarnReward();
    }
  }

  /// <summary>
  /// Determines reward based on player's membership type and records the claim date.
  /// </summary>
  public void EarnReward()
  {
    MembershipShopItem item = GetMembershipItem(playerMembership);

    // Stamping the claim time makes HasClaimedReward true for the rest of this calendar day.
    lastClaimRewardDate = DateTime.Now;
  }

  // Called when the reward modal completes
  private void OnFinishEarnReward()
  {
    // Decrementing and then rechecking chains the rewards: each finished modal starts the next one
    // until the count reaches zero.
    rewardsToEarn--;
    CheckRewardsToEarn();
  }

  private void ShowMembershipReward(RewardData rewardData)
  {
    GameObject rewardModalObj = Instantiate(membershipRewardPanel);
    RewardModalHandler rewardModal = rewardModalObj.GetComponent<RewardModalHandler>();
    rewardModal.OnComplete = OnFinishEarnReward;

    rewardModal.ShowReward(rewardData);
  }

  public MembershipShopItem GetMembershipItem(MembershipType membershipType)
  {
    print("Getting membership item of type " + membershipType);
    // An item matches only if its itemType is Membership and its runtime type is
    // MembershipShopItem. The first match wins.
    var shopItem = shopItems.Find(x => x.itemType == ItemType.Membership
      && x is MembershipShopItem &&
      ( (MembershipShopItem)x).membershipType == membershipType);

    // Find returns null when nothing matches, and casting null does not throw, so the result is
    // null.
    MembershipShopItem membershipShopItem = (MembershipShopItem)shopItem;

    if (membershipShopItem != null)
    {
      print("Found membership item: " + membershipShopItem);
    } else
    {
      print ("Did not find a membership item of type " + membershipType);
    }

    return membershipShopItem;
  }

  public ChestShopItem GetChestItem(ChestType chestType)
  {
    var shopItem = shopItems.Find(x => x.itemType == ItemType.Chest
      && x is ChestShopItem &&
      ( (ChestShopItem)x).chestType == chestType);

    ChestShopItem chestShopItem = (ChestShopItem)shopItem;

    return chestShopItem;
  }

  private bool HasClaimedReward()
  {
    if (lastClaimRewardDate == null)
      return false;

    print("Last reward claimed at " + lastClaimRewardDate);

    int daysPassed = GetDaysPassed(lastClaimRewardDate);

    // A difference under 1 means the same calendar day. A clock moved backwards gives a negative
    // value, which also counts as claimed.
    return daysPassed < 1;
  }

  private int GetDaysPassed(DateTime? startDate)
  {
    if (startDate == null)
      return 1;

    DateTime now = DateTime.Now;
    // Strips the time of day, so a claim at 23:59 and a check at 00:01 the next day count as one
    // day apart.
    startDate = new DateTime(startDate.Value.Year, startDate.Value.Month, startDate.Value.Day);
    now = new DateTime(now.Year, now.Month, now.Day);

    TimeSpan diff = now.Subtract((DateTime)startDate);

    return diff.Days;
  }

  public bool HasActiveMembership()
  {
    return this.playerMembership != MembershipType.None;
  }

  private void CheckMembershipExpiry()
  {
    DateTime? startDate = null;

    if (playerMembership == MembershipType.None)
    {
      print("There is no active membership.");
      return;
    }

    if (startDate == null)
    {
      print("Cannot find a vaild membership start date.");
      return;
    }

    print("Player has an active " + playerMembership.ToString() + " membership which started last " + startDate);

    MembershipShopItem item = GetMembershipItem(this.playerMembership);
    DateTime endDate = ((DateTime)startDate).AddDays(item.duration);
    daysLeft = endDate.Subtract(DateTime.Now).Days;

    if (daysLeft < 0)
    {
      print ("Player membership which started last " + startDate + " has expired today.");
      ResetMembership();
    } 
  }

  private void ResetMembership()
  {
    print ("Membership expired. Resetting membership data.");
    SetMembership(MembershipType.None, null);
  }

  public void SetMembership(MembershipType membershipType, DateTime? startDate)
  {
    this.playerMembership = membershipType;
    // The tier is stored as its integer enum value.
    AccountManager.Instance.SaveData.MembershipType = (int) playerMembership;
    AccountManager.Instance.SaveData.MembershipStartDate = DateTime.Now;

    CheckMembershipExpiry();

    // The null check skips raising the event when nothing is subscribed.
    if (OnSetMembership != null)
    {
      OnSetMembership();
    }
  }

  public int DaysLeft
  {
    get { return daysLeft; }
  }

  public float CoinDiscount
  {
    get
    {
      // No membership means no discount. Otherwise the value comes from the matching shop item,
      // and this throws if none is found.
      if (playerMembership == MembershipType.None)
      {
        return 0;
      }
      else {
        return GetMembershipItem (playerMembership).coinDiscount;
      }
    }
  }
}
