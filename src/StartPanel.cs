/*
 * Shows the saved max score stat on the start panel and leaves the text unchanged when no save
 * data is loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartPanel : MonoBehaviour
{
    public Text highScoreText;

    public void UpdateInfo()
    {
        if (Lanretor.Util.SingletonBehaviour<AccountManager>.Instance.SaveData != null)
        {
            int highScore = Lanretor.Util.SingletonBehaviour<AccountManager>.Instance.SaveData.GetStat("AW_Max_Score");
            highScoreText.text = highScore.ToString();
        }
    }
}
