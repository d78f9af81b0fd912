/*
 * Last step of cloud sync: Confirm closes the modal, and OnHide raises OnConfirmation so the group
 * can finish.
 */
using UnityEngine;
using System;

public class CloudSyncSuccessModal : BaseModal
{
    public event Action OnConfirmation
    {
        add
        {
            _onConfirmation -= value;
            _onConfirmation += value;
        }

        remove
        {
            _onConfirmation -= value;
        }
    }
    Action _onConfirmation;

    public override void Confirm()
    {
        base.Confirm();

        Close();
    }

    protected override void OnHide()
    {
        // The base runs first, so the close callback and panel collapse happen before
        // OnConfirmation listeners run.
        base.OnHide();

        if (_onConfirmation != null)
            _onConfirmation();
    }
}
