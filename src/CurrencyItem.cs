/*
 * Animates one currency particle on a canvas. It first moves out by angleVector, then waits, then
 * moves to the target, and each leg is shaped by a move curve, an ease offset and an animator
 * blend curve. CurrencyBurst sets the public fields before calling StartAnimation. When the
 * particle arrives, it reports DidEarnCurrency and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class CurrencyItem : MonoBehaviour
{
    [HideInInspector]
    public AnimationCurve awayMoveCurve;
    [HideInInspector]
    public float awaySpeed = 2;
    [HideInInspector]
    public AnimationCurve awayAnimCurve;
    [HideInInspector]
    public AnimationCurve awayEaseCurve;
    [HideInInspector]
    public Vector3 awayEaseVector;
    [HideInInspector]
    public AnimationCurve towardMoveCurve;
    [HideInInspector]
    public float towardSpeed = 1;
    [HideInInspector]
    public AnimationCurve towardAnimCurve;
    [HideInInspector]
    public AnimationCurve towardEaseCurve;
    [HideInInspector]
    public Vector3 towardEaseVector;
    [HideInInspector]
    public Vector3 angleVector;
    [HideInInspector]
    public float waitTime;

	public Animator animator;

    private string typeKey;
    private float value;

    private RectTransform rectTransform;

    void Awake()
    {
        // The cast gives null when the object has no RectTransform, and both move coroutines
        // depend on it.
        rectTransform = transform as RectTransform;
    }

    public void StartAnimation(Vector3 targetPosition, string type, float value, ICurrencyCallback callback)
    {
        // The coroutine runs until its first yield during this call, but the callback that reads
        // typeKey and value only runs after both legs finish, so setting them afterwards still
        // works.
        StartCoroutine(ParticleAnimation(targetPosition, callback));
        this.typeKey = type;
        this.value = value;
    }

    IEnumerator ParticleAnimation(Vector3 targetPosition, ICurrencyCallback callback)
    {
        yield return StartCoroutine(MoveAway());
        yield return new WaitForSeconds(waitTime);
        yield return StartCoroutine(MoveToward(targetPosition));

        if(callback != null)
            callback.DidEarnCurrency(typeKey, value);

        Destroy(gameObject);
    }

    IEnumerator MoveAway()
    {
        Vector3 start = rectTransform.anchoredPosition3D;
        Vector3 end = rectTransform.anchoredPosition3D + angleVector;
        float progress = 0;
        while (progress < 1)
        {
            // Progress grows by deltaTime times speed each frame, so awaySpeed 1.5 takes about
            // 0.67 s. The last step can carry progress past 1.
            progress += Mathf.Clamp(Time.deltaTime * awaySpeed, 0, 1);
            rectTransform.anchoredPosition3D = Vector3.Lerp(start, end, awayMoveCurve.Evaluate(progress));
            // The ease offset is added on top of the interpolated point, so the final position is
            // end plus awayEaseCurve at the last progress value times awayEaseVector.
            rectTransform.anchoredPosition3D += awayEaseCurve.Evaluate(progress) * awayEaseVector;
            animator.SetFloat("Blend", awayAnimCurve.Evaluate(progress));

            yield return null;
        }
    }

    IEnumerator MoveToward(Vector3 targetPosition)
    {
        Vector3 start = rectTransform.anchoredPosition3D;
        float progress = 0;
        while (progress < 1)
        {
            progress += Mathf.Clamp(Time.deltaTime * towardSpeed, 0, 1);
            // The start point is taken where the away leg and the wait left the particle, not at
            // its spawn point.
            rectTransform.anchoredPosition3D = Vector3.Lerp(start, targetPosition, towardMoveCurve.Evaluate(progress));
            rectTransform.anchoredPosition3D += towardEaseCurve.Evaluate(progress) * towardEaseVector;
            animator.SetFloat("Blend", towardAnimCurve.Evaluate(progress));

            yield return null;
        }
    }
}
