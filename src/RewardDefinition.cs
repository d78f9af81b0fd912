/*
 * Serializable link between a powerup type, its sprite and a description text, editable in the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class RewardDefinition {

  public PowerupType type;
  public Sprite sprite;
  public string description;

}
