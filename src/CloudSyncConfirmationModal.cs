/*
 * Second step of resolving a cloud sync conflict. It shows the chosen data and asks the player to
 * type a confirmation word. OnConfirmCloudSync is raised only when the field holds exactly "YES".
 * CapitalizeResponse upper-cases the input, so "yes" typed by the player becomes "YES".
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CloudSyncConfirmationModal : BaseModal
{
    public CloudSyncDataItem syncDataItem;
    public Text confirmationText;
    public Text confirmationText2;
    public InputField confirmationField;

    string localDataText = "Current Progress";
    string cloudDataText = "Cloud Data";
    string localDataText2 = "This will overwrite\n the data saved on the cloud.";
    string cloudDataText2 = "This will overwrite your\ncurrent progress.";

    public event Action OnConfirmCloudSync
    {
        add
        {
            // Removing before adding keeps a handler from being registered twice, so it still runs
            // once if it subscribes again.
            _onConfirmCloudSync -= value;
            _onConfirmCloudSync += value;
        }

        remove
        {
            _onConfirmCloudSync -= value;
        }
    }
    Action _onConfirmCloudSync;


    public void SetData(CloudSyncData syncData)
    {
        syncDataItem.SetData(syncData);

        confirmationText.text = "Are you absolutely sure you want\nto keep your <color=#ff31ee>" + (syncData.WillKeepLocal ? localDataText : cloudDataText) + "</color>?";
        confirmationText2.text = syncData.WillKeepLocal ? localDataText2 : cloudDataText2;

        // Clearing the field stops a "YES" left from an earlier conflict from confirming this one.
        confirmationField.text = string.Empty;
    }

    public void ConfirmCloudSync()
    {
        string response = confirmationField.text;
        // The comparison is case-sensitive: "Yes" fails unless CapitalizeResponse has run first.
        if (response == "YES")
        {
            if (_onConfirmCloudSync != null)
                _onConfirmCloudSync();
        }
    }

    public void CapitalizeResponse()
    {
        confirmationField.text = confirmationField.text.ToUpper();
    }
}
