/*
 * Confirm runs the base confirm, closes the modal and then opens the app's store page.
 */
using UnityEngine;

public class ReviewConfirmModal : BaseModal 
{
    public override void Confirm()
    {
        base.Confirm();
        Close();

        Application.OpenURL("market://details?id=com.tallanix.pocketarcade");
    }   
}
