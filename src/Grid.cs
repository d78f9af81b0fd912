/*
 * Static lookup table: the first time any member is touched, the static constructor finds the
 * "_holder" object in the scene and pulls one component per field off it by type name, caching
 * them for the rest of the run. Lookups go through SafeFind and SafeComponent, which report a
 * missing object or component through BigProblem and then return the null anyway. Because a static
 * constructor runs once, a holder in a later scene or components added to it afterwards are never
 * picked up.
 */
using UnityEngine;

internal static class Grid
{
	/// <summary>
	/// Each field is assigned once by the static constructor and is null if its component was
	/// missing from the holder.
	/// </summary>
	public static Spinner				spinner;
	public static ModalManager 			modalManager;
	public static InitialRewardManager	initialRewardManager;
	public static DailyRewardManager	dailyRewardManager;
	public static FacebookHandler		facebookHandler;
    public static CloudSyncManager      cloudSyncManager;
	public static LanguageController    languageController;
    public static GrantPermissionManager grantPermissionManager;
    public static AchievementReporter   achievementReporter;
	public static PrizeManager			prizeManager;
	public static ShopManager			shopManager;
	public static RewardHandler			rewardHandler;
	public static GameManager			gameManager;
	public static CoinManager			coinManager;
	public static RewardsManager		rewardsManager;
	public static SoundManager			soundManager;
	public static PowerupManager		powerupManager;

	public static PA_Leaderboards pa_Leaderboards;
    public static GameCenterController gameCenterController;

    public static PromoHandler          promoHandler;

	static Grid()
	{
		// If "_holder" is missing, holder is null and the first SafeComponent call below throws, which
		// fails the type initializer for the rest of the run.
		var holder = SafeFind ("_holder");

		// GetComponent(string) matches on the class name, so each string must equal the type's
		// name exactly; renaming a class without updating its string leaves that field null.
		spinner				= (Spinner)SafeComponent (holder, "Spinner");
		modalManager 		= (ModalManager)SafeComponent (holder, "ModalManager");
		initialRewardManager= (InitialRewardManager)SafeComponent (holder, "InitialRewardManager");
		dailyRewardManager	= (DailyRewardManager)SafeComponent (holder, "DailyRewardManager");
		facebookHandler     = (FacebookHandler)SafeComponent (holder, "FacebookHandler");
		cloudSyncManager    = (CloudSyncManager)SafeComponent (holder, "CloudSyncManager");
		languageController  = (LanguageController)SafeComponent (holder, "LanguageController");
        grantPermissionManager = (GrantPermissionManager)SafeComponent(holder, "GrantPermissionManager");
        achievementReporter = (AchievementReporter)SafeComponent(holder, "AchievementReporter");
		prizeManager		= (PrizeManager)SafeComponent (holder, "PrizeManager");
		shopManager			= (ShopManager)SafeComponent (holder, "ShopManager");
		rewardHandler		= (RewardHandler)SafeComponent (holder, "RewardHandler");
		gameManager			= (GameManager)SafeComponent (holder, "GameManager");
		coinManager			= (CoinManager)SafeComponent (holder, "CoinManager");
		rewardsManager	    = (RewardsManager)SafeComponent (holder, "RewardsManager");
		soundManager		= (SoundManager)SafeComponent (holder, "SoundManager");
		powerupManager      = (PowerupManager)SafeComponent (holder, "PowerupManager");

		pa_Leaderboards = (PA_Leaderboards)SafeComponent (holder, "PA_Leaderboards");
        gameCenterController = (GameCenterController)SafeComponent (holder, "GameCenterController");
	
        promoHandler = (PromoHandler)SafeComponent(holder, "PromoHandler");
	}

	/// <summary>
	/// Any static member access runs the static constructor, so calling this forces the holder
	/// lookup at a chosen moment.
	/// </summary>
	public static void SayHello()
	{
		Debug.Log ("Confirming to developer that the Grid is working fine.");
	}

	private static GameObject SafeFind(string objectName)
	{
		// GameObject.Find only sees active objects, so an inactive "_holder" counts as missing.
		GameObject found = GameObject.Find(objectName);

		if (found == null) {
			BigProblem ("The " + objectName + " game object is not in this scene. You're stuffed.");
		}

		return found;
	}

	private static Component SafeComponent(GameObject holder, string typeName)
	{
		Component found = holder.GetComponent (typeName);

		if (found == null) {
			BigProblem ("The " + typeName + " component is not there. You're stuffed.");
		}

		return found;
	}

	/// <summary>
	/// Logs the error and then the scene-zero hint, ten times each, then pauses play in the editor
	/// with Debug.Break; it does not throw, so callers carry on with the null.
	/// </summary>
	private static void BigProblem(string error)
	{
		int i;
		for (i=10; i>0; i--) {
			Debug.LogError (" >>>>>>>>>>>> Cannot proceed... " + error);
		}

		for (i=10; i>0; i--) {
			Debug.LogError (" !!! Is it possible you just forgot to launch from scene zero, the preload scene.");
		}

		Debug.Break ();
	}
}
