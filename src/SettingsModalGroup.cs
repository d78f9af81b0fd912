/*
 * Modal group for settings: showing the group shows the settings modal, and closing that modal
 * closes the group.
 */
using UnityEngine;

public class SettingsModalGroup : ModalGroup
{
	public SettingsModal settingsModal;
    public GameObject creditsObject;

    // Use this for initialization
	void Start ()
    {
        settingsModal.OnClose += Close;
	}

    public override void Show()
    {
        base.Show();

        settingsModal.Show();
    }

    private void OnClose()
    {
        this.Close();
    }

    /// <summary>
    /// Back closes the settings modal and hides the credits panel.
    /// </summary>
    public override void OnBackPressed(OnBackPressedEvent _Event)
    {
        settingsModal.Close();
        this.creditsObject.SetActive(false);
    }
}
