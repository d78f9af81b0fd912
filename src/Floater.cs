/*
 * Spins an object about a random axis while floating, then eases its rotation back to identity
 * over a fixed time and signals when it is done. StartFloat picks the axis and sets the flag that
 * Update reads each frame. StopFloat clears that flag and, if the object is turned, snapshots the
 * current rotation and starts the return lerp. Update then drives the lerp until it finishes and
 * invokes OnReturnFloaterEvent. ResetFloater stops floating and snaps the rotation at once.
 */
using UnityEngine;
using UnityEngine.Events;

public class Floater : MonoBehaviour
{
    [System.Serializable]
    public class FloaterEvent : UnityEvent
    {

    }

    public FloaterEvent OnReturnFloaterEvent;

    private float rotationSpeed = 30f;
    /// <summary>
    /// Duration in seconds of the return lerp, and also the divisor for the lerp fraction; with
    /// zero, the fraction is 0/0.
    /// </summary>
    private float backToRotationLerpTime = 1f;
    private Vector3 randomAxis;

    public bool isFloating;
    private bool willReturnToIdentity;
    private float currentLerpTime;
    private Quaternion startRot;

    // Update is called once per frame
    void Update()
    {
        if (isFloating)
        {
            // Rotates around its own position, so the object spins in place at 30 degrees per
            // second scaled by frame time.
            transform.RotateAround(transform.position, randomAxis, rotationSpeed * Time.deltaTime);
        }
        if (willReturnToIdentity)
        {
            LerpBackToIdentity();
        }
    }

    void LerpBackToIdentity()
    {
        currentLerpTime += Time.deltaTime;
        // Clamping makes the fraction end at exactly 1, so the last frame lands on identity;
        // clearing the flag here makes the event fire once per return.
        if (currentLerpTime >= backToRotationLerpTime)
        {
            currentLerpTime = backToRotationLerpTime;
            willReturnToIdentity = false;

            if (OnReturnFloaterEvent != null)
            {
                OnReturnFloaterEvent.Invoke();
            }
        }
        // Example: 0.25 s into a 1 s return, lerp is 0.25, a quarter of the way from startRot to
        // identity.
        float lerp = currentLerpTime / backToRotationLerpTime;
        transform.rotation = Quaternion.Lerp(startRot, Quaternion.identity, lerp);
    }

    public void StartFloat()
    {
        // Each component is drawn from -1..1 and the vector is not normalized; RotateAround uses
        // it only as a direction.
        randomAxis = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        isFloating = true;
    }

    public void StopFloat()
    {
        isFloating = false;
        // When the object is already at identity, no lerp starts, so OnReturnFloaterEvent does not
        // fire for this stop.
        if (transform.rotation != Quaternion.identity)
        {
            StartLerpToIdentity();
        }
    }

    public void ResetFloater()
    {
        isFloating = false;
        transform.rotation = Quaternion.identity;
    }

    void StartLerpToIdentity()
    {
        // Snapshot taken once so the lerp runs from a fixed start rather than from the rotation it
        // is changing each frame.
        startRot = transform.rotation;
        currentLerpTime = 0f;
        willReturnToIdentity = true;
    }
}
