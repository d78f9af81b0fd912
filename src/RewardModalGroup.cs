/*
 * Modal group around one reward modal: showing the group shows the modal, and the modal's close
 * closes the group.
 */
using UnityEngine;

public class RewardModalGroup : ModalGroup
{
    public RewardModal rewardModal;

    private void Start()
    {
        rewardModal.OnClose += OnClose;
    }

    public override void Show()
    {
        base.Show();

        rewardModal.Show();
    }

    private void OnClose()
    {
        Close();
    }

    public override void OnBackPressed(OnBackPressedEvent _Event)
    {
        
    }
}
