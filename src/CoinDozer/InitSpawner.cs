/*
 * Builds the starting board from saved ItemSpawnData entries or, when given null, as a stepped
 * grid of coins with prizes on top. Awake caches the Coin entry and its mesh size, which every
 * grid and prize position is measured in, so itemData needs an item keyed Coin.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CoinDozer
{
	public class InitSpawner : MonoBehaviour { 

		public PrizeItemData itemData;
		public DozerItemSpawner itemSpawner;
		public GameObject itemParent;

		private Vector3 centerPos;

		public int initialPrizeCount = 1;

		//Initial placement of coins
		public int rows = 8;			
		public int columns = 6;			
		public int levels = 2;			
		public Vector3 startPos = new Vector3(-2.47f, 0.59f, 12.38f);
		
		public Collider[] walls;
		
		private float coinHeight;
		private float coinWidth;

		private PrizeItem coinData;

		private void Awake() {
			coinData = itemData.itemList.Find(x => x.key == "Coin");
			
			Renderer coinRenderer = coinData.itemObject.GetComponent<MeshRenderer>();
			coinWidth = coinRenderer.bounds.size.x;
			coinHeight = coinRenderer.bounds.size.y;
		}

		public void Spawn(List<ItemSpawnData> itemDataList) {

			//if no data supplied, spawn initial coins
			if (itemDataList == null) {
				SpawnInitialCoins();
				SpawnPrize();
			} else {
				//spawn using the data supplied
				for (int i = 0; i < itemDataList.Count; i++) {
					// A saved key missing from the item data finds nothing, and that item is skipped.
					PrizeItem spawnItemData = itemData.itemList.Find(x => x.key == itemDataList[i].Key);
					if (spawnItemData != null) {
						SpawnObjectAtPosition(spawnItemData, itemDataList[i].TransformPair.Position, itemDataList[i].TransformPair.Rotation);
					}
				}
			
			}
		}
		
		private void SpawnInitialCoins() {

			for (int i = 0; i < levels; i++) {
				for (int j = 0; j < rows - i; j++) {
					for (int k = 0; k < columns - i; k++) {
						// Each level has one row and one column fewer, is shifted half a coin in x
						// and in negative z, and is raised one coin height, so upper coins sit
						// over the gaps below. The defaults give 8 by 6 plus 7 by 5, at most 83
						// coins.
						Vector3 spawnPos = new Vector3(startPos.x + (coinWidth * 0.5f * i) + (coinWidth * k), startPos.y + coinHeight  * i, startPos.z - (coinWidth * 0.5f * i) - (coinWidth * j));
						// Positions inside any wall's bounding box are skipped, not moved.
						if (!WillCollide(spawnPos)) {
							SpawnObjectAtPosition(coinData, spawnPos, Quaternion.Euler(new Vector3(0.0f, Random.Range(0.0f, 360.0f), 0.0f)));
						}
					}
				}
			}
		}
		
		private void SpawnPrize() {
			// Uses the centre column, the top of the stack and row floor(rows/2). With the
			// defaults, x is startPos.x plus 2.5 coin widths and z is startPos.z minus 4 coin
			// widths. Vector3.zero keeps the prefab rotation.
			centerPos = new Vector3(startPos.x + (coinWidth * (columns - 1) * 0.5f), startPos.y + (coinHeight * levels), startPos.z - (coinWidth * Mathf.Floor(rows * 0.5f)));
			itemSpawner.SpawnPrizeAt(initialPrizeCount, centerPos, Vector3.zero, itemParent.transform);
		}

		private bool WillCollide(Vector3 position) {
			foreach (Collider collider in walls) {
				if (collider.bounds.Contains(position)) {
					return true;
				}
			}
			
			return false;
		}
		
		public void SpawnObjectAtPosition(PrizeItem itemData, Vector3 position, Quaternion rotation) {
			GameObject spawnObject = Instantiate(itemData.itemObject.gameObject);
			spawnObject.transform.position = position;
			spawnObject.transform.rotation = rotation;
			spawnObject.transform.SetParent(itemParent.transform);

			DozerItem dozerItem = spawnObject.AddComponent<DozerItem>();
			dozerItem.key = itemData.key;
			dozerItem.isPrize = itemData.isPrize;
			dozerItem.value = itemData.value;
		}
	}
}
