/*
 * Starts a prize effect by setting an animator flag and spawning recycled particles at a set
 * point.
 */
using UnityEngine;
using System.Collections;
using Lanretor.Recycler;

public class PrizeEffect : MonoBehaviour 
{
	public Animator anim;

    public Transform prizeParticlesSpawnPoint;

	private GameObject particles;
 
	// Use this for initialization
	public IEnumerator Start ()
	{
		anim.SetBool("willShowPrizeEffect", true);
		particles = ObjectRecycler.Spawn("prize_particles");
		particles.transform.position = prizeParticlesSpawnPoint.position;
        yield return null;
	}

	/// <summary>
	/// Destroys this effect's whole game object; the spawned particles are not touched here.
	/// </summary>
	void DidFinishAnimation()
	{
		Destroy(this.gameObject);
    }
}
