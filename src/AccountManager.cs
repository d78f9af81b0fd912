/*
 * Singleton that gives the rest of the game access to the player's save data and relays cloud-sync
 * activity. It reads the save from the DataManager slot named by the PlayFabSyncManager, turns the
 * sync manager's Initialized and Synced callbacks into EventManager events, and hands
 * local-versus-cloud conflicts to Grid.cloudSyncManager. A conflict is answered in two steps: the
 * public ResolveConflict stores the resolution callback, and the choice later raised through
 * OnResolveConflict is passed to that stored callback.
 */
using UnityEngine;
using System;
using Facebook.Unity;
using Lanretor.Data;
using Lanretor.Util;
using Lanretor.PlayFab;
using PlayFab.ClientModels;

[RequireComponent(typeof(PlayFabManager))]
[RequireComponent(typeof(PlayFabSyncManager))]
[RequireComponent(typeof(DataManager))]
public class AccountManager : SingletonBehaviour<AccountManager>, IPlayFabSyncDelegate
{
    private DataManager _dataManager;
    private PlayFabSyncManager _syncManager;

    /// <summary>
    /// Resolution callback of the conflict in progress; the public ResolveConflict sets it and the
    /// private overload invokes it, so that overload needs a prior conflict.
    /// </summary>
    private Action<PlayFabSyncResolution> _resolution;

    public PlayerData SaveData
    {
        get { return (PlayerData)_dataManager.GetSaveData(_syncManager.saveDataSlot); }
    }

    public bool IsInitialized
    {
        get { return _syncManager.IsInitialized; }
    }

    protected override void SingleAwake()
    {
        base.SingleAwake();

        _dataManager = GetComponent<DataManager>();
        _syncManager = GetComponent<PlayFabSyncManager>();
        _syncManager.Initialized += OnSyncManagerInit;
        _syncManager.Synced += OnSyncManagerSync;

        Grid.cloudSyncManager.OnResolveConflict += ResolveConflict;
        _syncManager.Delegate = this;
    }

    private void OnSyncManagerInit(PlayFabSyncManager manager)
    {
        SingletonBehaviour<EventManager>.Instance.TriggerEvent(new OnSyncManagerInitEvent());
    }

    private void OnSyncManagerSync(PlayFabSyncManager manager)
    {
        SingletonBehaviour<EventManager>.Instance.TriggerEvent(new OnSyncManagerSyncEvent());
    }

    public void Save()
    {
        _syncManager.SaveAndSync();
    }

    public void QuietSave()
    {
        _dataManager.SaveData(false, null);
    }

    public void ResolveConflict(PlayFabData localData, PlayFabData cloudData, Action<PlayFabSyncResolution> resolution)
    {
        Print("local data: " + localData.DataTimestamp);
        Print("cloud data: " + cloudData.DataTimestamp);

        _resolution = resolution;

        Grid.cloudSyncManager.HandleConflict((PlayerData)localData, (PlayerData)cloudData);
    }

    private void ResolveConflict(PlayFabSyncResolution resolution)
    {
        _resolution(resolution);
    }
}
