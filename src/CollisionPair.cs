using UnityEngine;

/// <summary>
/// Value type holding the trigger collider, the collider that touched it and the forwarder's index.
/// </summary>
public class CollisionPair {

	public Collider trigger;
	public Collider target;
	public int index;

	public CollisionPair(Collider trigger, Collider target, int index) {
		this.trigger = trigger;
		this.target = target;
		this.index = index;
	}

	public override bool Equals(System.Object obj)
	{
		if (obj == null || GetType () != obj.GetType ()) {
			return false;
		}

		CollisionPair objAsPair = (CollisionPair)obj;

		// Two pairs are equal only when both colliders are the same objects and the index matches.
		return trigger == objAsPair.trigger && target == objAsPair.target && index == objAsPair.index;
	}
}
