/*
 * Moves a prize onto the Prize layer once it touches the floor, a coin or another prize; touching
 * the pusher alone does not.
 */
using UnityEngine;

public class DozerPrize : MonoBehaviour {
    void OnCollisionEnter(Collision collision) {
        int layer = collision.gameObject.layer;
        if (layer == LayerMask.NameToLayer("Floor") || layer == LayerMask.NameToLayer("Coin") || layer == LayerMask.NameToLayer("Prize")) {
            gameObject.layer = LayerMask.NameToLayer("Prize");
        }
    }
}
