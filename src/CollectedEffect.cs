/*
 * Plays and stops a particle system, and destroys its own GameObject when DidFinishAnimation is
 * called.
 */
using UnityEngine;

public class CollectedEffect : MonoBehaviour {

  public ParticleSystem particles;

  public void AnimateParticles()
  {
    particles.Play();
  }  

  public void StopParticles()
  {
    particles.Stop();
  }

  public void DidFinishAnimation()
  {
    Destroy(this.gameObject);
  }
  
}
