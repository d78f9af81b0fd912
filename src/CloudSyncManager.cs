/*
 * Holds the state of a conflict between local and cloud player data. HandleConflict turns both
 * into snapshots, opens the CloudSync modal group when nothing else is showing, and raises
 * OnDataConflict. SetConflictResolution records the player's choice. GetSelectedData returns the
 * snapshot that matches that choice. FinishCloudSync passes the stored resolution to
 * OnResolveConflict listeners.
 */
using UnityEngine;

using System;
using Lanretor.PlayFab;

public class CloudSyncManager : MonoBehaviour
{
    CloudSyncData _localData;
    CloudSyncData _cloudData;

    /// <summary>
    /// Until SetConflictResolution runs, this holds the enum's default value, and both
    /// GetSelectedData and FinishCloudSync act on it.
    /// </summary>
    PlayFabSyncResolution _syncResolution;

    public event Action<CloudSyncData, CloudSyncData> OnDataConflict
    {
        add
        {
            _onDataConflict -= value;
            _onDataConflict += value;
        }

        remove
        {
            _onDataConflict -= value;
        }
    }
    Action<CloudSyncData, CloudSyncData> _onDataConflict;

    public event Action<PlayFabSyncResolution> OnResolveConflict
    {
        add
        {
            _onResolveConflict -= value;
            _onResolveConflict += value;
        }

        remove
        {
            _onResolveConflict -= value;
        }
    }
    Action<PlayFabSyncResolution> _onResolveConflict;

    public void HandleConflict(PlayerData localData, PlayerData cloudData)
    {
        // The local snapshot is flagged true and the cloud one false, and the confirmation modal
        // picks its wording from that flag.
        _localData = new CloudSyncData(true, localData.Coins, localData.DataTimestamp);
        _cloudData = new CloudSyncData(false, cloudData.Coins, cloudData.DataTimestamp);

        // Queued behind a group that waits for this sync, the group would never show.
        if (!Grid.modalManager.IsShowingModal())
            Grid.modalManager.ShowModal(ModalGroupType.CloudSync);

        // The event fires even when no group was shown here, so a listener that is already
        // subscribed still receives the data.
        if (_onDataConflict != null)
        {
            _onDataConflict(_localData, _cloudData);
        }
    }

    public void SetConflictResolution(bool willKeepLocalData)
    {
        if (willKeepLocalData)
        {
            _syncResolution = PlayFabSyncResolution.KeepLocalAndOverwriteCloud;
        }
        else
        {
            _syncResolution = PlayFabSyncResolution.OverwriteLocalAndKeepCloud;
        }
    }

    public CloudSyncData GetSelectedData()
    {
        //Check if keeping local
        if (_syncResolution == PlayFabSyncResolution.KeepLocalAndOverwriteCloud)
        {
            return _localData;
        }
        else
        {
            // Any resolution other than KeepLocalAndOverwriteCloud yields the cloud snapshot.
            return _cloudData;
        }
    }

    public void FinishCloudSync()
    {
        if (_onResolveConflict != null)
            _onResolveConflict(_syncResolution);
    }

}
