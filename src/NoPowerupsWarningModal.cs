/*
 * Shows which power-up ran out and which game it belongs to. SetPowerup loads the reward data,
 * sets the image and puts the game name into the game text's color tag. It then stores the
 * power-up's enum name and calls ChangeLanguage, which swaps that name for its localized text and
 * rebuilds the description from a localized format. Finally the name is put into the description's
 * color tag by regex.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class NoPowerupsWarningModal : BaseModal 
{

    public Image powerupImage;
    public Text descriptionText;

    public Text gameNameText;
    /// <summary>
    /// Fallback templates with empty color tags; _description is overwritten whenever a localized
    /// format exists.
    /// </summary>
    string _description = $"You ran out of\n <color=#39ffb2></color> power-ups!";
    string _gameName = $"Game: <color=#39ffb2></color>";

    public Text ohNoText;

    private PowerupRewardData pUpholder;
    /// <summary>
    /// The greedy .* spans from the first opening tag to the last closing tag, and a text with no
    /// tag passes through the replace unchanged.
    /// </summary>
    string pattern = @"\<color=#39ffb2>.*\</color>";

    string rewardNameHolder;
    string gameNameHolder;

    /// <summary>
    /// Awake runs before SetPowerup sets rewardNameHolder, so this first pass matches no case and
    /// formats the description with an empty name.
    /// </summary>
    void Awake()
    {
        ChangeLanguage();
    }

    void ChangeLanguage()
    {
        string awPowerupLucky = Grid.languageController.GetText("aw_powerup_lucky_whacker");
        string awPowerupMighty = Grid.languageController.GetText("aw_powerup_mighty_mallet");
        string awPowerupZeroGrav = Grid.languageController.GetText("aw_powerup_zero_gravity");

        string cpPowerupBonus = Grid.languageController.GetText("cp_powerup_bonus");
        string cpPowerupCoinWall = Grid.languageController.GetText("cp_powerup_coin wall");
        string cpPowerupShake = Grid.languageController.GetText("cp_powerup_shake");
        string cpPowerupGiantCoin = Grid.languageController.GetText("cp_powerup_giant_coin");

        string ucBomb = Grid.languageController.GetText("uc_powerup_bomb");
        string ucInstaPrize = Grid.languageController.GetText("uc_powerup_instaprize");
        string ucMagnet = Grid.languageController.GetText("uc_powerup_magnet");

        string hhDoubleScore = Grid.languageController.GetText("hh_powerup_double_score");
        string hhTimeBall = Grid.languageController.GetText("hh_powerup_time_ball");
        string hhBigHoop = Grid.languageController.GetText("hh_powerup_big_hoop");

        ohNoText.text = Grid.languageController.GetText("modal_no_powerup_title");
        string descriptionFormat = Grid.languageController.GetText("modal_no_powerup_description");

        // Maps the enum name stored by SetPowerup to its localized name. For example, UC_Magnet
        // becomes the uc_powerup_magnet text. A value with no case is left as it is.
        switch (rewardNameHolder)
        {
            case "UC_InstaPrize":
                rewardNameHolder = ucInstaPrize;
                break;
            case "UC_Magnet":
                rewardNameHolder = ucMagnet;
                break;
            case "UC_Bomb":
                rewardNameHolder = ucBomb;
                break;

            case "CP_CoinWall":
                rewardNameHolder = cpPowerupCoinWall;
                break;
            case "CP_Bonus":
                rewardNameHolder = cpPowerupBonus;
                break;
            case "CP_Shake":
                rewardNameHolder = cpPowerupShake;
                break;
            case "CP_GiantCoin":
                rewardNameHolder = cpPowerupGiantCoin;
                break;

            case "AW_MightyMallet":
                rewardNameHolder = awPowerupMighty;
                break;
            case "AW_LuckyWhacker":
                rewardNameHolder = awPowerupLucky;
                break;
            case "AW_ZeroGravity":
                rewardNameHolder = awPowerupZeroGrav;
                break;

            case "HH_TimeBonus":
                rewardNameHolder = hhTimeBall;
                break;
            case "HH_DoublePoint":
                rewardNameHolder = hhDoubleScore;
                break;
            case "HH_BigHoop":
                rewardNameHolder = hhBigHoop;
                break;
        }


        // The format's {0} receives the localized name, so the later regex applies only if the
        // format itself contains a color tag.
        if (descriptionFormat != null)
            _description = string.Format(descriptionFormat, rewardNameHolder);
    }
    public PowerupRewardData GetPowerupHolder(){
        return pUpholder;
    }

    public void SetPowerup(PowerupType powerupType) 
    {
        PowerupRewardData rewardData = Grid.rewardsManager.GetRewardForPowerup(powerupType);
        pUpholder = rewardData;

        if (powerupImage != null) {
            powerupImage.sprite = rewardData.rewardSprite;
            powerupImage.SetNativeSize();
        }

        if (gameNameText != null) {
            string replacement = "<color=#39ffb2>" + rewardData.GameName + "</color>";
            gameNameText.text = Regex.Replace(_gameName, pattern, replacement);
        }

        // Stores the enum name, such as CP_Shake, that the switch in ChangeLanguage expects.
        rewardNameHolder = rewardData.powerupType.ToString();
        gameNameHolder = rewardData.GameName;
        Debug.Log("SET: " + rewardNameHolder + " GAME: " + gameNameHolder);
        ChangeLanguage();

        // At this point rewardNameHolder holds the localized name, or the enum name when no case
        // matched.
        if (descriptionText != null) {
            string replacement = "<color=#39ffb2>" + rewardNameHolder + "</color>";
            descriptionText.text = Regex.Replace(_description, pattern, replacement);
        }
    }

    public void GoToShop()
    {
        Grid.gameManager.LoadShop();
        Close();
    }
}
