/*
 * Watches items that enter this trigger and, once any of their rigidbodies has come to rest, asks
 * the BlockClearer on the same object to sweep them. The trigger callbacks keep a list of bodies.
 * Update starts a timed check as soon as one of them is sleeping and no sweep is running. After
 * the delay, the coroutine checks again before it calls BeginClear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BlockClearer))]
public class BlockChecker : MonoBehaviour {

    public float WaitDuration = 2.0f;

    /// <summary>
    /// Bodies currently inside the trigger. An entry can be null when an item has no Rigidbody, so
    /// every loop skips nulls.
    /// </summary>
    private List<Rigidbody> bodies;
    private BlockClearer clearer;
    /// <summary>
    /// Non-null while the delayed check is pending, which keeps Update from starting a second one.
    /// </summary>
    private Coroutine waitRoutine;

	// Use this for initialization
	void Start () {
        bodies = new List<Rigidbody>();
        clearer = GetComponent<BlockClearer>();
	}

    void OnTriggerEnter(Collider collider)
    {

        BaseItem item = collider.gameObject.GetComponent<BaseItem>();
        Rigidbody body = collider.gameObject.GetComponent<Rigidbody>();

        // Only objects with a BaseItem are tracked. The Contains check keeps a body from being
        // listed twice when several of its colliders enter.
        if(item != null &&!bodies.Contains(body))
        {
            bodies.Add(body);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        Rigidbody body = collider.gameObject.GetComponent<Rigidbody>();

        // Exit does not check for BaseItem, and a body that was never tracked is simply not found.
        if(bodies.Contains(body))
        {
            bodies.Remove(body);
        }
    }

    IEnumerator WaitRoutine()
    {
        yield return new WaitForSeconds(WaitDuration);

        // Sleeping is tested again after the wait, so a body woken during the wait does not start
        // a sweep unless another one is still asleep.
        foreach (Rigidbody b in bodies)
        {
            if (b != null && b.IsSleeping())
            {
                clearer.BeginClear();
                break;
            }
        }

        waitRoutine = null;
    }

    // Update is called once per frame
    void Update()
    {
        // Skipped while the clearer is animating, so the moving sweeper cannot restart its own
        // timer.
        if (waitRoutine == null && !clearer.IsAnimated() && bodies.Count > 0)
        {
            foreach (Rigidbody b in bodies)
            {
                if (b != null && b.IsSleeping())
                {
                    waitRoutine = StartCoroutine(WaitRoutine());
                    break;
                }
            }
        }
	}
}
