/*
 * Swaps the button's sprite to show the crane's next action, and toggles whether the attached
 * Button accepts clicks.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CraneButton : MonoBehaviour {

	public enum CraneButtonState {
		Forward,
		Right,
		Grab,
		Wait
	}

	public Sprite[] sprites;
	public Image image;

	void Start() {
		image = GetComponent<Image> ();
	}

	public void SetButtonState(CraneButtonState state) {
		// sprites is indexed by enum value, so it needs one entry per state in declaration order:
		// Forward 0, Right 1, Grab 2, Wait 3.
		image.sprite = sprites[(int)state];
	}

	public void EnableButton(bool isEnabled) {
		GetComponent<Button> ().interactable = isEnabled;
	}
}
