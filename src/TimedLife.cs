/*
 * Destroys its own GameObject once duration seconds have passed after Start.
 */
using System.Collections;
using UnityEngine;

public class TimedLife : MonoBehaviour {
	public float duration = 1.0f;

	IEnumerator Start() {
		yield return new WaitForSeconds(duration);
		Destroy(gameObject);
	}
}
