/*
 * Shows the initial reward modal with the group and closes the group when that modal closes; the
 * back button does nothing here.
 */
using UnityEngine;

public class InitialRewardModalGroup : ModalGroup
{
    public InitialRewardModal initialRewardModal;

    void Start()
    {
        initialRewardModal.OnClose += OnClose;
    }

    public override void Show()
    {
        base.Show();
        initialRewardModal.Show();
    }

    void OnClose()
    {
        Close();
    }

    public override void OnBackPressed(OnBackPressedEvent _Event)
    {
    }
}
