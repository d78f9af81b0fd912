/*
 * Controls a movable coin wall's colliders, particles and sounds through small public toggles, and
 * deactivates the MovableWall when the wall is lowered.
 */
using UnityEngine;

namespace CoinDozer
{
	public class CoinWall : MonoBehaviour
	{
		public AudioSource audioSource;
		public Collider[] colliders;
		public ParticleSystem[] rippleParticles;
		public ParticleSystem[] streamParticles;

		public MovableWall wall;

		private void Start() {
			// Replaces any inspector assignment with the AudioSource and MovableWall on this same
			// GameObject.
			audioSource = GetComponent<AudioSource>();
			wall = GetComponent<MovableWall>();
		}

		public void ToggleColliders() {
			foreach (Collider collider in colliders) {
				collider.enabled = !collider.enabled; 
			}
		}
		
		public void ToggleRippleParticles(int enable) {
			foreach (ParticleSystem rippleParticle in rippleParticles) {
				// Only 1 plays the ripples; any other value stops them.
				if (enable == 1) {
					rippleParticle.Play();
				} else {
					rippleParticle.Stop();
				}
			}
		}
		
		public void ToggleStreamParticles() {
			foreach (ParticleSystem streamParticle in streamParticles) {
				// Each stream flips according to its own playing state, so streams that are out of
				// step stay out of step.
				if (streamParticle.isPlaying) {
					streamParticle.Stop();
				} else {
					streamParticle.Play();
				}
			}
		}
		
		public void OnMoveWall() {
			Grid.soundManager.PlaySingle(audioSource, "cp_wall");
		}
		
		public void OnRaiseWall() {
			Grid.soundManager.PlaySingle(audioSource, "cp_wall_goes_up");
		}
		
		public void OnLowerWall() {
			wall.Deactivate();
		}
	}
}
