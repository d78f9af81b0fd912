/*
 * Moves a chosen crane item to the drop point as a powerup. AnimatedThrow lifts the item
 * kinematically, fades its emission and shrinks it, then hides it and moves the abducter effect.
 * The item reappears at the drop point with its spawn rotation and grows back. The manager is told
 * through DidUseInstaprize before the item's scale and physics are restored.
 */
using UnityEngine;
using System.Collections;

public class CraneInstaprizePowerup : MonoBehaviour {

	public AudioSource audioSource;
	public GameObject particleEffectShrink;
	public GameObject particleEffectSpawn;
	public CraneManager manager;
	public GameObject touchLayer, textLayer;
	public Transform instraDropPoint;
	public AnimationCurve scaleHideAnimation, scaleShowAnimation;
	public GameObject abducter;
	public ParticleSystem particles;
	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource> ();
	}

	public void Use(CraneItem craneItem) {
		EnablePowerup (false);
		StartCoroutine(AnimatedThrow (craneItem, instraDropPoint.position, 30));
	}

	public void EnablePowerup(bool shouldEnable) {
		touchLayer.SetActive (shouldEnable);
		textLayer.SetActive (shouldEnable);
	}

	IEnumerator AnimatedThrow(CraneItem craneItem, Vector3 targetPosition, float throwAngle) {
		Grid.soundManager.PlaySingle (audioSource, "uc_laser");
		particles.Play ();
		abducter.transform.position = craneItem.transform.position;
		// The item stays reserved for the whole sequence and is released only in the final step.
		craneItem.SetReserve (true);

		var throwable = craneItem.gameObject;
		var startPosition = throwable.transform.position;
		var endFloatPosition = startPosition + Vector3.up * 5f;

		var body = throwable.GetComponent<Rigidbody> ();
		// Kinematic so gravity and collisions don't move the item during the scripted motion; this
		// is undone at the end.
		body.isKinematic = true;


		var rotated = GetRotatedOrientation (craneItem);

		float progress = 0;
		// MoveTowards treats progress as a distance from the start. At progress 0.5 the item is
		// 0.5 units up, and since progress stops just past 1, it rises about one of the five
		// units.
		while(progress <= 1) {
			throwable.transform.position = Vector3.MoveTowards (startPosition, endFloatPosition, progress);
			progress += Time.deltaTime;
			yield return null;
		}
		Grid.soundManager.PlaySingle (audioSource, "uc_laser");
		var white = Color.white;
		white.a = 1;
		var black = Color.black;
		black.a = 0;
		// Fade and shrink run side by side at rate 2, about half a second each, and only the scale
		// coroutine is awaited.
		StartCoroutine (AnimateColor (craneItem, black, white, 2));
		yield return StartCoroutine (AnimateScale (craneItem, scaleHideAnimation, 2));
		StartCoroutine(DelayedSpawnParticle (particleEffectShrink, throwable.transform.position, 0));

		Grid.soundManager.PlaySingle (audioSource, "arcane_impact");
		// AnimateScale stops at its last sampled value, not at the curve's end, so a near-zero
		// scale is forced before hiding.
		throwable.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
		throwable.SetActive (false);

		abducter.transform.position = targetPosition;
		// The item stays hidden for this pause before it appears at the target.
		yield return new WaitForSeconds (0.9f);

		throwable.SetActive (true);
		craneItem.transform.rotation = rotated;


		throwable.transform.position = targetPosition;


		StartCoroutine(DelayedSpawnParticle (particleEffectSpawn, targetPosition, 0));

		Grid.soundManager.PlaySingle (audioSource, "arcane_impact");

		StartCoroutine (AnimateColor (craneItem, white, black, 2));
		yield return StartCoroutine (AnimateScale (craneItem, scaleShowAnimation, 2));
		particles.Stop ();

		if (manager != null) {
			manager.DidUseInstaprize ();
		}


		audioSource.Stop ();
		// Scale snaps back to startScale because the show curve's last sample may fall short of
		// its end value.
		throwable.transform.localScale = craneItem.startScale;
		body.isKinematic = false;
		craneItem.SetReserve (false);
	}

	IEnumerator DelayedSpawnParticle(GameObject prefab, Vector3 position, float delay) {
		yield return new WaitForSeconds (delay);
		GameObject particle = GameObject.Instantiate (prefab);
		particle.transform.position = position;
	}

	Quaternion GetRotatedOrientation(CraneItem item) {
		return Quaternion.Euler(item.spawnRotation);
	}

	IEnumerator AnimateColor(CraneItem item, Color startColor, Color endColor, float scale) {
		float progress = 0;
		while (progress <= 1) {
			item.SetEmissionColor (Color.Lerp (startColor, endColor, progress));
			// The rate multiplies elapsed time, so a rate of 2 finishes the fade in about 0.5 s.
			progress += Time.deltaTime * scale;
			yield return null;
		}
	}

	IEnumerator AnimateScale(CraneItem item, AnimationCurve curve, float scaleSpeed) {
		float progress = 0;
		while (progress <= 1) {
			float scale = curve.Evaluate (progress);
			// The curve value multiplies startScale; for example, 0.5 halves the item.
			item.transform.localScale = scale * item.startScale; 
			progress += Time.deltaTime * scaleSpeed;
			yield return null;
		}
	}
}
