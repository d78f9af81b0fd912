/*
 * Runs a write-permission request in two steps. RequestPermission shows an info modal, and that
 * modal's Allow calls DeviceRequestPermission. That call shows the native prompt, or opens the app
 * settings once showNative is false. Closing the info modal raises OnPermissionModeFinished.
 * showNative and firstShow carry state from one request to the next.
 */
using UnityEngine;

public class GrantPermissionManager : MonoBehaviour 
{
    NoodlePermissionGranter.NoodleAndroidPermission writePermission;
    public GrantPermissionInfoModal grantPermissionInfoModal;

    private System.Action _onPermissionModeFinished;
    public event System.Action OnPermissionModeFinished
    {
        add { _onPermissionModeFinished -= value; _onPermissionModeFinished += value; }
        remove { _onPermissionModeFinished -= value; }
    }

    void Start()
    {
        grantPermissionInfoModal.OnClose += () => {
            if (_onPermissionModeFinished != null)
                _onPermissionModeFinished();
        };
    }

    bool showNative = true;
    bool firstShow = true;

    public bool HasWritePermission()
    {
        return NoodlePermissionGranter.CheckPermission(writePermission);
    }

    public void RequestPermission()
    {
        print("Requesting write permission...");
        ShowGrantPermission();
        // After the first native prompt, the rationale check decides whether the next Allow shows
        // the prompt again or goes to the settings.
        if (!firstShow)
            showNative = NoodlePermissionGranter.CanShowRationale(writePermission);
    }

    public void DeviceRequestPermission()
    {
        bool granted = NoodlePermissionGranter.CheckPermission(writePermission);
        if (!granted) {
            if (showNative) {
                if (firstShow) {
                    NoodlePermissionGranter.GrantPermission(writePermission);
                    // The first prompt sets showNative to the inverse of the rationale check, and
                    // later calls to RequestPermission overwrite it with the check itself.
                    showNative = !NoodlePermissionGranter.CanShowRationale(writePermission);
                    firstShow = false;
                } else {
                    NoodlePermissionGranter.GrantPermission(writePermission);
                }
            } else {
                print("DEV: The prompt cannot show again.");
                NoodlePermissionGranter.RedirectToAppSettings();
            }
        }
    }

    void ShowGrantPermission()
    {
        grantPermissionInfoModal.gameObject.SetActive(true);
        grantPermissionInfoModal.Show();
    }
}
