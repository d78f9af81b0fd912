/*
 * Picks the iOS sprite on iPhone and the Android sprite on every other platform, including the
 * editor, and opens the achievements screen on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsIcon : MonoBehaviour
{
    public Image iconImage;

    public Sprite spriteAndroid;
    public Sprite spriteIOS;

    void Start()
    {
        iconImage.sprite = Application.platform == RuntimePlatform.IPhonePlayer ? spriteIOS : spriteAndroid;
    }

    public void OpenAchievements()
    {
        Social.ShowAchievementsUI();
    }
}
