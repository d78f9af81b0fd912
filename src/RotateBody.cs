using UnityEngine;

public class RotateBody : MonoBehaviour
{
    public Vector3 rotationAxis;
    public Space space;
    public float rotationSpeed = 50f;

    // Update is called once per frame
    void Update()
    {
        // Turns rotationSpeed degrees per second about rotationAxis, in the given space.
        transform.Rotate(rotationAxis * Time.deltaTime * rotationSpeed, space);
    }
}
