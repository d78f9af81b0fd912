/*
 * Flips a social connect button on a repeating timer and keeps its label in the current language.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.Util;
using Lanretor.Audio;
using Lanretor.Social;

public class FacebookButton : MonoBehaviour {

	public Animator flipAnimator;
	public GameObject sideA;
	public GameObject sideB;
	public Text connect;
	public float flipTime = 3f;

    private void Start() {
        // The first flip comes after flipTime seconds, then one every flipTime seconds; the method
        // is looked up by name, so renaming FlipButton silently stops it.
        InvokeRepeating("FlipButton", flipTime, flipTime);
        Grid.languageController.ChangeLanguage += ChangeLanguage;
        // Called once directly so the label is set now, not only on the next language change.
        ChangeLanguage();
    }

    private void ChangeLanguage() {
        connect.text = Grid.languageController.GetText("facebook_connect");
    }

    private void OnDestroy() {
        // Unsubscribes so the shared language controller does not call into a destroyed button.
        Grid.languageController.ChangeLanguage -= ChangeLanguage;
    }

    private void FlipButton() {
        flipAnimator.SetTrigger("flipTrigger");
    }
}
