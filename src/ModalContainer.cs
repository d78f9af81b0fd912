/*
 * Show enables the blocker and shows the modal; the modal's close disables the blocker and shrinks
 * the modal to zero scale.
 */
using UnityEngine;

public class ModalContainer : MonoBehaviour 
{
    public GameObject blocker;
    public BaseModal baseModal;

    void Start()
    {
        baseModal.OnClose += OnClose;
    }

    public void Show()
    {
        blocker.SetActive(true);
        baseModal.Show();
    }

    public void Hide()
    {
    }

    void OnClose()
    {
        blocker.SetActive(false);
        baseModal.transform.localScale = Vector3.zero;
    }
}
