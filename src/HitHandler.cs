/*
 * Turns touch-begin events into raycast hits on poppers and counts those hits against a per-round
 * cap. Start subscribes to the RoundManager's round start and end events. Round start re-enables
 * hits, resets the count, and sets the cap to 1 in bonus rounds or 99 otherwise. Round end blocks
 * further hits until the next round start.
 */
using UnityEngine;

public class HitHandler : MonoBehaviour
{
    
    public RoundManager roundManager;
    private int maxHitCount;

    private int currentHitCount;

    private bool willHandleHits = true;

    // Use this for initialization
    void Start()
    {
        roundManager.OnInitRound += () =>
        {
            willHandleHits = true;
            if (roundManager.IsBonusRound)
            {
                maxHitCount = 1;
            }
            else
            {
                maxHitCount = 99;
            }
            currentHitCount = 0;

        };
        roundManager.OnEndRound += () =>
        {
            willHandleHits = false;

        };
    }

    // Update is called once per frame
    void Update()
    {
        Touch[] touches = Input.touches;
        int touchCount = Input.touchCount;

        // Every touch that began this frame is handled, so several fingers can hit in the same
        // frame.
        for (int i = 0; i < touchCount; ++i)
        {
            if (touches [i].phase == TouchPhase.Began)
            {
                HandleHit(touches [i].position);
            }
        }
    }

    void HandleHit(Vector3 hitPosition)
    {
        if (!willHandleHits)
            return;
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(hitPosition);
        if (Physics.Raycast(ray, out hit, 100f))
        {
            // Searches parents as well, so a collider on a child model still resolves to its
            // popper.
            Popper popper = hit.collider.GetComponentInParent<Popper>();
            if (popper == null)
                return;
            
            // The cap is checked only after a popper is found, so misses never count; only hits on
            // poppers whose CanHit is true raise the count.
            if (currentHitCount >= maxHitCount)
                return;
            if (popper.CanHit)
            {
                popper.Hit();
                ++currentHitCount;
            }
        }
    }
}
