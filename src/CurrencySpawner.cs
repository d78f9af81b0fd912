/*
 * Spawns currency bursts on a required Canvas and supplies their sprites by key from a table that
 * Awake builds out of the serialized pairs. When the canvas has a world camera, both spawn
 * overloads convert world start and end points into canvas space. They place the burst at the
 * start and pass the target relative to it. The file also defines the plain data classes used to
 * describe a burst.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

[RequireComponent(typeof(Canvas))]
public class CurrencySpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject burstPrefab;
    public Coroutine audioRoutine;
    public List<SpritePair> pairs;
    public Hashtable pairTable;

    private Canvas canvas;

    public Sprite GetSpriteForKey(string key)
    {
        // An unknown key gives a null sprite, which then goes to the burst as is.
        if (pairTable.ContainsKey(key))
            return ((SpritePair)pairTable[key]).sprite;
        else
            return null;
    }

    public void AddSpritePair(SpritePair pair)
    {
        // Hashtable.Add throws on a duplicate key, so two pairs with the same key make Awake fail.
        pairTable.Add(pair.key, pair);
    }

    protected virtual void Awake()
    {
        pairTable = new Hashtable();
        foreach (SpritePair pair in pairs)
            AddSpritePair(pair);

        canvas = GetComponent<Canvas>();
    }

    /// <summary>
    /// Converts to screen space, then shifts by half the rect's size. For example, screen point
    /// (500, 300) with sizeDelta (800, 600) becomes (100, 0).
    /// </summary>
    public static Vector3 PositionOnCanvas(Camera camera, RectTransform rectTransform, Vector3 position, float zDistance = 0)
    {
        Vector2 screenPos = camera.WorldToScreenPoint(position);
        Vector2 canvasPos = screenPos - rectTransform.sizeDelta / 2;

        return new Vector3(canvasPos.x, canvasPos.y, zDistance);
    }

    public virtual void SpawnParticle(Vector3 startPosition, Vector3 endPosition, CurrencyBurstData burstData)
    {
        CurrencyBurst burst = CreateBurst(burstData, burstPrefab);
        RectTransform rectTransform = burst.transform as RectTransform;

        Vector3 finalPosition = endPosition;
        Vector3 start = startPosition;

        // Without a world camera, both positions pass through unchanged and the burst keeps the
        // position its prefab gives it.
        if(canvas.worldCamera != null)
        {
            start = canvas.WorldToCanvas(startPosition, canvas.worldCamera);
            finalPosition = canvas.WorldToCanvas(endPosition, canvas.worldCamera);
            rectTransform.anchoredPosition3D = start;
            // Particles start at the burst's local origin, so the target is made relative to the
            // burst's anchored position.
            finalPosition -= new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y, 0);
        }

        Sprite sprite = GetSpriteForKey(burstData.key);

        burst.LoadWithData(sprite, finalPosition, burstData);
    }

    /// <summary>
    /// Works like the other overload, but takes the sprite directly instead of looking it up by
    /// key.
    /// </summary>
    public virtual void SpawnParticle(Sprite particleSprite, CurrencyBurstData burstData, Vector3 startPosition, Vector3 endPosition)
    {
        CurrencyBurst burst = CreateBurst(burstData, burstPrefab);
        RectTransform rectTransform = burst.transform as RectTransform;

        Vector3 finalPosition = endPosition;
        Vector3 start = startPosition;

        if(canvas.worldCamera != null)
        {
            start = canvas.WorldToCanvas(startPosition, canvas.worldCamera);
            finalPosition = canvas.WorldToCanvas(endPosition, canvas.worldCamera);
            rectTransform.anchoredPosition3D = start;
            finalPosition -= new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y, 0);
        }

        burst.LoadWithData(particleSprite, finalPosition, burstData);
    }

    protected virtual CurrencyBurst CreateBurst(CurrencyBurstData data, GameObject burstToSpawn)
    {
        GameObject burstInstance = Instantiate(burstToSpawn);
        CurrencyBurst burst = burstInstance.GetComponent<CurrencyBurst>();
        // Each burst is parented under the spawner, so it lives on this canvas.
        burst.transform.SetParent(transform);
        burst.transform.localScale = Vector3.one;
        burst.transform.localRotation = Quaternion.identity;

        return burst;
    }
}

public class CurrencyValueCount
{
    public int count = 0;
    public float value = 0;
    public CurrencyValueCount(int count, float value)
    {
        this.count = count;
        this.value = value;
    }

    /// <summary>
    /// Each access returns a new instance with count 1 and value 1.
    /// </summary>
    public static CurrencyValueCount Single
    {
        get { return new CurrencyValueCount(1,1); }
    }
}

[System.Serializable]
public class SpritePair
{
    public string key;
    public Sprite sprite;

    public SpritePair(string key, Sprite sprite)
    {
        this.key = key;
        this.sprite = sprite;
    }
}

public class CurrencyBurstData
{
    public string key;
    public float amount = 0;
    /// <summary>
    /// count and amount are floats. Amount is the increment added per particle and count is how
    /// many particles are spawned.
    /// </summary>
    public float count = 0;
    public ICurrencyCallback callback = null;
    public float startAmount = 0;
    public int skipCount = 0;
    /// <summary>
    /// spawnScale multiplies the burst's spacing between particles.
    /// </summary>
    public float spawnScale = 1;

    public CurrencyBurstData(string key, CurrencyValueCount cvc)
    {
        this.key = key;
        this.count = cvc.count;
        this.amount = cvc.value;
    }
    /// <summary>
    /// This constructor leaves key null.
    /// </summary>
    public CurrencyBurstData(CurrencyValueCount cvc)
    {
        this.count = cvc.count;
        this.amount = cvc.value;
    }
}
