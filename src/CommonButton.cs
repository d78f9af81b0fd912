/*
 * Plays the common button click sound through the sound manager when OnClick is called.
 */
using UnityEngine;

public class CommonButton: MonoBehaviour {

  public void OnClick()
  {
    Grid.soundManager.PlaySingleClip("common_button", 1);
  }
}
