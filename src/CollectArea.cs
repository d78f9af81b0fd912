/*
 * Generic trigger volume. On each trigger entry it runs the OnCollect hook, then passes the
 * entering object's T component to the delegate if both exist.
 */
using UnityEngine;

[RequireComponent(typeof (Collider))]
public class CollectArea<T> : MonoBehaviour where T : BaseItem
{

  public ICollectArea<T> collectDelegate;

  public Collider collecter;

  // Use this for initialization
  void Start ()
  {
    collecter = GetComponent<Collider>();
  }

  private void OnTriggerEnter (Collider collider)
  {
    // OnCollect runs for every entering collider, including ones without a T component.
    OnCollect();
    
    T item = collider.GetComponent<T>();

    if (item != null && collectDelegate != null) {
      collectDelegate.DidCollectItem(item);
    }
  }

  /// <summary>
  /// Hook for subclasses; the base version does nothing.
  /// </summary>
  protected virtual void OnCollect ()
  {
  }
}
