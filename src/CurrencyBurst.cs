/*
 * Plays one currency burst. It spawns particles under itself, one after another, and each flies
 * out at a random angle, waits, then moves to the target with the curves and speeds copied onto
 * it. Once spawning is finished and every child particle has destroyed itself, it reports
 * DidFinishEarn and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class CurrencyBurst : MonoBehaviour
{
    protected CurrencyBurstData burstData;
    public Vector2 distanceRange = new Vector2(0.3f, 0.5f);
    public float spacing = 0.1f;
    public float awaySpeed = 1.5f;
    public float towardSpeed = 1f;

    public GameObject particlePrefab;
    public AnimationCurve awayMoveCurve;
    public AnimationCurve awayAnimCurve;
    public AnimationCurve awayEaseCurve;
    public AnimationCurve towardMoveCurve;
    public AnimationCurve towardAnimCurve;
    public AnimationCurve towardEaseCurve;

    public float waitTime;

    private bool doneSpawning;

    public virtual void LoadWithData(Sprite sprite, Vector3 target, CurrencyBurstData burstData)
    {
        this.burstData = burstData;
        doneSpawning = false;
        StartCoroutine(StartAnimation(sprite, target, burstData));
    }

    protected virtual IEnumerator StartAnimation(Sprite sprite, Vector3 target, CurrencyBurstData burstData)
    {
        // The first loop only advances the angle and waits, without spawning anything, so
        // skipCount delays the burst and rotates where its first particle starts.
        float currentAngle = 0;
        for (int i = 0; i < burstData.skipCount; ++i)
        {
            // Each step turns by 45 to 90 degrees, which spreads consecutive particles around the
            // circle.
            currentAngle += Random.Range(Mathf.PI * 0.25f, Mathf.PI * 0.5f);
            yield return new WaitForSeconds(spacing * burstData.spawnScale);
        }

        // count is a float, so a value such as 2.5 still produces 3 particles.
        for (int i = 0; i < burstData.count; ++i)
        {
            CurrencyItem item = NewParticle(sprite);
            currentAngle += Random.Range(Mathf.PI * 0.25f, Mathf.PI * 0.5f);
            float distance = Random.Range(distanceRange.x, distanceRange.y);
            Vector3 angleVector = new Vector3(Mathf.Cos(currentAngle), Mathf.Sin(currentAngle), 0) * distance;

            item.angleVector = angleVector;
            item.awayMoveCurve = awayMoveCurve;
            item.awaySpeed = awaySpeed;
            item.awayAnimCurve = awayAnimCurve;
            item.awayEaseCurve = awayEaseCurve;
            // The ease direction points from the particle's offset toward the target.
            item.awayEaseVector = (target - angleVector).normalized;
            item.waitTime = waitTime;
            item.towardMoveCurve = towardMoveCurve;
            item.towardSpeed = towardSpeed;
            item.towardAnimCurve = towardAnimCurve;
            item.towardEaseCurve = towardEaseCurve;
            item.towardEaseVector = angleVector;
            // Each particle carries a running total. For example, with startAmount 10 and amount
            // 5, particles 0, 1 and 2 report 15, 20 and 25.
            item.StartAnimation(target, burstData.key, burstData.startAmount + burstData.amount*(i+1), burstData.callback);
            
            // With spacing 0.1 and spawnScale 1, particles spawn 0.1 s apart.
            yield return new WaitForSeconds(spacing * burstData.spawnScale);
        }
        doneSpawning = true;
    }

    protected virtual CurrencyItem NewParticle(Sprite sprite)
    {
        GameObject particleObject = Instantiate(particlePrefab);
        // The particle is parented under the burst so that childCount in Update tracks the
        // particles still alive.
        particleObject.transform.SetParent(transform);
        particleObject.transform.localPosition = Vector3.zero;
        particleObject.transform.localScale = Vector3.one;
        particleObject.transform.localRotation = Quaternion.identity;
        UnityEngine.UI.Image image = particleObject.GetComponent<UnityEngine.UI.Image>();
        image.sprite = sprite;
        image.SetNativeSize();
        return particleObject.GetComponent<CurrencyItem>();
    }

    protected virtual void Update()
    {
        // Checking doneSpawning stops the burst from ending between spawns, when no children exist
        // yet.
        if (transform.childCount == 0 && doneSpawning)
        {
            if (burstData != null && burstData.callback != null)
            {
                burstData.callback.DidFinishEarn(burstData.key); 
            }

            Destroy(gameObject);
        }
    }
}
