/*
 * Serializable pairing of a membership type with its badge sprite, for editing in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class MembershipBadgePair {

  public MembershipType membershipType;
  public Sprite badgeSprite;
  
}
