/*
 * Moves this object toward the target each frame at speed units per second without overshooting
 * it.
 */
using UnityEngine;

public class PositionMover : MonoBehaviour
{

    public Transform target;
    public float speed = 10.0f;

    // Update is called once per frame
    void Update()
    {
        float step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target.position, step);
    }
}
