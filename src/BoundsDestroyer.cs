/*
 * Destroys any object that enters this trigger, then tells an optional delegate which object was
 * removed.
 */
using UnityEngine;

public class BoundsDestroyer : MonoBehaviour {

  public IBoundsDestroyer boundsDestroyerDelegate;

  private void OnTriggerEnter (Collider other)
  {
    // Unity's Destroy takes effect at the end of the frame, so the delegate below still gets a
    // usable reference.
    Destroy(other.gameObject);

    if (boundsDestroyerDelegate != null)
      boundsDestroyerDelegate.OnDestroyItem(other.gameObject);
  }
}
