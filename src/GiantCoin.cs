/*
 * Handles a giant coin landing. On contact with the floor, a coin or a prize it joins the Coin
 * layer. An impact hard enough also fires a drop event, spawns pooled particles at the coin and
 * pushes nearby dozer coins outward.
 */
using UnityEngine;
using Lanretor.Recycler;
using Lanretor.Util;

public class GiantCoin : MonoBehaviour {
    private Rigidbody rb;

    public float overlapRadius = 2;
    public float explosionForce = 400;
    public float velocityThreshold = 5;
    public float fallHeight = 5;

    protected void OnCollisionEnter(Collision collision) {
        int layer = collision.gameObject.layer;

        // Returns early once on the Coin layer. The layer is set just below, before the velocity
        // test, so the landing hit itself can still trigger the burst.
        if(gameObject.layer == LayerMask.NameToLayer("Coin")) {
            return;
        }

        if (layer == LayerMask.NameToLayer("Floor") || layer == LayerMask.NameToLayer("Coin") || layer == LayerMask.NameToLayer("Prize")) {
            gameObject.layer = LayerMask.NameToLayer("Coin");
        }

        // A relative speed above velocityThreshold (default 5) counts as a hard impact.
        if(collision.relativeVelocity.magnitude > velocityThreshold) {
            SingletonBehaviour<EventManager>.Instance.TriggerEvent(new OnDropGiantCoinEvent());
            GameObject particles = ObjectRecycler.Spawn("giant_coin_particles");
            particles.transform.position = transform.position;

            Collider[] hitColliders = Physics.OverlapSphere(transform.position, overlapRadius);
            foreach (Collider c in hitColliders) {
                if (c.gameObject.GetComponent<DozerCoin>() != null) {
                    // Only objects with a DozerCoin get force; the upward modifier 2 lifts them as
                    // well as pushing them away from the coin.
                    c.GetComponent<Rigidbody>().AddExplosionForce(explosionForce, transform.position, overlapRadius, 2);
                }
            }
        }
    }
}
