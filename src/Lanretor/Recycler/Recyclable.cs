using System;
using UnityEngine;

namespace Lanretor.Recycler
{
	/// <summary>
	/// Marks an object that ObjectRecycler pools under poolKey, and tells its listeners each time
	/// it is spawned.
	/// </summary>
	public class Recyclable : MonoBehaviour
	{
		public string poolKey;

		private Action _onSpawn;

		public void AddSpawnListener(Action onSpawn)
		{
			_onSpawn += onSpawn;
		}

		internal void DidSpawn()
		{
			if (_onSpawn != null)
			{
				_onSpawn();
			}
		}
	}
}
