/*
 * Drives one hole's animator through popped, floating and returned states and holds the spawned
 * item in its container. Pop, Float, ReturnFromFloat and Return each clear the pending animator
 * triggers before setting their own, so an earlier queued trigger cannot fire after a newer
 * command. Float starts the Floater, ReturnFromFloat stops it, and Return resets it.
 * OnReturnFromFloat and OnReturnPopper are public entry points that set the state after a float or
 * raise the return event.
 */
using UnityEngine;
using UnityEngine.Events;

public class Popper : MonoBehaviour
{
    [System.Serializable]
    public class PopperEvent : UnityEvent
    {

    }

    public PopperEvent OnHitPopperEvent;
    public PopperEvent BeforeReturnPopperEvent;
    public PopperEvent OnReturnPopperEvent;

    public GameObject container;
    public Animator anim;
    public bool isHit;
    public Floater floater;
    public PopperState popperState;

    /// <summary>
    /// A popper is hittable until it is hit; Pop clears isHit, so each pop allows one hit.
    /// </summary>
    public bool CanHit
    {
        get
        {
            return !isHit;
        }
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        // Start reads the Animator on this object, replacing any value assigned in the inspector.
        popperState = PopperState.Returned;
    }

    public void Hit()
    {
        isHit = true;
        // A hit sends the popper down at once, so BeforeReturnPopperEvent fires before
        // OnHitPopperEvent.
        Return();

        if (OnHitPopperEvent != null)
        {
            OnHitPopperEvent.Invoke();
        }
    }

    public bool IsEmpty()
    {   
        return container.transform.childCount == 0;
    }

    public void Clear()
    {
        // Destroy is deferred, so IsEmpty still counts these children until the end of the frame.
        foreach (Transform child in container.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    public void ResetPopper()
    {
        Clear();
        Return();
    }

    void ResetTriggers()
    {
        anim.ResetTrigger("returnTrigger");
        anim.ResetTrigger("floatTrigger");
        anim.ResetTrigger("popTrigger");
        anim.ResetTrigger("returnFromFloatTrigger");
    }

    public void Pop()
    {
        isHit = false;

        ResetTriggers();
        anim.SetTrigger("popTrigger");
        popperState = PopperState.Popped;
    }

    public void Float()
    {
        ResetTriggers();
        anim.SetTrigger("floatTrigger");
        floater.StartFloat();
        popperState = PopperState.Floating;
    }

    public bool IsFloating
    {
        get
        {
            return floater.isFloating;
        }
    }

    public void ReturnFromFloat()
    {
        ResetTriggers();
        anim.SetTrigger("returnFromFloatTrigger");
        floater.StopFloat();
    }

    public void OnReturnFromFloat()
    {
        // A popper coming down from a float goes back to Popped, not Returned.
        popperState = PopperState.Popped;
    }

    public void Return()
    {
        if (BeforeReturnPopperEvent != null)
        {
            BeforeReturnPopperEvent.Invoke();
        }

        ResetTriggers();
        anim.SetTrigger("returnTrigger");

        // Snaps the rotation at once instead of using the timed lerp that ReturnFromFloat triggers
        // through StopFloat.
        floater.ResetFloater();

        popperState = PopperState.Returned;
    }

    public void OnReturnPopper()
    {
        if (OnReturnPopperEvent != null)
        {
            OnReturnPopperEvent.Invoke();
        }
    }
}
