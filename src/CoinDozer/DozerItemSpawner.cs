/*
 * Spawns prize and giant-coin objects under itemParent, and registers itself with a
 * DozerPrizeManager on the same GameObject so that manager can request prizes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CoinDozer
{
	public class DozerItemSpawner : ItemSpawner, IPrizeManager	
	{
		private DozerPrizeManager prizeManager;

		public PrizeItemData itemData;

		private void Start () {
			prizeManager = GetComponent<DozerPrizeManager>();
			if (prizeManager != null) {
				prizeManager.prizeManagerDelegate = this;
			}
		}
		
		public void SpawnPrize(int qty) {
			// Position and rotation are drawn in local space between the configured bounds;
			// TransformPoint converts the position to world space.
			Vector3 position = RandomVectorBetween(spawnMinPosition, spawnMaxPosition);
			Vector3 euler = RandomVectorBetween(spawnMinRotation, spawnMaxRotation);
			SpawnPrizeAt(qty, transform.TransformPoint(position), euler, itemParent.transform);

		}
		
		public void SpawnPrizeAt(int qty, Vector3 position, Vector3 rotation, Transform parent) {

			// Prizes are drawn with equal odds from the prize entries; their chance weights are
			// not used here.
			List<PrizeItem> prizeList = itemData.itemList.FindAll(x => x.isPrize);

			for (int i = 0; i < qty; i++) {
				int randomIndex = Random.Range(0, prizeList.Count);
				GameObject spawnObject = Instantiate(prizeList[randomIndex].itemObject.gameObject);

				Renderer renderer = spawnObject.GetComponent<Renderer>();
				// position carries over between passes, so each object rises by half its own
				// renderer height above the last: two prizes 1 unit tall land 0.5 and 1.0 above
				// the start.
				position.Set(position.x, position.y + (renderer.bounds.size.y / 2.0f), position.z);
				spawnObject.transform.position = position;
				
				// A zero rotation keeps the prefab's own rotation.
				if (rotation != Vector3.zero) {
					spawnObject.transform.rotation = Quaternion.Euler(rotation);
				}
				
				spawnObject.transform.SetParent(parent);

				DozerItem dozerItem = spawnObject.AddComponent<DozerItem>();
				dozerItem.key = prizeList[randomIndex].key;
				dozerItem.isPrize = prizeList[randomIndex].isPrize;
				dozerItem.value = prizeList[randomIndex].value;
			}
		}
		
		public void SpawnGiantCoin() {
			PrizeItem prizeItem = itemData.itemList.Find(x => x.key == "GiantCoin");
			Vector3 position = RandomVectorBetween(spawnMinPosition, spawnMaxPosition);
			GameObject spawnObject = Instantiate(prizeItem.itemObject.gameObject);
			spawnObject.transform.position = transform.TransformPoint(position);
			spawnObject.transform.rotation = Quaternion.identity;
			spawnObject.transform.SetParent(itemParent.transform);
			
			DozerItem dozerItem = spawnObject.AddComponent<DozerItem>();
			dozerItem.key = prizeItem.key;
			dozerItem.value = prizeItem.value;
		}
	}
}
