/*
 * Dozer item whose GetValue returns its value field. It also offers a grounded check that casts a
 * short ray straight down from its position.
 */
using UnityEngine;

[System.Serializable]
public class DozerItem : BaseItem {
    public int value;

    private float distToGround;
    private bool _isGrounded;

    private void Start() {
        // The ray reaches 0.1 past the collider's half height: with extents.y 0.5 the ray is 0.6
        // long.
        distToGround = GetComponent<Collider>().bounds.extents.y;

        _isGrounded = Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
    }

    public bool IsGrounded {
        get {
            // Casts a new ray on each read instead of returning the value stored in Start.
            return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
        }
    }

    public override int GetValue() {
        return value;
    }
}
