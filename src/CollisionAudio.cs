/*
 * Plays one random sound key from keys when a collision's relative speed exceeds threshold. Hits
 * can be filtered by layer, limited to the first qualifying hit, and played either through the
 * attached source or at a world point.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class CollisionAudio : MonoBehaviour {

  public string[] keys;
  public float threshold = 0.2f;
  public AudioSource audioSource;

  public bool useCollisionMask;
  public LayerMask validLayerMask;

  public bool use3DPosition;
  public Transform audioPosition;

  public bool singleCollision;
  private bool hasCollided;

	private void Start()
	{
    // Falls back to the required AudioSource on this object when none is assigned.
    if (audioSource == null)
      audioSource = GetComponent<AudioSource>();
	}

  private void OnCollisionEnter (Collision collision)
  {
    if (singleCollision && hasCollided)
      return;

    if (useCollisionMask)
    {
      // OR-ing the layer's bit into the mask changes the mask only if that bit was clear, so an
      // unchanged value means the layer is allowed. Layer 8 with mask 0x100 stays 0x100 and
      // passes; layer 9 gives 0x300 and is rejected.
      int maskBit = 1 << collision.collider.gameObject.layer;
      int keepLayer = maskBit | validLayerMask.value;
  
      if (keepLayer != validLayerMask.value)
        return;
    }

    if (collision.relativeVelocity.magnitude > threshold) {
      // Only hits above threshold set this flag, so soft touches do not use up the
      // single-collision allowance.
      hasCollided = true;
      
      // Volume is linear in speed: 50 gives 0.5, and 100 or more gives 1. The 3D path below does
      // not use it.
      float volume = Mathf.Clamp(collision.relativeVelocity.magnitude / 100, 0, 1);
      
      // Random.Range with ints excludes the upper bound, so every index is valid. An empty keys
      // array throws here.
      if (use3DPosition)
        Grid.soundManager.PlaySingleAtPoint(keys[Random.Range(0,keys.Length)],audioPosition.position);
      else
        Grid.soundManager.PlaySingle(audioSource, keys[Random.Range(0,keys.Length)], volume);
    }
  }

}
