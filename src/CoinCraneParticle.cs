/*
 * Animates one collected coin. The object first glides in a straight line to the show point and
 * pauses for one second. It then travels from the show point to the coin target along a bowed
 * path, whose bend comes from a randomly chosen curve and a random side, while its scale follows
 * scaleCurve. On arrival it credits one coin through Grid.coinManager and destroys itself, so each
 * AnimateTo call ends the object's life.
 */
using UnityEngine;
using System.Collections;
using System;

public class CoinCraneParticle : MonoBehaviour {

	public AnimationCurve[] curves;
	public AnimationCurve scaleCurve;
	public float perpScale = 20;

	public void AnimateTo(Vector3 show, float showSpeed, Vector3 coin, float coinSpeed) {
		StartCoroutine (AnimateRoutine (show, showSpeed, coin, coinSpeed));
	}

	IEnumerator AnimateRoutine(Vector3 show, float showSpeed, Vector3 coinWorld, float coinSpeed) {
		// curves must hold at least one curve; integer Random.Range excludes its upper bound, so
		// every index it returns is valid.
		AnimationCurve randomCurve = curves[UnityEngine.Random.Range(0, curves.Length)];

		// Integer Range(0, 2) yields 0 or 1, giving an even chance of bending to either side.
		float perpendicularScale = UnityEngine.Random.Range (0, 2) == 0 ? perpScale : -perpScale;

		while (Vector3.Distance (transform.position, show) > 0.01f) {
			transform.position = Vector3.MoveTowards (transform.position, show, Time.deltaTime * showSpeed);
			yield return null;
		}

		yield return new WaitForSeconds (1);

		Vector3 coin = coinWorld;

		Vector3 startPosition = transform.position;
		Vector3 direction = (coin - startPosition).normalized;
		Vector3 perpendicular = new Vector3 (-direction.y, direction.z, direction.x);
		perpendicular *= perpendicularScale;
		float progress = 0;
		// progress grows by elapsed seconds, so this leg lasts about one second.
		while (progress < 1) {
			float lerped = randomCurve.Evaluate (progress);
			float localscale = scaleCurve.Evaluate (progress);
			// The base point is recomputed from show every frame and the curve offset is added on
			// top, so offsets never accumulate between frames.
			transform.position = Vector3.Lerp (show, coin, progress);
			transform.position += perpendicular * lerped;

			transform.localScale = new Vector3(localscale, localscale, localscale);

			progress += Time.deltaTime;
			yield return null;
		}
		Grid.coinManager.AddCoin (1, true);
		Destroy (gameObject);
	}
}
