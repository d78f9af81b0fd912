using UnityEngine;

/// <summary>
/// Told of every object an ItemSpawner spawns.
/// </summary>
public interface IItemSpawn
{
    void Spawn(GameObject spawned);
}
