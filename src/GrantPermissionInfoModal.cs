/*
 * Explains a write-permission request with localized texts. Allow closes the modal and asks the
 * permission manager for the device prompt, and Deny only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrantPermissionInfoModal : BaseModal 
{
    public Text adPermissionDetails;
    public Text allowText;
    public Text denyText;

    void Start()
    {
        // The texts load once at start, because this modal does not subscribe to language changes.
        ChangeLanguage();
    }

    void ChangeLanguage()
    {
        string message1 = Grid.languageController.GetText("modal_permission_message1");
        string message2 = Grid.languageController.GetText("modal_permission_message2");
        string allow = Grid.languageController.GetText("modal_allow");
        string deny = Grid.languageController.GetText("modal_deny");

        // The details text is set only when both message parts exist, and the two parts are joined
        // by a blank line.
        if (message1 != null && message2 != null)
            adPermissionDetails.text = message1 + "\n\n" + message2;
        if (allow != null)
            allowText.text = allow;
        if (deny != null)
            denyText.text = deny;
    }

    public void Allow()
    {
        print("Write permission allowed.");
        Close();
        Grid.grantPermissionManager.DeviceRequestPermission();
    }

    public void Deny()
    {
        print("Write permission denied.");
        Close();
    }
}
