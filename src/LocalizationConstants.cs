/*
 * String constants naming text keys, grouped roughly by prefix: social labels first, then modal_,
 * menu_ and shop_ keys with a few general ones, then per-game blocks prefixed aw_, cp_, hh_ and
 * uc_. They are const, so each value is compiled into the code that uses it. If one of these is
 * passed to LanguageController.GetText and the current language has no such key, GetText returns
 * null rather than the key.
 */
using UnityEngine;

public class LocalizationConstants {
	/// <summary>
	/// Most values are the constant's name lowercased, which is the pattern to follow when adding a
	/// key; the two exceptions below contain a space.
	/// </summary>
	public const string TWITTER 			= "twitter";
	public const string FACEBOOK 			= "facebook";
	public const string FACEBOOK_CONNECT 	= "facebook_connect";
	public const string FOLLOW 				= "follow";
	/// <summary>
	/// The modal_ keys run in alphabetical order of value through MODAL_WATCH_A_VIDEO; the two
	/// remove-ads keys are appended after it, out of that order.
	/// </summary>
	public const string MODAL_ALLOW 		= "modal_allow";
	public const string MODAL_CONFIRM 		= "modal_confirm";
	public const string MODAL_CONTINUE 		= "modal_continue";
	/// <summary>
	/// The value has a space in "art director" where the constant name has an underscore, so a
	/// lookup uses the spaced form.
	/// </summary>
	public const string MODAL_CREDITS_ART_DIRECTOR 	= "modal_credits_art director";
	public const string MODAL_CREDITS_ARTISTS 		= "modal_credits_artists";
	public const string MODAL_CREDITS_DESIGNERS 	= "modal_credits_designers";
	public const string MODAL_CREDITS_DEVELOPERS 	= "modal_credits_developers";
	public const string MODAL_CREDITS_MUSIC_COMPOSER = "modal_credits_music_composer";
	public const string MODAL_CREDITS_TESTERS 		= "modal_credits_testers";
	public const string MODAL_DAILY_TITLE 			= "modal_daily_title";
	public const string MODAL_DENY 			= "modal_deny";
	public const string MODAL_FAIL_AD_DESCRIPTION 	= "modal_fail_ad_description";
	public const string MODAL_FAIL_AD_TITLE 		= "modal_fail_ad_title";
	public const string MODAL_FAIL_PLAY 			= "modal_fail_play";
	public const string MODAL_FAIL_PURCHASE 		= "modal_fail_purchase";
	public const string MODAL_FB_ITEM2_TITLE 		= "modal_fb_item2_title";
	public const string MODAL_FB_ITEM3_TITLE 		= "modal_fb_item3_title";
	public const string MODAL_GAME_OVER 	= "modal_game_over";
	/// <summary>
	/// The number is part of the key string itself.
	/// </summary>
	public const string MODAL_GET_100 		= "modal_get_100";
	public const string MODAL_GO_TO_SHOP 	= "modal_go_to_shop";
	public const string MODAL_INITIAL_DESCRIPTION 	= "modal_initial_description";
	public const string MODAL_INITIAL_TITLE 		= "modal_initial_title";
	public const string MODAL_MSG_COINS_RECEIVED 	= "modal_msg_coins_received";
	public const string MODAL_MSG_DOUBLE_REWARDS 	= "modal_msg_double_rewards";
	public const string MODAL_NEXT_ROUND 	= "modal_next_round";
	public const string MODAL_NO_POWERUP_DESCRIPTION = "modal_no_powerup_description";
	public const string MODAL_NO_POWERUP_TITLE 		= "modal_no_powerup_title";
	public const string MODAL_NOCOINS_DESCRIPTION 	= "modal_nocoins_description";
	public const string MODAL_OK 			= "modal_ok";
	public const string MODAL_OR 			= "modal_or";
	public const string MODAL_PERMISSION_MESSAGE1 	= "modal_permission_message1";
	public const string MODAL_PERMISSION_MESSAGE2 	= "modal_permission_message2";
	public const string MODAL_POWERUP_PURCHASE_FAILED = "modal_powerup_purchase_failed";
	public const string MODAL_REWARD_TITLE 			= "modal_reward_title";
	public const string MODAL_SETTINGS_LANGUAGE 	= "modal_settings_language";
	public const string MODAL_SETTINGS_PRIVACY_POLICY= "modal_settings_privacy_policy";
	public const string MODAL_SHOP_INFO_CHEST 		= "modal_shop_info_chest";
	public const string MODAL_SHOP_INFO_COINS 		= "modal_shop_info_coins";
	public const string MODAL_WATCH_A_VIDEO 		= "modal_watch_a_video";
    public const string MODAL_REMOVE_ADS_TITLE      = "modal_remove_ads_title";
    public const string MODAL_REMOVE_ADS_DESCRIPTION= "modal_remove_ads_description";
    public const string LEVEL 				= "level";
	public const string LIKE 				= "like";
	public const string MACHINE_HIGH_SCORE 	= "machine_high_score";
	public const string MENU_COMING_SOON 	= "menu_coming_soon";
	public const string MENU_CREDITS 		= "menu_credits";
	public const string MENU_FB_CONNECT 	= "menu_fb_connect";
	public const string MENU_FB_FAILED 		= "menu_fb_failed";
	public const string MENU_FB_LOGIN 		= "menu_fb_login";
	public const string MENU_GALLERY 		= "menu_gallery";
	public const string MENU_MORE_GAMES 	= "menu_more_games";
	public const string MENU_PRESENTED_BY 	= "menu_presented_by";
	public const string MENU_SETTINGS 		= "menu_settings";
	public const string MENU_SETTINGS_MUSIC 	= "menu_settings_music";
	public const string MENU_SETTINGS_OFF 		= "menu_settings_off";
	public const string MENU_SETTINGS_ON 		= "menu_settings_on";
	public const string MENU_SETTINGS_SFX 		= "menu_settings_sfx";
	public const string MENU_SHOP 				= "menu_shop";
	public const string MENU_TAP_MACHINE 		= "menu_tap_machine";
	public const string MENU_TOP_UP 			= "menu_top_up";

	/// <summary>
	/// These keys follow the menu_ block and run alphabetically through START, with shop_ keys
	/// grouped together.
	/// </summary>
	public const string NEXT_FREE_COIN 	= "next_free_coin";
	public const string PRIZE_COLLECTED 	= "prize_collected";
	public const string PRIZEWALL_COLLECTED 	= "prizewall_collected";
	public const string SCORE 			= "score";
	public const string SHOP_BEST_VALUE 		= "shop_best_value";
	public const string SHOP_CHEST_BRONZE 		= "shop_chest_bronze";
	public const string SHOP_CHEST_GOLDEN 		= "shop_chest_golden";
	public const string SHOP_CHEST_POWERUP 		= "shop_chest_powerup";
	public const string SHOP_CHEST_SILVER 		= "shop_chest_silver";
	public const string SHOP_COINS_BAG 			= "shop_coins_bag";
	public const string SHOP_COINS_BOX 			= "shop_coins_box";
	public const string SHOP_COINS_HANDFUL 		= "shop_coins_handful";
	public const string SHOP_COINS_PURSE 		= "shop_coins_purse";
	public const string SHOP_HEADER_CHESTS 		= "shop_header_chests";
	public const string SHOP_HEADER_COINS 		= "shop_header_coins";
	public const string SHOP_HEADER_GET_FREE_COINS 		= "shop_header_get_free_coins";
	public const string SHOP_MOST_POPULAR 				= "shop_most_popular";
	public const string SHOP_POWERUP_INFO_GAME 			= "shop_powerup_info_game";
	public const string SHOP_POWERUPS 					= "shop_powerups";
	public const string START 					= "start";

	/// <summary>
	/// Each per-game block pairs every powerup name key with a desc key of the same suffix, for
	/// example AW_POWERUP_ZERO_GRAVITY and AW_POWERUP_DESC_ZERO_GRAVITY; a new powerup would follow
	/// the same pair.
	/// </summary>
	public const string AW_NAME 				= "aw_name";
	public const string AW_MSG_START_1 			= "aw_msg_start_1";
	public const string AW_POWERUP_DESC_LUCKY_WHACKER 	= "aw_powerup_desc_lucky_whacker";
	public const string AW_POWERUP_DESC_MIGHTY_MALLET 	= "aw_powerup_desc_mighty_mallet";
	public const string AW_POWERUP_DESC_ZERO_GRAVITY 	= "aw_powerup_desc_zero_gravity";
	public const string AW_POWERUP_LUCKY_WHACKER 		= "aw_powerup_lucky_whacker";
	public const string AW_POWERUP_MIGHTY_MALLET 		= "aw_powerup_mighty_mallet";
	public const string AW_POWERUP_ZERO_GRAVITY 		= "aw_powerup_zero_gravity";

	public const string CP_NAME 				= "cp_name";
	public const string CP_POWERUP_BONUS 		= "cp_powerup_bonus";
	/// <summary>
	/// The value has a space in "coin wall", while its desc key below uses "coin_wall" with an
	/// underscore, so the two keys differ in more than the desc part.
	/// </summary>
	public const string CP_POWERUP_COIN_WALL 	= "cp_powerup_coin wall";
	public const string CP_POWERUP_DESC_BONUS 	= "cp_powerup_desc_bonus";
	public const string CP_POWERUP_DESC_COIN_WALL 	= "cp_powerup_desc_coin_wall";
	public const string CP_POWERUP_DESC_GIANT_COIN 	= "cp_powerup_desc_giant_coin";
	public const string CP_POWERUP_DESC_SHAKE 	= "cp_powerup_desc_shake";
	public const string CP_POWERUP_GIANT_COIN 	= "cp_powerup_giant_coin";
	public const string CP_POWERUP_SHAKE 		= "cp_powerup_shake";

	/// <summary>
	/// This block also carries description, round and target keys that the other game blocks lack.
	/// </summary>
	public const string HH_DESCRIPTION 	= "hh_description";
	public const string HH_NAME 			= "hh_name";
	public const string HH_POWERUP_BIG_HOOP 	= "hh_powerup_big_hoop";
	public const string HH_POWERUP_DESC_BIG_HOOP 	= "hh_powerup_desc_big_hoop";
	public const string HH_POWERUP_DESC_DOUBLE_SCORE 	= "hh_powerup_desc_double_score";
	public const string HH_POWERUP_DESC_TIME_BALL 		= "hh_powerup_desc_time_ball";
	public const string HH_POWERUP_DOUBLE_SCORE 		= "hh_powerup_double_score";
	public const string HH_POWERUP_TIME_BALL 			= "hh_powerup_time_ball";
	public const string HH_ROUND 			= "hh_round";
	public const string HH_TARGET 			= "hh_target";

	public const string UC_NAME 			= "uc_name";
	public const string UC_POWERUP_BOMB 			= "uc_powerup_bomb";
	public const string UC_POWERUP_DESC_BOMB 		= "uc_powerup_desc_bomb";
	public const string UC_POWERUP_DESC_INSTAPRIZE 	= "uc_powerup_desc_instaprize";
	public const string UC_POWERUP_DESC_MAGNET	 	= "uc_powerup_desc_magnet";
	public const string UC_POWERUP_INSTAPRIZE		= "uc_powerup_instaprize";
	public const string UC_POWERUP_MAGNET			= "uc_powerup_magnet";
}
