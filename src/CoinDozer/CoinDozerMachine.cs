/*
 * Front end to the coin dozer. Its public methods drop coins when the drop delegate allows it,
 * spawn prizes and giant coins, open the floor briefly, raise walls and dividers, and shake loose
 * items. Lerp timing is set on both the swiper and the pusher, but only the swiper's value is read
 * back.
 */
using UnityEngine;
using System.Collections;
using TouchInput;

namespace CoinDozer
{
    public class CoinDozerMachine : MonoBehaviour, ILerpTime
    {
        public IDropCoin dropCoinDelegate;
        public DozerItemSpawner itemSpawner;
        public GameObject items;
        public CoinChuteSpawner coinChuteSpawner;
        public GameObject floorCollider;

        public MovableWall coinWall;
        public MovableWall bonusDividers;

        public Pusher pusher;
        public Swiper swiper;

        [Range( 0.01f, 3 )]
        public float shakeFactor = 2;

        public void SetInitialTime( float initTime )
        {
            swiper.SetInitialTime( initTime );
            pusher.SetInitialTime( initTime );
        }

        public float GetLerpTime()
        {
            return swiper.GetLerpTime();
        }

        public void SpawnCoin()
        {
            // The delegate is asked first and told of the drop before the chute queues the coin,
            // so a refused drop spawns nothing.
            if ( dropCoinDelegate.CanDropCoin() )
            {
                dropCoinDelegate.DidDropCoin();
                coinChuteSpawner.SpawnCoin();

            }
        }

        public void SpawnGiantCoin()
        {
            itemSpawner.SpawnGiantCoin();
        }

        public void FlushCoins()
        {
            StartCoroutine( DoFlushCoins() );
        }

        public void DropPrizes( int amount )
        {
            // Integer Random.Range excludes the upper bound, so an amount of zero or less becomes
            // 5 to 9 items.
            if ( amount < 1 )
            {
                amount = Random.Range( 5, 10 );
            }
            itemSpawner.SpawnPrize( amount );
        }

        public void DropCoins( int amount )
        {
            if ( amount < 1 )
            {
                amount = Random.Range( 5, 10 );
            }
            itemSpawner.SpawnItems( "dozercoin", amount );
        }

        /// <summary>
        /// Turning the floor collider off for two seconds lets items fall through, then restores
        /// it.
        /// </summary>
        IEnumerator DoFlushCoins()
        {
            floorCollider.SetActive( false );
            yield return new WaitForSeconds( 2f );
            floorCollider.SetActive( true );
        }

        public void ActivateSideWalls()
        {
            if ( coinWall.CanActivate() )
            {
                coinWall.Activate();
            }
        }

        public void ActivateDividers()
        {
            if ( bonusDividers.CanActivate() )
            {
                bonusDividers.Activate();
            }
        }

        public void ShakeMachine()
        {
            var allItems = items.GetComponentsInChildren<Rigidbody>();
            foreach ( var item in allItems )
            {
                DozerItem dozerItem = item.gameObject.GetComponent<DozerItem>();
                if ( dozerItem.IsGrounded )
                {
                    // Scaling the impulse by mass gives every grounded item the same velocity
                    // change whatever it weighs. With shakeFactor 2 that change is (0, 2, -2),
                    // about 2.83 units per second.
                    item.AddForce( ( Vector3.up - Vector3.forward ) * shakeFactor * item.mass, ForceMode.Impulse );
                }
            }
        }

        /// <summary>
        /// Only the wall and bonus powerups depend on machine state; every other powerup type is
        /// allowed.
        /// </summary>
        public bool CanUsePowerup( CoinDozerPowerup powerup )
        {
            switch( powerup.powerupType )
            {
                case PowerupType.CP_CoinWall:
                    return coinWall.CanActivate();
                case PowerupType.CP_Bonus:
                    return bonusDividers.CanActivate();
                default:
                break;
            }
            return true;
        }
    }
}
