using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using PlayFab.ClientModels;

namespace Lanretor.PlayFab
{
	/// <summary>
	/// Base of save data that is kept on the device and mirrored to the player's PlayFab user data.
	/// A subclass says how it turns into user data records and back; this base keeps the model
	/// version, the time of the last saved change and what was last synced with which player.
	/// </summary>
	[Serializable]
	public abstract class PlayFabData
	{
		private string _dataModelVersion;
		private DateTime _dataTimestamp;

		private string _syncedPlayFabId;
		private uint _syncedDataVersion;
		private DateTime _syncedTimestamp;

		[NonSerialized]
		private bool _hasChanges;

		protected PlayFabData()
		{
			Init();
			_dataModelVersion = CurrentModelVersion();
			_dataTimestamp = DateTime.Now;
		}

		/// <summary>
		/// When the data last changed: a change counts from the save that writes it, and a copy
		/// from the cloud carries the time it was uploaded.
		/// </summary>
		public DateTime DataTimestamp
		{
			get { return _dataTimestamp; }
		}

		/// <summary>
		/// The model version the data was written in: "1" for the first model, otherwise the highest
		/// VersionAdded among the subclass's optional fields.
		/// </summary>
		protected string DataModelVersion
		{
			get { return _dataModelVersion; }
		}

		internal string SyncedPlayFabId
		{
			get { return _syncedPlayFabId; }
		}

		internal uint SyncedDataVersion
		{
			get { return _syncedDataVersion; }
		}

		/// <summary>
		/// Whether the data changed on this device since it was last synced.
		/// </summary>
		internal bool ChangedSinceSync
		{
			get { return _hasChanges || _dataTimestamp != _syncedTimestamp; }
		}

		/// <summary>
		/// Marks the data changed; the next save stamps DataTimestamp.
		/// </summary>
		protected void NotifyPropertyChanged(string propertyName)
		{
			_hasChanges = true;
		}

		/// <summary>
		/// Sets the defaults of fresh data. Also runs before deserialization, so fields missing from
		/// an older save keep their defaults.
		/// </summary>
		protected abstract void Init();

		/// <summary>
		/// Runs before the data is saved.
		/// </summary>
		protected virtual void PreSerialize()
		{
		}

		/// <summary>
		/// Runs after the data is loaded; DataModelVersion still tells which model wrote it.
		/// </summary>
		protected virtual void PostDeserialize()
		{
		}

		/// <summary>
		/// The user data records that mirror this data in the cloud.
		/// </summary>
		public abstract Dictionary<string, string> GetUserData();

		/// <summary>
		/// Takes over cloud records. The base takes the records' upload time as DataTimestamp.
		/// </summary>
		public virtual void IngestUserData(Dictionary<string, UserDataRecord> userData)
		{
			DateTime uploaded = DateTime.MinValue;
			foreach (UserDataRecord record in userData.Values)
			{
				if (record.LastUpdated > uploaded)
				{
					uploaded = record.LastUpdated;
				}
			}
			_dataTimestamp = uploaded.ToLocalTime();
		}

		/// <summary>
		/// Whether the cloud records hold the same data as this.
		/// </summary>
		public abstract bool Equals(Dictionary<string, UserDataRecord> userData);

		/// <summary>
		/// Records that the data now matches the given player's cloud data at that data version.
		/// Changes made before this count as synced, and DataTimestamp stays as it is.
		/// </summary>
		internal void MarkSynced(string playFabId, uint dataVersion)
		{
			_hasChanges = false;
			_syncedPlayFabId = playFabId;
			_syncedDataVersion = dataVersion;
			_syncedTimestamp = _dataTimestamp;
		}

		private string CurrentModelVersion()
		{
			int version = 1;
			for (Type type = GetType(); type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					OptionalFieldAttribute optional = field.GetCustomAttribute<OptionalFieldAttribute>();
					if (optional != null && optional.VersionAdded > version)
					{
						version = optional.VersionAdded;
					}
				}
			}
			return version.ToString();
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			if (_hasChanges)
			{
				_dataTimestamp = DateTime.Now;
				_hasChanges = false;
			}
			_dataModelVersion = CurrentModelVersion();
			PreSerialize();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Init();
		}

		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			PostDeserialize();
			// Rebuilding fields from the saved ones is no change.
			_hasChanges = false;
		}
	}
}
