/*
 * Base for modal children. It provides three events whose add accessors remove the handler first,
 * so each handler is held at most once. It also declares abstract confirm, cancel, close, show and
 * hide steps. The backing delegates are protected so that subclasses can raise them directly.
 */
using System;
using UnityEngine;

public abstract class ModalChild : MonoBehaviour
{
    #region ModalChild events
    protected Action _onConfirm;
    public event Action OnConfirm
    {
        add { _onConfirm -= value; _onConfirm += value; }
        remove { _onConfirm -= value; }
    }

    protected Action _onCancel;
    public event Action OnCancel
    {
        add { _onCancel -= value; _onCancel += value; }
        remove { _onCancel -= value; }
    }

    protected Action _onClose;
    public event Action OnClose
    {
        add { _onClose -= value; _onClose += value; }
        remove { _onClose -= value; }
    }
    #endregion

    #region Abstract methods
    public abstract void Confirm();

    public abstract void Cancel();

    public abstract void Close();

    public abstract void Show();

    protected abstract void Hide();
    #endregion
}
