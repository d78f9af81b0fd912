/*
 * Drops coins from a chute one at a time. Each SpawnCoin request adds to a pending count, and a
 * single coroutine works through it. After each delay it instantiates the "Coin" prize object
 * under itemParent, tags it as a dozer item and pushes it out of the chute.
 */
using System.Collections;
using UnityEngine;

namespace CoinDozer
{
    public class CoinChuteSpawner : MonoBehaviour
    {
        public PrizeItemData coinDozerItemData;
        private PrizeItem coinData;

        public GameObject chuteObject;
        public Transform itemParent;
        public float coinChuteDelay = 0.5f;
        public float coinChuteInitialForce = 2f;
        public float coinAngle = 120f;

        public int toSpawn;

        protected Coroutine routine;

        void Start()
        {
            // Looked up once by key, so SpawnCoin depends on Start having run.
            coinData = coinDozerItemData.itemList.Find(x => x.key == "Coin");    
        }
        
        public void SpawnCoin()
        {
            toSpawn ++;
            // Only one coroutine runs at a time. For example, three quick calls give toSpawn 3,
            // and with the default delay coins appear at 0.5, 1.0 and 1.5 seconds.
            if ( routine == null )
            {
                routine = StartCoroutine( SpawnCoin( coinChuteDelay ) );
            }
        }

        protected virtual IEnumerator SpawnCoin( float delay )
        {
            while ( toSpawn > 0 )
            {
                yield return new WaitForSeconds( delay );
                GameObject coinSpawn =
                    GameObject.Instantiate( coinData.itemObject.gameObject, transform.position, Quaternion.AngleAxis( coinAngle, Vector3.right ) );
                coinSpawn.transform.SetParent( itemParent );
                DozerItem coin = coinSpawn.AddComponent<DozerItem>();
                coin.key = coinData.key;
                coin.value = coinData.value;
                Rigidbody rigidBody = coinSpawn.GetComponent<Rigidbody>();
                // Impulse along the chute's negative up axis, scaled by coinChuteInitialForce.
                rigidBody.AddForce( -chuteObject.transform.up * coinChuteInitialForce, ForceMode.Impulse );
                toSpawn --;
            }
            // Cleared after the loop so the next request starts a new coroutine; a request made
            // during the last wait is picked up by the same loop.
            routine = null;
        }
    }

}
