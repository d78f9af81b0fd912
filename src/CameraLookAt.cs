/*
 * Turns the camera toward a target transform while following is on. ResetView swaps the target
 * back to the default one.
 */
using UnityEngine;

public class CameraLookAt : MonoBehaviour {

	public Transform targetTransform;
    public Transform defaultTransform;
    public bool shouldFollow;
    public float lerpValue;


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (shouldFollow && targetTransform != null) {
			
            Quaternion targetDirection = Quaternion.LookRotation(targetTransform.position - transform.position, Vector3.up);
            // lerpValue is the most degrees turned per frame. For example, 2 at 60 frames per
            // second turns at up to 120 degrees a second.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetDirection, lerpValue);
        }

    }

    public void ResetView()
    {
        targetTransform = defaultTransform;
    }
}
