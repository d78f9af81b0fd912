/*
 * Shows the countdown to the next free coin. Its label follows the language controller's
 * ChangeLanguage event, subscribed in Start and removed in OnDestroy. ShowTimer toggles the timer
 * panel and moves the coin image between two x positions: further left when the timer is visible,
 * back to its default when hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinTimer : MonoBehaviour {

  public Text timerText;
  public Text timerLabel;
  public Image coinImage;
  public GameObject timerPanel;
  public RectTransform coinRect;
  public float coinImageXPos = -40f;
  public float coinImageXPosWithTimer = -80.5f;

  // Use this for initialization
  void Start () {
    // Subscribing here and unsubscribing in OnDestroy ties the handler to this object's lifetime.
    // The direct call below sets the label once for the current language.
    Grid.languageController.ChangeLanguage += ChangeLanguage;

    ChangeLanguage ();
  }

  void ChangeLanguage () {
    string label = Grid.languageController.GetText ("next_free_coin");

    // A null lookup result leaves the previous label text in place.
    if (label != null) {
      timerLabel.text = string.Format ( label, string.Empty );
    }
  }

  private void OnDestroy()
  {
    Grid.languageController.ChangeLanguage -= ChangeLanguage;
  }

  public void ShowTimer(bool enabled)
  {
    if (enabled)
    {
      // When assigned, coinRect is moved instead of coinImage's own RectTransform, so one of the
      // two must be set.
      if (coinRect != null)
      { 
        coinRect.anchoredPosition = new Vector3(coinImageXPosWithTimer, coinRect.anchoredPosition.y);
      } else
      {
        coinImage.rectTransform.anchoredPosition = new Vector3(coinImageXPosWithTimer, 
            coinImage.rectTransform.anchoredPosition.y);
      }

      timerPanel.SetActive(true);
    } else
    {
      timerPanel.SetActive(false);

      // Unity's object truth test is also false for a destroyed coinRect, so this falls through to
      // coinImage.
      if (coinRect)
      {
        coinRect.anchoredPosition = new Vector3(coinImageXPos, coinRect.anchoredPosition.y);
      } else
      {
        coinImage.rectTransform.anchoredPosition = new Vector3(coinImageXPos, 
            coinImage.rectTransform.anchoredPosition.y);
      }
    }

  }

  public void SetTimeRemaining(string timeRemaining)
  {
    timerText.text = timeRemaining;
  }
  
}
