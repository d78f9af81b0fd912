/*
 * Relays this object's trigger enter, stay and exit callbacks to a delegate. Each call packs its
 * own collider, the other collider and an index into a CollisionPair, so one receiver can tell
 * several forwarders apart.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CollisionForwarder : MonoBehaviour
{
	public ICollisionForwarder collisionDelegate;
	private Collider myCollider;

	/// <summary>
	/// Copied into every pair this forwarder sends.
	/// </summary>
	public int index;

	void Start ()
	{

		myCollider = GetComponent<Collider> ();

	}

	public void OnTriggerEnter (Collider collider)
	{
		// With no delegate set, trigger events are dropped.
		if (collisionDelegate != null)
		{
			collisionDelegate.OnColliderTriggerEnter (new CollisionPair (myCollider, collider, index));
		}
	}

	public void OnTriggerExit (Collider collider)
	{
		if (collisionDelegate != null)
		{
			collisionDelegate.OnColliderTriggerExit (new CollisionPair (myCollider, collider, index));
		}
	}

	public void OnTriggerStay (Collider collider)
	{
		if (collisionDelegate != null)
		{
			collisionDelegate.OnColliderTriggerStay (new CollisionPair (myCollider, collider, index));
		}
	}
}
