using System.Collections.Generic;
using UnityEngine;
using Lanretor.Util;

namespace Lanretor.Recycler
{
	/// <summary>
	/// Spawns objects by pool key, reusing despawned copies before making new ones. A recycler in
	/// the scene registers its prefabs, each keyed by its Recyclable's poolKey.
	/// </summary>
	public class ObjectRecycler : BaseBehaviour
	{
		public Recyclable[] prefabs;

		private static readonly Dictionary<string, Recyclable> _prefabs = new Dictionary<string, Recyclable>();
		private static readonly Dictionary<string, Stack<Recyclable>> _pools = new Dictionary<string, Stack<Recyclable>>();

		void Awake()
		{
			foreach (Recyclable prefab in prefabs)
			{
				_prefabs[prefab.poolKey] = prefab;
			}
		}

		/// <summary>
		/// An active copy from the key's pool, or a new one; its spawn listeners have run.
		/// </summary>
		public static GameObject Spawn(string poolKey)
		{
			Recyclable item = null;
			Stack<Recyclable> pool;
			if (_pools.TryGetValue(poolKey, out pool))
			{
				// Copies destroyed since they were despawned are dropped.
				while (item == null && pool.Count > 0)
				{
					item = pool.Pop();
				}
			}
			if (item == null)
			{
				item = Instantiate(_prefabs[poolKey]);
			}

			item.gameObject.SetActive(true);
			item.DidSpawn();
			return item.gameObject;
		}

		/// <summary>
		/// Deactivates the object; a Recyclable one goes back to its pool.
		/// </summary>
		public static void Despawn(GameObject obj)
		{
			obj.SetActive(false);

			Recyclable item = obj.GetComponent<Recyclable>();
			if (item != null)
			{
				Stack<Recyclable> pool;
				if (!_pools.TryGetValue(item.poolKey, out pool))
				{
					pool = new Stack<Recyclable>();
					_pools[item.poolKey] = pool;
				}
				pool.Push(item);
			}
		}
	}
}
