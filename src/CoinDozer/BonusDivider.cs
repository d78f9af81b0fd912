/*
 * Controls for the bonus divider. It plays the wall sound when the wall moves, deactivates the
 * wall when lowered, and flips its colliders and bonus collectors. Each toggle inverts the current
 * state, so calling it twice restores the state.
 */
using UnityEngine;
using TouchInput;
using Lanretor.Recycler;

namespace CoinDozer
{
    public class BonusDivider : MonoBehaviour
    {
        public AudioSource audioSource;
        public Collider[] colliders;
        public GameObject bonusCollectors;
        public MovableWall wall;

        void Start()
        {
            // Replaces any AudioSource and MovableWall assigned in the inspector with the ones on
            // this same object.
            audioSource = GetComponent<AudioSource>();
            wall = GetComponent<MovableWall>();
        }

        public void OnMoveWall()
        {
            Grid.soundManager.PlaySingle( audioSource, "cp_wall" );
        }

        public void OnLowerWall()
        {
            wall.Deactivate();
        }

        public void ToggleColliders()
        {
            // Each collider flips on its own, so colliders that start in different states stay
            // opposite to each other.
            foreach ( var col in colliders )
            {
                col.enabled = !col.enabled;
            }
        }

        public void ToggleBonusCollectors()
        {
            bonusCollectors.SetActive( !bonusCollectors.activeSelf );
        }
    }
}
