using UnityEngine;

/// <summary>
/// Turns each frame to face the target. The target must be assigned.
/// </summary>
public class ObjectFollower : MonoBehaviour
{
	public Transform target;

	// Update is called once per frame
	void Update()
	{
		transform.LookAt(target.position);
	}
}
