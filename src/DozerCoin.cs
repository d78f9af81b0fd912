/*
 * Moves a coin onto the Coin layer once it touches the floor, the pusher, another coin or a prize.
 */
using UnityEngine;

public class DozerCoin : MonoBehaviour {
    private void OnCollisionEnter(Collision collision) {
        int layer = collision.gameObject.layer;
        if (layer == LayerMask.NameToLayer("Floor") || layer == LayerMask.NameToLayer("Pusher") || layer == LayerMask.NameToLayer("Coin") || layer == LayerMask.NameToLayer("Prize")) {
            gameObject.layer = LayerMask.NameToLayer("Coin");
        }
    }
}
