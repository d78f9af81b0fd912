/*
 * Shows the permission info modal when the group is shown and closes the group when that modal
 * closes; the back button is ignored.
 */
using UnityEngine;

public class GrantPermissionModalGroup : ModalGroup
{
    public GrantPermissionInfoModal grantPermissionInfoModal;

    void Start()
    {
        grantPermissionInfoModal.OnClose += Close;
    }

    public override void Show()
    {
        base.Show();
        grantPermissionInfoModal.Show();
    }
    public override void OnBackPressed(OnBackPressedEvent _Event)
    {
    }
}
