/*
 * Settings screen with music and sound-effect switches, Facebook logout, PlayFab ID and version,
 * localized labels, and links to outside pages. Start syncs the switches with the sound manager,
 * shows the logout button only while logged in to Facebook, and hooks language changes. OnHide
 * saves the sound settings. It also re-runs the unclaimed-reward check whenever rewards are
 * synced.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.Util;
using Lanretor.Social;
using Lanretor.PlayFab;
using Facebook.Unity;

public class SettingsModal : BaseModal
{
    public Switch musicSlider;
    public Switch sfxSlider;
    public Text playFabId;
    public Text applicationVersion;
    public GameObject facebookLogoutButton;
    public GameObject creditsObject;

    public Text settingsText;
    public Text music;
    public Text sfx;
    public Text[] onText;
    public Text[] offText;
    public Text moreGames;
    public Text creditsText;
    public Text privacyPolicy;
    public Text languageLabelText;
    public Text selectedLanguageText;
    public Text dailyRewardsText;

    public LanguageModal languageModal;
    public LanguageModal confirmationModal;
    public Text confirmButtonText;
    public Text denyButtonText;

    public Text removeAds_Title;
    public Text removeAds_Message;

    public GameObject cheatPanel;

    void Start()
    {
        // Switch values are 1 for on and 0 for off, the same scale ToggleMusic and ToggleSFX read
        // back.
        musicSlider.Toggle(Grid.soundManager.IsMusicEnabled ? 1 : 0);
        sfxSlider.Toggle(Grid.soundManager.IsSoundEffectEnabled ? 1 : 0);

        // Facebook events update the logout button whenever the login state changes.
        SingletonBehaviour<FacebookManager>.Instance.LoggedInWithReadPermissions += OnFacebookLogIn;
        SingletonBehaviour<FacebookManager>.Instance.LoggedOut += OnFacebookLogOut;
        // Run once now as well, so the button matches the login state before any event arrives.
        ToggleFacebookLogoutButton();

        Grid.rewardsManager.OnSyncRewards += OnSyncRewards;

        Grid.languageController.ChangeLanguage += ChangeLanguage;
        ChangeLanguage();

        // Application.version is the version set in the player settings.
        applicationVersion.text = "Game Version " + Application.version;
    }

    void OnDestroy()
    {
        Grid.languageController.ChangeLanguage -= ChangeLanguage;
    }

    void ChangeLanguage()
    {
        settingsText.text = Grid.languageController.GetText("menu_settings");
        music.text = Grid.languageController.GetText("menu_settings_music");
        sfx.text = Grid.languageController.GetText("menu_settings_sfx");

        // offText is read with the same index, so it needs at least as many entries as onText.
        for (int i = 0; i < onText.Length; i++)
        {
            onText[i].text = Grid.languageController.GetText("menu_settings_on");
            offText[i].text = Grid.languageController.GetText("menu_settings_off");
        }

        moreGames.text = Grid.languageController.GetText("menu_more_games");
        creditsText.text = Grid.languageController.GetText("menu_credits");

        // These labels are optional; the checks skip the ones not assigned.
        if (languageLabelText != null)
            languageLabelText.text = Grid.languageController.GetText("modal_settings_language");

        // Shows the language value's name in capitals rather than a translated string.
        if (selectedLanguageText != null)
            selectedLanguageText.text = Grid.languageController.Language.ToString().ToUpper();

        if (dailyRewardsText != null)
            dailyRewardsText.text = Grid.languageController.GetText("modal_daily_title");

        privacyPolicy.text = Grid.languageController.GetText("modal_settings_privacy_policy");
        confirmButtonText.text = Grid.languageController.GetText("modal_confirm");
        denyButtonText.text = Grid.languageController.GetText("modal_deny");

        if (removeAds_Title != null)
            removeAds_Title.text = Grid.languageController.GetText("modal_remove_ads_title");

        if (removeAds_Message != null)
            removeAds_Message.text = Grid.languageController.GetText("modal_remove_ads_description");
    }

    void OnEnable()
    {
        // Runs on every enable, so the ID is refreshed each time the object is enabled.
        UpdatePlayFabID();
    }

    void OnSyncRewards()
    {
        // CheckUnclaimedRewards does nothing outside the main menu scene.
        Grid.rewardsManager.CheckUnclaimedRewards();
    }

    void UpdatePlayFabID()
    {
        // Reads the ID at call time, so it shows whatever PlayFabManager holds when the modal is
        // enabled.
        playFabId.text = "PlayFab ID: " + SingletonBehaviour<PlayFabManager>.Instance.PlayFabId;
    }

    void OnFacebookLogIn(FacebookManager facebookManager, IResult result)
    {
        ToggleFacebookLogoutButton();
    }

    void OnFacebookLogOut(FacebookManager facebookManager)
    {
        ToggleFacebookLogoutButton();
    }

    void ToggleFacebookLogoutButton()
    {
        facebookLogoutButton.SetActive(SingletonBehaviour<FacebookManager>.Instance.IsLoggedIn);
    }

    public void ToggleMusic(float value)
    {
        // Only exactly 1 turns music on; any other value turns it off.
        Grid.soundManager.ToggleMusic(value == 1);
    }

    public void ToggleSFX(float value)
    {
        Grid.soundManager.ToggleSoundEffects(value == 1);
    }

    public void LogoutFromFacebook()
    {
        SingletonBehaviour<FacebookManager>.Instance.LogOut();
    }

    public void ShowCredits()
    {
        creditsObject.SetActive(true);
    }

    public void OpenMoreGames()
    {
        var url = "https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID&hl=en";
        // Opens the address in the system browser or the app that handles it.
        Application.OpenURL(url);
    }

    public void PrivacyPolicy()
    {
        var url = "http://studio.example/privacy-policy/";
        Application.OpenURL(url);
    }

    public void ShowDailyReward()
    {
        Grid.modalManager.ShowModal(ModalGroupType.DailyReward);
        Close();
    }

    public void RestorePurchases()
    {
    }

    public void OpenFacebookLogin()
    {
        Grid.facebookHandler.ShowFacebookLoginModal();
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Persists the sound settings chosen while the modal was open.
        Grid.soundManager.SaveData();
    }

    public void ShowCheatPanel()
    {
        // The cheat panel toggles only in development builds; otherwise the call does nothing.
        if (Debug.isDebugBuild)
        {
            cheatPanel.SetActive(!cheatPanel.activeSelf);
        }
    }
}
