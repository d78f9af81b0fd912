/*
 * Stores an open callback and a close callback and runs the matching one when OnOpen or OnClose is
 * called. SetCallback replaces both, and a null callback is skipped.
 */
using UnityEngine;

public class ClawAnimator : MonoBehaviour {

	private System.Action onClose;
	private System.Action onOpen;

	public void SetCallback(System.Action onOpen, System.Action onClose) {
		this.onOpen = onOpen;
		this.onClose = onClose;
	}

	public void OnClose() {
		if(onClose != null) {
			onClose();
		}
	}

	public void OnOpen() {
		if(onOpen != null) {
			onOpen();
		}
	}
}
