/*
 * First step of a cloud sync conflict. It fills two items with the local and cloud snapshots.
 * Picking one marks it selected, clears the other and reports the choice through
 * OnSelectResolution. ConfirmSelection raises OnConfirmResolution only when at least one item is
 * selected.
 */
using UnityEngine;
using System;

public class CloudSyncConflictModal : BaseModal
{
    public CloudSyncDataItem keepLocal;
    public CloudSyncDataItem loadCloud;

    public event Action<bool> OnSelectResolution
    {
        add
        {
            // Remove-then-add means a handler subscribed twice is still called once.
            _onSelectResolution -= value;
            _onSelectResolution += value;
        }

        remove
        {
            _onSelectResolution -= value;
        }
    }
    Action<bool> _onSelectResolution;

    public event Action OnConfirmResolution
    {
        add
        {
            _onConfirmResolution -= value;
            _onConfirmResolution += value;
        }

        remove
        {
            _onConfirmResolution -= value;
        }
    }
    Action _onConfirmResolution;

    public void SetData(CloudSyncData localData, CloudSyncData cloudData)
    {
        keepLocal.SetData(localData);
        loadCloud.SetData(cloudData);
    }

    public void OnSelectItem(CloudSyncDataItem syncDataItem)
    {
        // This is a reference comparison, so any item other than keepLocal counts as choosing the
        // cloud data.
        bool selectKeepLocal = syncDataItem == keepLocal;

        keepLocal.Selected = selectKeepLocal;
        loadCloud.Selected = !selectKeepLocal;

        SetConflictResolution(selectKeepLocal);
    }

    void SetConflictResolution(bool willKeepLocalData)
    {
        if (_onSelectResolution != null)
            _onSelectResolution(willKeepLocalData);
    }

    public void ConfirmSelection()
    {
        // With nothing selected it only logs a warning, so listeners never see a confirmation
        // without a prior OnSelectResolution.
        if (!keepLocal.Selected && !loadCloud.Selected)
        {
            Debug.LogWarning("There is no selected item.");
            return;
        }

        if (_onConfirmResolution != null)
            _onConfirmResolution();
    }
}
