/*
 * Chains the cloud sync modals into one flow. A data conflict fills and shows the conflict modal,
 * and each selection is passed to the sync manager. Confirming opens the confirmation modal with
 * the selected snapshot, and typing YES shows the success modal. When the success modal hides,
 * both earlier modals close. Two seconds later the manager is told to finish and the group closes.
 * Back presses are ignored, so the flow cannot be dismissed halfway.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.CMS;
using Lanretor.PlayFab;
using Lanretor.Util;
using UnityEngine.UI;

public class CloudSyncModalGroup : ModalGroup
{
    public CloudSyncConflictModal conflictModal;
    public CloudSyncConfirmationModal confirmationModal;
    public CloudSyncSuccessModal successModal;

    CloudSyncManager syncManager;
    public Text ok;

    private void Start()
    {
        conflictModal.OnSelectResolution += OnSelectResolution;
        conflictModal.OnConfirmResolution += OnConfirmResolution;

        confirmationModal.OnConfirmCloudSync += OnConfirmCloudSync;

        successModal.OnConfirmation += OnConfirmation;
        ChangeLanguage();

        // A conflict raised while another group shows (the Facebook login that reached the
        // account) is shown over it, as the group is not shown from the queue then.
        syncManager = Grid.cloudSyncManager;
        syncManager.OnDataConflict += OnDataConflict;
    }

    void ChangeLanguage()
    {

        ok.text = Grid.languageController.GetText("modal_ok");
    }

    public override void Show()
    {
        base.Show();
        // Start and Show both subscribe, and the manager's event removes before adding, so
        // OnDataConflict still runs once per conflict.
        syncManager = Grid.cloudSyncManager;

        syncManager.OnDataConflict += OnDataConflict;
    }

    void OnDataConflict(CloudSyncData localData, CloudSyncData cloudData)
    {
        conflictModal.SetData(localData, cloudData);
        conflictModal.Show();
    }

    void OnSelectResolution(bool willKeepLocalData)
    {
        syncManager.SetConflictResolution(willKeepLocalData);
    }

    void OnConfirmResolution()
    {
        // This relies on OnSelectResolution having already reached the manager, which the conflict
        // modal ensures by refusing to confirm with nothing selected.
        confirmationModal.SetData(syncManager.GetSelectedData());
        confirmationModal.Show();
    }

    void OnConfirmCloudSync()
    {
        successModal.Show();
    }

    void OnConfirmation()
    {
        // The success modal's OnHide calls this, so all three modals are closing by the time the
        // coroutine starts.
        confirmationModal.Close();
        conflictModal.Close();

        StartCoroutine(FinishSync());
    }

    IEnumerator FinishSync()
    {
        yield return new WaitForSeconds(2);

        // The resolution is applied only after the wait, so the manager receives the choice stored
        // last.
        syncManager.FinishCloudSync();

        Close();
    }

    public override void OnBackPressed(OnBackPressedEvent _Event)
    {
        // Ignore back press
    }
}
