/*
 * Coordinates a set of poppers as one group: it chooses a subset, then pops, floats and returns
 * them together. SelectRandomPoppers or SelectBonusPoppers must run first, because every group
 * action walks the chosen list. Pop plays a sound and fires the pop event at once. Return sends
 * all chosen poppers down and fires the return event half a second later, and ReturnWithDelay adds
 * a further wait before that.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

public class PopController : MonoBehaviour
{
    [System.Serializable]
    public class PopControllerEvent : UnityEvent
    {

    }

    public PopControllerEvent OnPopControllerPopEvent;
    public PopControllerEvent OnPopControllerReturnEvent;

    public List<Popper> poppers;
    public AudioSource audioSource;

    /// <summary>
    /// Null until a select method runs; ResetPoppers is the one method here that checks for that.
    /// </summary>
    private List<Popper> poppersToPop;
    public List<Popper> SelectedPoppers
    {
        get
        {
            return poppersToPop;         
        }
    }

    public bool HasPoppedPoppers()
    {
        foreach (Popper p in poppersToPop)
        {
            // Counts floating as popped, so the result is true while any chosen popper is up in
            // either state.
            if (p.popperState == PopperState.Popped || p.popperState == PopperState.Floating)
                return true;
        }

        return false;
    }

    public bool HasFloatingPoppers()
    {
        foreach (Popper p in poppersToPop)
        {
            if (p.popperState == PopperState.Floating)
                return true;
        }
        
        return false;
    }

    public void Pop()
    {
        Grid.soundManager.PlaySingle(audioSource, "aw_pop", 1f);

        foreach (Popper p in poppersToPop)
        {
            p.Pop();
        }

        if (OnPopControllerPopEvent != null)
        {
            OnPopControllerPopEvent.Invoke();
        }
    }

    public void Float()
    {
        foreach (Popper p in poppersToPop)
        {
            // Takes the first Mole among the popper's children, so every chosen popper must hold
            // one; only items with HP left float, and spent items stay where they are.
            Mole mole = p.GetComponentInChildren<Mole>();
            
            if(mole.HP > 0)
                p.Float();
        }
    }

    public void Return()
    {
        StartCoroutine(ReturnPoppers());
    }

    public void ReturnWithDelay(float delay)
    {
        StartCoroutine(ReturnPoppersWithDelay(delay));
    }

    System.Collections.IEnumerator ReturnPoppersWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        StartCoroutine(ReturnPoppers());
    }

    public void ReturnPoppersFromFloat()
    {
        // Once any chosen popper is floating, all chosen poppers are told to return from float,
        // including ones that never floated.
        if (HasFloatingPoppers())
        {
            foreach (Popper p in poppersToPop)
            {
                p.ReturnFromFloat();
            }
        }
    }

    System.Collections.IEnumerator ReturnPoppers()
    {
        foreach (Popper p in poppersToPop)
        {
            p.Return();
        }
        yield return new WaitForSeconds(.5f);

        if (OnPopControllerReturnEvent != null)
        {
            OnPopControllerReturnEvent.Invoke();
        }
    }

    public void SelectRandomPoppers(int count)
    {
        // A count that is too large only logs a warning and leaves the previous selection in
        // place.
        if (count > poppers.Count)
        {
            Debug.LogWarning("Parameter exceeds number of poppers.");
        }
        else if (count <= poppers.Count)
        {
            poppersToPop = GetRandomPoppers(count);
        }
    }

    public void SelectBonusPoppers()
    {
        // Fixed bonus slots at indexes 3, 4 and 5, with a shorter list when there are fewer
        // poppers; with the mapper's default six poppers in rows of three, these form the second
        // row.
        poppersToPop = poppers.Skip(3).Take(3).ToList();
    }

    List<Popper> GetRandomPoppers(int count)
    {
        // Works on a copy so the poppers list itself is never reordered, then takes the first
        // count entries.
        List<Popper> shuffled = new List<Popper>(poppers);
        
        shuffled.ShuffleList();
        
        return shuffled.Take(count).ToList();
    }

    public void ResetPoppers()
    {
        if (poppersToPop != null)
        {
            foreach (Popper p in poppersToPop)
            {
                p.ResetPopper();
            }
        }
    }
}
