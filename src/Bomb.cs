/*
 * Counts a fuse down from startTime while sliding the fuse graphic toward doneFusePos, then
 * explodes once: it spawns smoke, pushes the Rigidbody of every collider with a CraneItem inside
 * explosionRadius away from the bomb, and destroys itself.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
	public float explosionRadius = 1f;
	public float explosionForce = 1f;
	public float startTime = 2f;
	private float currentTime;
	private bool didTrigger = false;

	public GameObject fuseRect;
	public Rigidbody body;
	public Vector3 fullFusePos;
	public Vector3 doneFusePos;
	public GameObject smokePrefab;
	public AudioSource audioSource;

	// Start is called before the first frame update
	void Start()
	{
		currentTime = startTime;
		Grid.soundManager.PlaySingle(audioSource, "uc_bomb_whistle", 1f, false);
	}

	// Update is called once per frame
	void Update()
	{
		if (currentTime > 0) {
			currentTime -= Time.deltaTime;
			// Remaining fraction, flipped into progress: with startTime 2 and 0.5 s left, 0.25
			// becomes 0.75, so the fuse sits three quarters of the way along. Clamping holds a
			// negative remainder at full progress.
			float percentage = Mathf.Clamp(currentTime / startTime, 0, 1);
			percentage = 1f - percentage;
			fuseRect.transform.localPosition = Vector3.Lerp(fullFusePos, doneFusePos, percentage);
		}

		if (!didTrigger && currentTime <= 0) {
			TriggerExplosion();
			didTrigger = true;
		}
	}

	private void TriggerExplosion()
	{
		Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
		GameObject smoke = Instantiate(smokePrefab);
		smoke.transform.position = transform.position;
		foreach (var item in colliders) {
			if (item.GetComponent<CraneItem>() != null) {
				item.GetComponent<Rigidbody>().AddExplosionForce(explosionForce, transform.position, explosionRadius);
			}
		}
		Destroy(gameObject);
	}
}
