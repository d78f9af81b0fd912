/*
 * Moves a sweeper Rigidbody out from its hidden point to its show point, holds it for one second,
 * then pulls it back, all in one coroutine. BeginClear starts that coroutine only when none is
 * running, and IsAnimated reports whether it is still going.
 */
using UnityEngine;
using System.Collections;

public class BlockClearer : MonoBehaviour {

    public Transform hiddenPosition;
    public Transform showPosition;
    public Rigidbody clearerTransform;
    public float hideDuration = 1.0f;
    public float showDuration = 1.0f;

    private Coroutine clearRoutine;
    
	public void BeginClear()
    {
        if (clearRoutine == null)
        {
            clearRoutine = StartCoroutine(ClearItems());
        }
    }

    IEnumerator ClearItems()
    {
        float progress = 0.0f;
        // Each physics step adds fixedDeltaTime / duration to progress. For example, 0.02 s steps
        // with showDuration 1 take 50 steps, and Lerp clamps any final overshoot to the end point.
        float progressScale = 1.0f / showDuration;

        while (progress < 1.0f)
        {
            progress += Time.fixedDeltaTime * progressScale;
            clearerTransform.MovePosition(Vector3.Lerp(hiddenPosition.position, showPosition.position,progress));
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(1.0f);

        progress = 0.0f;
        progressScale = 1.0f / hideDuration;
        while (progress < 1.0f)
        {
            progress += Time.fixedDeltaTime * progressScale;
            clearerTransform.MovePosition(Vector3.Lerp(showPosition.position,hiddenPosition.position, progress));
            yield return new WaitForFixedUpdate();
        }

        // Cleared only at the very end, so the one-second hold and the hide phase also count as
        // animating.
        clearRoutine = null;
    }

    public bool IsAnimated()
    {
        return clearRoutine != null;
    }
}
