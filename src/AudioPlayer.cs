using UnityEngine;

public class AudioPlayer : MonoBehaviour {

  public AudioSource source;

  public bool OnStart;
  public bool OnAwake;

  private void Start()
  {
    if (OnStart) {
        Grid.soundManager.PlaySingle(source, "fire_impact");
    }
  }

  /// <summary>
  /// Plays once on awake when OnAwake is set.
  /// </summary>
  private void Awake()
  {
    if (OnAwake)
    {
        Grid.soundManager.PlaySingle(source, "fire_impact");
    }
  }
}
