using UnityEngine;

/// <summary>
/// Told of every object a BoundsDestroyer destroys.
/// </summary>
public interface IBoundsDestroyer
{
    void OnDestroyItem(GameObject obj);
}
