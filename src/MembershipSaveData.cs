/*
 * Holds a membership tier with optional start and reward-claim dates, and builds a JSON-style
 * string from them by hand.
 */
using System;

public class MembershipSaveData {

  public MembershipType playerMembership;
  public DateTime? membershipStartDate;
  public DateTime? membershipRewardClaimDate;

  public MembershipSaveData(MembershipType playerMembership, DateTime? membershipStartDate, DateTime? membershipRewardClaimDate)
  {
    this.playerMembership = playerMembership;
    this.membershipStartDate = membershipStartDate;
    this.membershipRewardClaimDate = membershipRewardClaimDate;
  }

  public string GetSaveDataString()
  {
    // The tier is written as its integer value. Dates use DateTime's culture-dependent ToString
    // inside quotes, so a reader must parse that same format.
    string save = "{" +
      "\"playerMembership\":" + (int)playerMembership + "," + 
      "\"membershipStartDate\":\"" + membershipStartDate.ToString() + "\"," +
      "\"membershipRewardClaimDate\":\"" + membershipRewardClaimDate.ToString() + "\"" +
    "}";

    return save;
  }
  
}
