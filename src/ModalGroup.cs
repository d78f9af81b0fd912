/*
 * Base for the modal groups that the modal manager queues by groupType. Show sets the coin panel's
 * visibility from usesCoinPanel, and Close raises OnCloseModalGroup. Each group listens for
 * back-button events only while it is enabled.
 */
using System;
using UnityEngine;
using PocketArcade;

[Serializable]
public abstract class ModalGroup : MonoBehaviour {

    private Action _onCloseModalGroup;
    public event Action OnCloseModalGroup
    {
        // Removing before adding keeps the manager's handler single even when the same head group
        // is processed again.
        add { _onCloseModalGroup -= value; _onCloseModalGroup += value; }
        remove { _onCloseModalGroup -= value; }
    }

    public ModalGroupType groupType;
    public bool usesCoinPanel;
    public GameObject coinPanel;

    public virtual void Show() {
        coinPanel.SetActive(usesCoinPanel);
    }

    public virtual void Close() {
        if (_onCloseModalGroup != null)
            _onCloseModalGroup();
    }

    public void OnEnable() {
        EventManager.Instance.AddListener<OnBackPressedEvent>(OnBackPressed);
    }

    public void OnDisable() {
        EventManager.Instance.RemoveListener<OnBackPressedEvent>(OnBackPressed);
    }

    
    public abstract void OnBackPressed(OnBackPressedEvent _Event);
}
