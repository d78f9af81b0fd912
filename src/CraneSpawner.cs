/*
 * Keeps the machine stocked. Update starts at most one spawn coroutine at a time: it refills to
 * maxItemCount once items fall below minItemCount, or tops prizes up when currentPrizes falls
 * below prizeRange.x. The spawn methods and DidCollect keep items and currentPrizes in step, and
 * SpawnInitial restores saved items at their stored transforms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraneSpawner : MonoBehaviour
{
	public PrizeItemData prizeList;
	public int maxItemCount;

	public Vector2 prizeRange = new Vector2(10, 15);
	public int minItemCount;
	
	public List<GameObject> items;
	public float spawnTimerWait;
	private Coroutine spawnRoutine;
	public Transform minSpawn;
	public Transform maxSpawn;

	public int currentPrizes;
	private int lastSpawned;

	private void Awake()
	{
		items = new List<GameObject>();
	}

	public void Update()
	{
		if (spawnRoutine == null && items.Count < minItemCount) {
			spawnRoutine = StartCoroutine(SpawnRoutine());
		} else if (spawnRoutine == null && currentPrizes < this.prizeRange.x) {
			// With prizeRange (10, 15) and 8 prizes left, 7 items from RandomPrize are spawned,
			// aiming back at 15.
			spawnRoutine = StartCoroutine(SpawnPrizes((int)this.prizeRange.y - currentPrizes));
		}
	}

	public void SpawnInitial(List<ItemSpawnData> itemDataList)
	{
		foreach (ItemSpawnData itemData in itemDataList) {
			GameObject prefab = prizeList.PrizeForKey(itemData.Key);
			if (prefab != null) {
				SpawnPrefab(prefab, itemData);
			}
		}
	}

	public Vector3 RandomPoint()
	{
		return new Vector3(Random.Range(minSpawn.position.x, maxSpawn.position.x),
			Random.Range(minSpawn.position.y, maxSpawn.position.y),
			Random.Range(minSpawn.position.z, maxSpawn.position.z));
	}

	public Quaternion RandomRotation()
	{
		// The int overload of Random.Range excludes its maximum, so each angle is a whole degree
		// from 0 to 359.
		return Quaternion.Euler(Random.Range(0, 360),
												Random.Range(0, 360),
												Random.Range(0, 360));
	}
	private void SpawnPrefab(GameObject prefab, ItemSpawnData itemData)
	{
		GameObject item = Instantiate(prefab);
		item.transform.SetParent(transform);
		item.transform.rotation = itemData.TransformPair.Rotation;
		item.transform.position = itemData.TransformPair.Position;
		item.GetComponent<CraneItem>().key = itemData.Key;
		items.Add(item);
		if (item.GetComponent<CraneItem>().isPrize) {
			currentPrizes++;
		}
		// The running counter gives every spawned object a distinct name suffix.
		item.name = item.name + (lastSpawned++);
	}

	private void SpawnItem(PrizeItem itemData)
	{
		GameObject item = Instantiate(itemData.itemObject.gameObject);
		item.transform.SetParent(transform);
		item.transform.position = RandomPoint();
		item.transform.rotation = RandomRotation();
		item.GetComponent<CraneItem>().key = itemData.key;
		if (item.GetComponent<CraneItem>().isPrize) {
			currentPrizes++;
		}
		items.Add(item);
		item.name = item.name + (lastSpawned++);	
	}


	private IEnumerator SpawnRoutine()
	{
		// The count is rechecked after each wait, so items collected mid-routine are replaced too.
		while (items.Count < maxItemCount)
		{
			PrizeItem itemData = prizeList.RandomItem();
			SpawnItem(itemData);
			yield return new WaitForSeconds(spawnTimerWait);
		}

		yield return null;
		// Clearing the handle lets Update start the next routine.
		spawnRoutine = null;
	}

	private IEnumerator SpawnPrizes(int count)
	{
		while (count > 0) {
			PrizeItem itemData = prizeList.RandomPrize();
			SpawnItem(itemData);
			count--;
			yield return new WaitForSeconds(spawnTimerWait);
		}

		yield return null;
		spawnRoutine = null;
	}

	public void DidCollect(GameObject itemObject)
	{
		// Unknown objects are ignored, so a repeat call cannot lower currentPrizes twice.
		if (items.Contains(itemObject)) {
			items.Remove(itemObject);
			CraneItem item = itemObject.GetComponent<CraneItem>();
			if (item != null && item.isPrize) {
				currentPrizes--;
			}
		}
	}

}
