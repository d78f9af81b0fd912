/*
 * Launches count coin particles one after another, each delayed delayPerItem more than the last.
 * Each flies from startTransform to a random point around showTransform and then on to
 * coinTransform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraneParticleManager : MonoBehaviour
{
	public GameObject craneParticlePrefab;
	public Transform startTransform;
	public Transform showTransform;
	public RectTransform coinTransform;

	public float showSpeed = 4f;
	public float coinSpeed = 1f;

	public float offsetWidth = 0.5f;
	public float delayPerItem = 0.05f;

	public void AnimateCount(int count)
	{
		for (int i = 0; i < count; i++) {
			// With delayPerItem 0.05 and count 3, particles start at 0, 0.05 and 0.1 s. The show
			// position is read here, not when each particle spawns.
			StartCoroutine(AnimateParticle(i * delayPerItem, showTransform.position));
		}
	}

	private IEnumerator AnimateParticle(float delay, Vector3 showPoint)
	{
		yield return new WaitForSeconds(delay);
		GameObject craneParticle = Instantiate(craneParticlePrefab);
		craneParticle.transform.localScale = Vector3.one;
		craneParticle.transform.position = startTransform.position;
		CoinCraneParticle particle = craneParticle.GetComponent<CoinCraneParticle>();

		Vector3 showOffset = new Vector3(Random.Range(-offsetWidth, offsetWidth), Random.Range(-offsetWidth, offsetWidth));
		particle.AnimateTo(showPoint + showOffset, showSpeed, coinTransform.position, coinSpeed);
	}
}
