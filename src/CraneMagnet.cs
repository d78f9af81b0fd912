/*
 * Tracks objects currently inside this trigger and, while isOn, pulls each one toward the magnet
 * every physics step.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraneMagnet : MonoBehaviour
{
	public bool isOn;
	public List<GameObject> inRange;
	public ParticleSystem particles;

	public float magnetStrength = 1f;

	// Start is called before the first frame update
	void Start()
	{
		inRange = new List<GameObject>();
	}

	private void OnTriggerEnter(Collider collider)
	{
		// The Contains check keeps an object listed once even if it enters again before leaving.
		if (collider.gameObject != null && !inRange.Contains(collider.gameObject)) {
			inRange.Add(collider.gameObject);
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		if (collider.gameObject != null && inRange.Contains(collider.gameObject)) {
			inRange.Remove(collider.gameObject);
		}
	}

	public void ClearData()
	{
		inRange.Clear();
	}

	void FixedUpdate()
	{
		if (isOn) {
			foreach (var item in inRange) {
				// Normalizing makes the pull the same at any distance; each step applies
				// magnetStrength times fixedDeltaTime.
				Vector3 direction = transform.position - item.transform.position;
				direction.Normalize();
				item.GetComponent<Rigidbody>().AddForce(direction * magnetStrength * Time.fixedDeltaTime, ForceMode.Force);
			}
		}
	}
}
