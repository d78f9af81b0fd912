/*
 * Spawns prefabs chosen by key, or at random, from a serialized key-to-prefab list. Each copy gets
 * a random local position and rotation within the configured bounds and is then moved under
 * itemParent. An optional delegate is told about each spawned object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
	[SerializeField]
	private List<SpawnPair> items;

	public GameObject itemParent;

	public IItemSpawn spawnDelegate;

	public Vector3 spawnMinPosition = Vector3.zero;

	public Vector3 spawnMaxPosition = Vector3.zero;

	public Vector3 spawnMinRotation = Vector3.zero;

	public Vector3 spawnMaxRotation = Vector3.zero;

	protected GameObject SpawnableForKey(string key)
	{
		// The first matching pair wins; an unknown key gives null, which SpawnItems treats as
		// nothing to spawn.
		foreach (SpawnPair item in items)
		{
			if (item.key == key)
			{
				return item.obj;
			}
		}
		return null;
	}

	protected string RandomSpawnable()
	{
		// Integer Random.Range excludes the maximum, giving 0 to Count-1; an empty list throws on
		// the index.
		int index = Random.Range(0, items.Count);
		return items[index].key;
	}

	protected Vector3 RandomVectorBetween(Vector3 start, Vector3 end)
	{
		return new Vector3(Random.Range(start.x, end.x), Random.Range(start.y, end.y), Random.Range(start.z, end.z));
	}

	protected void SpawnAt(GameObject toSpawn, Vector3 position, Vector3 rotation)
	{
		GameObject spawned = Object.Instantiate(toSpawn);
		// Parented to the spawner first so the random bounds are in the spawner's space. SetParent
		// then keeps world position by default, so the placement survives the move to itemParent.
		spawned.transform.SetParent(transform);
		spawned.transform.localPosition = position;
		spawned.transform.localRotation = Quaternion.Euler(rotation);
		spawned.transform.SetParent(itemParent.transform);
		if (spawnDelegate != null)
		{
			spawnDelegate.Spawn(spawned);
		}
	}

	public void SpawnItems(string itemname, int amount = 1)
	{
		GameObject prefab = SpawnableForKey(itemname);
		if (prefab != null)
		{
			// Post-decrement: amount 3 spawns three copies, and zero or a negative amount spawns
			// none.
			while (amount-- > 0)
			{
				Vector3 position = RandomVectorBetween(spawnMinPosition, spawnMaxPosition);
				Vector3 rotation = RandomVectorBetween(spawnMinRotation, spawnMaxRotation);
				SpawnAt(prefab, position, rotation);
			}
		}
	}

	public void SpawnRandomItem()
	{
		SpawnItems(RandomSpawnable());
	}

	public void SpawnRandomItems(int count)
	{
		if (count > 0)
		{
			while (count-- > 0)
			{
				SpawnRandomItem();
			}
		}
	}

	[System.Serializable]
	private class SpawnPair
	{
		public string key;

		public GameObject obj;
	}
}
