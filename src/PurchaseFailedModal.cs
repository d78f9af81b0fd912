/*
 * Modal for a failed purchase that calls its OnClose listeners whenever it is hidden.
 */
using UnityEngine;
using System;

public class PurchaseFailedModal : BaseModal
{
    Action _onClose;

    public event Action OnClose
    {
        add
        {
            // Removing first keeps a handler from being added twice.
            _onClose -= value;
            _onClose += value;
        }
        remove
        {
            _onClose -= value;
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        if(_onClose != null)
        {
            _onClose();    
        }
    }
}
