/*
 * Shows the warning modal with the group, closes the group when that modal closes, and answers the
 * back button by closing the modal.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PocketArcade;

public class NoCoinsWarningModalGroup : ModalGroup
{
    public NoCoinsWarningModal noCoinsWarningModal;

    void Start()
    {
        noCoinsWarningModal.OnClose += OnClose;
    }

    public override void Show()
    {
        base.Show();
        noCoinsWarningModal.Show();
    }

    void OnClose()
    {
        Close();
    }

    public override void OnBackPressed(OnBackPressedEvent _Event)
    {
        noCoinsWarningModal.Close();
    }
}
