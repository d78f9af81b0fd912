/*
 * Assigns a camera to the Canvas on this object on enable and after each scene load, using the
 * assigned camera or else Camera.main.
 */
using UnityEngine;

[RequireComponent (typeof (Canvas))]
public class MainCameraAssigner : MonoBehaviour {

  public Camera camera;

  private void OnEnable()
  {
    CheckCamera();
  }

  /// <summary>
  /// Unity's legacy scene-loaded message re-runs the check, because a new scene can bring a
  /// different main camera.
  /// </summary>
  private void OnLevelWasLoaded(int level)
  {
    CheckCamera();
  }

  private void CheckCamera()
  {
    Canvas canvas = GetComponent<Canvas>();

    if (camera != null)
    {
      canvas.worldCamera = camera;
    } else
    {
      canvas.worldCamera = Camera.main;
    }
  }

}
