/*
 * Shows or hides the assigned spinnerCanvas by toggling whether it is active.
 */
using UnityEngine;
using DG.Tweening;

public class Spinner : MonoBehaviour
{
	public GameObject spinnerCanvas;

	public void Show()
	{
		spinnerCanvas.SetActive (true);
	}

	public void Hide()
	{
		spinnerCanvas.SetActive (false);
	}
}
