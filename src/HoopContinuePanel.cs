/*
 * Registers itself with the continue handler each time it is enabled. UpdateInfo fills the panel
 * with the stored best score and the localized round label followed by the game manager's level,
 * and leaves the level text unchanged when the label lookup returns null.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.Util;

public class HoopContinuePanel : MonoBehaviour, IContinuePanel
{
    public ContinueHandler continueHandler;
    public HoopGameManager gameManager;

    public Text highScoreText;
    public Text levelText;

    void OnEnable()
    {
        continueHandler.ContPanelDelegate = this;
    }

    public void UpdateInfo()
    {
        int highScore = AccountManager.Instance.SaveData.GetStat("HH_Max_Score");
        highScoreText.text = highScore.ToString();

        var roundText = Grid.languageController.GetText("hh_round");

        if (roundText != null)
            levelText.text = roundText + " " + gameManager.level;
    }
}
