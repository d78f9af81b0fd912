/*
 * Starts the prize animation by setting willShowPrizeEffect and spawns the particle prefab at
 * prizeParticlesSpawnPoint without parenting it; DidFinishAnimation destroys this object.
 */
using UnityEngine;
using System.Collections;

public class CranePrizeEffect : MonoBehaviour {

	public Animator anim;
	public Transform prizeParticlesSpawnPoint;
	public GameObject prefab;

	private GameObject particles;

	// Use this for initialization
	public IEnumerator Start () {
		anim.SetBool("willShowPrizeEffect", true);
		particles = Instantiate(prefab);
		particles.transform.position = prizeParticlesSpawnPoint.position;
		yield return null;
	}

	private void DidFinishAnimation() {
		Destroy(gameObject);
	}
}
