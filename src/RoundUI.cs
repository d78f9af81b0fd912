/*
 * Shows either the round number group or the bonus group, never both, plus a timer fill that
 * shrinks as progress grows.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundUI : MonoBehaviour 
{

    public GameObject roundGroup;
    public GameObject bonusGroup;
    public Text round;
    public Image roundTimerImage;

    public void UpdateUI(int roundNo, bool isBonusRound)
    {
        round.text = roundNo.ToString();

        roundGroup.SetActive(!isBonusRound);
        bonusGroup.SetActive(isBonusRound);
    }

    public void UpdateRoundTimer(float progress)
    {
        // Progress 0 shows a full image, and progress 1 shows an empty one.
        roundTimerImage.fillAmount = 1f - progress;
    }
}
