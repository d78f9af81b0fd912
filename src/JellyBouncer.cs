/*
 * Plays a squash-and-stretch bounce on the object's scale. An outer coroutine chains AnimateTo
 * steps that swap x and y scale around 1 with a shrinking offset, then settle at 1. Both
 * coroutines are tracked so StopBounce can halt a running animation, and Bounce and MiniBounce
 * stop the previous one first. remainder carries leftover frame time from one step into the next
 * so overshoot is not lost.
 */
using System.Collections;
using UnityEngine;

public class JellyBouncer : MonoBehaviour {

	private Coroutine bounceRoutine;
    private Coroutine innerBounce;

    [SerializeField]
    private float maxScaleOffset = 0.2f;
    [SerializeField]
    private float startBounceScale = 50;
    [SerializeField]
    private float scaleGrowth = 0.7f;
    [SerializeField]
    private float bounceGrowth = 0.7f;

    private float scaleOffset;
    private float bounceScale;
    private float remainder;

    public void StopBounce() {
        if(bounceRoutine != null) {
            StopCoroutine(bounceRoutine);
            bounceRoutine = null;
        }
        if(innerBounce != null) {
            StopCoroutine(innerBounce);
            innerBounce = null;
        }
    }

	public void Bounce() {
        StopBounce();
		bounceRoutine = StartCoroutine(BounceFrom());
	}

	private IEnumerator BounceFrom() {
        scaleOffset = maxScaleOffset;
        bounceScale = startBounceScale;
        remainder = 0f;

        // bounceScale is a rate in progress per second, so the default 50 finishes the first
        // squash in about 1/50 s.
        innerBounce = StartCoroutine(AnimateTo(1f - scaleOffset, 1f + scaleOffset, bounceScale));
        yield return innerBounce;
        innerBounce = null;

        bool up = true;

        // The offset shrinks by scaleGrowth each swing: 0.2, 0.14, 0.098, 0.0686, then 0.048 ends
        // the loop, so the defaults give four swings.
        while (scaleOffset > 0.05f) {
            if (up) {
                // Later swings run at half the rate, taking twice as long as the first step at the
                // same bounceScale.
                innerBounce = StartCoroutine(AnimateTo(1f + scaleOffset, 1f - scaleOffset, bounceScale * 0.5f));
                yield return innerBounce;
                innerBounce = null;
            } else {
                innerBounce = StartCoroutine(AnimateTo(1f - scaleOffset, 1f + scaleOffset, bounceScale * 0.5f));
                yield return innerBounce;
                innerBounce = null;
            }

            up = !up;
            scaleOffset *= scaleGrowth;
            bounceScale *= bounceGrowth;
            yield return null;
        }

        innerBounce = StartCoroutine(AnimateTo(1f, 1f, bounceScale));
        yield return innerBounce;
        innerBounce = null;

        // Resets all three axes, including z.
        transform.localScale = Vector3.one;
        yield return null;
		bounceRoutine = null;
	}

    private IEnumerator AnimateTo(float xScale, float yScale, float progressScale) {
        float startX = transform.localScale.x;
        float startY = transform.localScale.y;
        // Starts from the previous step's overshoot, converted back into progress at this step's
        // rate.
        float progress = remainder * progressScale;
        while(progress < 1f) {
            progress += progressScale * Time.deltaTime;
            if(progress > 1f) {
                // Overshoot is stored in seconds: progress 1.3 at rate 10 leaves 0.03 s for the
                // next step.
                remainder = (progress - 1f) / progressScale;
                progress = 1f;
            }
            transform.localScale = new Vector3(Mathf.Lerp(startX, xScale, progress), Mathf.Lerp(startY, yScale, progress), 1f);
            yield return null;
        }

        // Snaps to the exact target; z is always forced to 1.
        transform.localScale = new Vector3(xScale, yScale, 1f);
    }

    /// <summary>
    /// Returns the outer coroutine so a caller can yield on the whole mini bounce.
    /// </summary>
    public Coroutine MiniBounce(float offset, float bounceRate) {
        StopBounce();
        bounceRoutine = StartCoroutine(MiniBounceRoutine(offset, bounceRate));
        return bounceRoutine;
    }

    private IEnumerator MiniBounceRoutine(float offset, float bounceRate) {
        remainder = 0f;

        innerBounce = StartCoroutine(AnimateTo(1f + offset, 1f - offset, bounceRate));
        yield return innerBounce;
        innerBounce = null;

        innerBounce = StartCoroutine(AnimateTo(1f, 1f, bounceRate));
        yield return innerBounce;
        innerBounce = null;

        transform.localScale = Vector3.one;

        bounceRoutine = null;
    }
}
