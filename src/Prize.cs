/*
 * Serializable save records for board items: ItemSpawnData pairs an item key with a TransformPair,
 * which InitSpawner uses to respawn saved items. TransformPair stores Vector3 and Quaternion as
 * SerializableVector3 and SerializableQuaternion and converts implicitly in both directions.
 */
using UnityEngine;

[System.Serializable]
public class ItemSpawnData {

	[SerializeField]
	private string key;

	[SerializeField]
	private TransformPair transformPair;

	public ItemSpawnData(string key, Vector3 position, Quaternion rotation) {
		this.key = key;
		transformPair = new TransformPair(position, rotation);
	}

	public string Key {
		get { return key; }
	}

	public TransformPair TransformPair {
		get { return transformPair; }
	}
}

[System.Serializable]
public class TransformPair {

	[SerializeField]
	private SerializableVector3 position;

	[SerializeField]
	private SerializableQuaternion rotation;

	public TransformPair(Vector3 position, Quaternion rotation) {
		this.position = position;
		this.rotation = rotation;
	}

	public Vector3 Position {
		get { return position; }
	}

	public Quaternion Rotation {
		get {return rotation; }
	}
}
