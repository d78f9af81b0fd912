/*
 * Asset list of saved spawns: Add stores an item's key, world position and rotation, and Clear
 * empties the list.
 */
using System.Collections.Generic;
using Stores.KeyValueData;
using UnityEngine;

[CreateAssetMenu]
public class GameSpawnList : ScriptableObject
{
	public List<ItemSpawnData> spawns;

	public void Clear()
	{
		spawns.Clear();
	}

	public void Add(BaseItem item)
	{
		ItemSpawnData spawn = new ItemSpawnData(item.key, item.transform.position, item.transform.rotation);
		spawns.Add(spawn);
	}
}
