/*
 * Trigger zone that plays bonus particles at a spawn point on every entry and multiplies an
 * entering dozer item's value by bonusFactor.
 */
using UnityEngine;
using Lanretor.Recycler;

namespace CoinDozer
{
    public class BonusCollector : CollectArea<DozerItem>
    {
        public Transform particlesSpawnPoint;
        public int bonusFactor = 2;

        void OnTriggerEnter( Collider collider )
        {
            // Particles spawn for any collider, even one without a DozerItem.
            GameObject particles = ObjectRecycler.Spawn( "bonus_particles" );
            particles.transform.position = particlesSpawnPoint.position;
            
            DozerItem coin = collider.GetComponent<DozerItem>();
            if ( coin != null )
            {
                // This applies on every entry: an item worth 3 that enters twice with factor 2
                // ends at 12.
                coin.value = coin.value * bonusFactor;
            }
        }
    }
}
