using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using Lanretor.Data;
using Lanretor.Util;

namespace Lanretor.PlayFab
{
	/// <summary>
	/// Loads the save slot, then keeps it in step with the signed-in player's PlayFab user data.
	/// Where only one side changed since this device last synced with that player, the changed,
	/// newer side wins; where both changed and differ, Delegate decides.
	/// </summary>
	[RequireComponent(typeof(DataManager))]
	public class PlayFabSyncManager : BaseBehaviour
	{
		public int saveDataSlot;

		private DataManager _dataManager;
		private bool _isSyncing;

		public bool IsInitialized { get; private set; }

		public IPlayFabSyncDelegate Delegate { get; set; }

		/// <summary>
		/// Raised once the save data is loaded, whether or not PlayFab can be reached.
		/// </summary>
		public event Action<PlayFabSyncManager> Initialized;

		/// <summary>
		/// Raised when a sync has finished and the save data matches the cloud.
		/// </summary>
		public event Action<PlayFabSyncManager> Synced;

		private PlayFabData LocalData
		{
			get { return (PlayFabData)_dataManager.GetSaveData(saveDataSlot); }
		}

		void Awake()
		{
			_dataManager = GetComponent<DataManager>();
		}

		void Start()
		{
			_dataManager.LoadSaveData(saveDataSlot);

			PlayFabManager playFabManager = SingletonBehaviour<PlayFabManager>.Instance;
			playFabManager.LoggedIn += OnLoggedIn;

			IsInitialized = true;
			if (Initialized != null)
			{
				Initialized(this);
			}

			// Sign-in may have finished before the data was loaded.
			if (playFabManager.IsLoggedIn)
			{
				Sync();
			}
		}

		/// <summary>
		/// Saves the data on the device, then syncs it when signed in.
		/// </summary>
		public void SaveAndSync()
		{
			_dataManager.SaveData(true, () =>
			{
				if (SingletonBehaviour<PlayFabManager>.Instance.IsLoggedIn)
				{
					Sync();
				}
			});
		}

		private void OnLoggedIn(PlayFabManager playFabManager)
		{
			Sync();
		}

		/// <summary>
		/// Reads the cloud copy and settles which side wins. A sync asked for while one is still
		/// running, for instance while the player chooses a side, is left to that one.
		/// </summary>
		private void Sync()
		{
			if (_isSyncing)
			{
				return;
			}
			_isSyncing = true;

			PlayFabClientAPI.GetUserData(new GetUserDataRequest(), OnGetUserData, OnError);
		}

		private void OnGetUserData(GetUserDataResult result)
		{
			PlayFabData local = LocalData;
			string playFabId = SingletonBehaviour<PlayFabManager>.Instance.PlayFabId;

			if (result.Data.Count == 0)
			{
				Print("The cloud has no data for " + playFabId + " yet");
				KeepLocal();
				return;
			}

			// Data synced with another player, or never synced, has nothing in common with this
			// player's cloud data, so both sides count as changed.
			bool syncedBefore = local.SyncedPlayFabId == playFabId;
			bool cloudChanged = !syncedBefore || result.DataVersion != local.SyncedDataVersion;
			bool localChanged = !syncedBefore || local.ChangedSinceSync;

			if (!cloudChanged)
			{
				if (localChanged || !local.Equals(result.Data))
				{
					KeepLocal();
				}
				else
				{
					Finish(result.DataVersion);
				}
			}
			else if (!localChanged)
			{
				KeepCloud(result);
			}
			else
			{
				PlayFabData cloud = (PlayFabData)Activator.CreateInstance(local.GetType());
				cloud.IngestUserData(result.Data);

				if (local.Equals(result.Data))
				{
					// Both changed to data that the comparison finds the same: the newer one is kept.
					if (local.DataTimestamp >= cloud.DataTimestamp)
					{
						KeepLocal();
					}
					else
					{
						KeepCloud(result);
					}
					return;
				}

				Print("Sync conflict: local data of " + local.DataTimestamp + ", cloud data of " + cloud.DataTimestamp);
				Delegate.ResolveConflict(local, cloud, resolution =>
				{
					Print("Sync conflict resolved: " + resolution);
					if (resolution == PlayFabSyncResolution.KeepLocalAndOverwriteCloud)
					{
						KeepLocal();
					}
					else
					{
						KeepCloud(result);
					}
				});
			}
		}

		/// <summary>
		/// Uploads the data on the device over the cloud copy.
		/// </summary>
		private void KeepLocal()
		{
			// Saving first stamps the changes that the upload carries.
			_dataManager.SaveData(false, null);

			UpdateUserDataRequest request = new UpdateUserDataRequest();
			request.Data = LocalData.GetUserData();
			PlayFabClientAPI.UpdateUserData(request, result =>
			{
				Print("Uploaded the data on the device");
				Finish(result.DataVersion);
			}, OnError);
		}

		/// <summary>
		/// Takes the cloud copy over the data on the device.
		/// </summary>
		private void KeepCloud(GetUserDataResult result)
		{
			LocalData.IngestUserData(result.Data);
			Print("Took the cloud data");
			Finish(result.DataVersion);
		}

		private void Finish(uint dataVersion)
		{
			LocalData.MarkSynced(SingletonBehaviour<PlayFabManager>.Instance.PlayFabId, dataVersion);
			_dataManager.SaveData(false, null);
			_isSyncing = false;

			if (Synced != null)
			{
				Synced(this);
			}
		}

		private void OnError(PlayFabError error)
		{
			Print("Sync failed: " + error.GenerateErrorReport());
			_isSyncing = false;
		}
	}
}
