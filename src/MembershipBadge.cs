/*
 * Holds badge UI references and a membership-to-sprite list, and opens the shop through the game
 * manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MembershipBadge : MonoBehaviour {

  public Image membershipBadge;
  public List<MembershipBadgePair> badgeSprites;

  public Button badgeButton;

  private void Start()
  {
    SetMembershipBadge();
  }

  private void OnDisable()
  {
    
  }

  private void SetMembershipBadge()
  {
  }

  public void LoadShop()
  {
    Grid.gameManager.LoadShop();
  }
}
