/*
 * Queues modal groups by type and shows one at a time on a shared canvas. ShowModal finds the
 * group in modalGroupList, enables the canvas and enqueues the group once. ProcessModals shows the
 * head of the queue and subscribes to its close. When the head closes, it is dequeued and the next
 * group is shown, and an empty queue hides the canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using PocketArcade;
using Lanretor.Util;


public class ModalManager : MonoBehaviour {

    public GameObject modalCanvas;
    public List<ModalGroup> modalGroupList;
    Queue<ModalGroup> modalGroups;

    void Start() {
        modalGroups = new Queue<ModalGroup>();
    }

    public void ShowModal(ModalGroupType modalGroupType) {
        ModalGroup modal = modalGroupList.Find(delegate(ModalGroup group) {
            return group.groupType == modalGroupType;
        });

        if (modal == null)
            return;

        Show();

        // A group that is already queued is not added again, but ProcessModals still shows the
        // head again.
        if (!modalGroups.Contains(modal))
            modalGroups.Enqueue(modal);

        ProcessModals();
    }

    void ProcessModals() {
        if (modalGroups.Count > 0) {
            ModalGroup modalGroup = modalGroups.Peek();
            modalGroup.OnCloseModalGroup += OnCloseModalGroup;
            modalGroup.Show();
        } else {
            Hide();
        }
    }

    /// <summary>
    /// Only the head of the queue is subscribed, from its showing until its close, so a group shown
    /// outside the queue does not dequeue the head.
    /// </summary>
    private void OnCloseModalGroup() {        
        modalGroups.Dequeue().OnCloseModalGroup -= OnCloseModalGroup;
        ProcessModals();
    }

    void Show() {
        modalCanvas.SetActive(true);
    }

    void Hide() {
        modalCanvas.SetActive(false);
    }

    public bool IsShowingModal()
    {
        if (modalGroups.Count > 0)
            return true;
        return false;
    }
}
