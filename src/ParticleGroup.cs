/*
 * Plays a group of particle systems for a set life span each time its object is spawned from the
 * recycler. When the span runs out, it stops the systems, waits dieOff seconds, despawns each
 * system to the recycler and destroys the group. Awake registers DidSpawn with the Recyclable
 * component, which must be present. DidSpawn restarts playback and the countdown.
 */
using UnityEngine;

public class ParticleGroup : MonoBehaviour
{
	public ParticleSystem[] particles;
	public float lifeSpanSeconds = 1.0f;
	public float dieOff = 1.0f;
    public bool isStopped;

	private float secondsLeft;

	void Awake()
	{
		Lanretor.Recycler.Recyclable recyclable = gameObject.GetComponent<Lanretor.Recycler.Recyclable>();
		recyclable.AddSpawnListener(DidSpawn);
        isStopped = false;
	}

	void Update()
	{
		secondsLeft -= Time.deltaTime;
		// isStopped limits the stop and die-off to a single run; only Awake clears it.
		if(secondsLeft < 0f && !isStopped)
		{
            isStopped = true;
			foreach(var particle in particles)
			{
				if(particle.isPlaying)
				{
					particle.Stop();
				}
			}
			StartCoroutine(DieOff(dieOff));
		}
	}

	System.Collections.IEnumerator DieOff(float duration)
	{
		yield return new WaitForSeconds(duration);
		foreach(var particle in particles)
		{
			Lanretor.Recycler.ObjectRecycler.Despawn(particle.gameObject);
		}
		Object.Destroy(gameObject);
	}

	/// <summary>
	/// Call this method when the particle group is spawned from above
	/// indicated with <see cref="Awake" /> above.
	/// </summary>
	public void DidSpawn()
	{
		foreach(var ps in particles)
		{
			if(!ps.isPlaying)
			{
				ps.Play();
			}
		}
		secondsLeft = lifeSpanSeconds;
	}
}
