/*
 * Tracks CraneItem objects inside this trigger and, on ApplyForce, pushes each one by direction
 * times shakeForce.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraneShaker : MonoBehaviour
{
	public List<GameObject> colliding;
	public float shakeForce = 20f;

	void Start()
	{
		colliding = new List<GameObject>();
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.GetComponent<CraneItem>() != null && !colliding.Contains(collider.gameObject)) {
			colliding.Add(collider.gameObject);
		}
	}

	void OnTriggerExit(Collider collider)
	{
		// Exit needs no CraneItem check, because only CraneItem objects were ever added.
		if (colliding.Contains(collider.gameObject)) {
			colliding.Remove(collider.gameObject);
		}
	}

	public void ApplyForce(Vector3 direction)
	{
		for (int i = 0; i < colliding.Count; i++) {
			colliding[i].GetComponent<Rigidbody>().AddForce(direction * shakeForce);
		}
	}
}
