using UnityEngine;

/// <summary>
/// Static locator for manager components; the static constructor resolves every field once, on
/// first access to any member.
/// </summary>
internal static class Grid
{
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

	/// <summary>
	/// All components must sit on the single "_holder" object; a missing one logs errors and pauses
	/// the editor, but the field stays null.
	/// </summary>
	static Grid()
	{
		// If "_holder" is missing, t is null and the first SafeComponent call below throws, which
		// fails the type initializer for the rest of the run.
		var t = SafeFind ("_holder");

		spinner				= (Spinner)SafeComponent (t, "Spinner");
		modalManager 		= (ModalManager)SafeComponent (t, "ModalManager");
		initialRewardManager= (InitialRewardManager)SafeComponent (t, "InitialRewardManager");
		dailyRewardManager	= (DailyRewardManager)SafeComponent (t, "DailyRewardManager");
		facebookHandler     = (FacebookHandler)SafeComponent (t, "FacebookHandler");
		cloudSyncManager    = (CloudSyncManager)SafeComponent (t, "CloudSyncManager");
		languageController  = (LanguageController)SafeComponent (t, "LanguageController");
        grantPermissionManager = (GrantPermissionManager)SafeComponent(t, "GrantPermissionManager");
        achievementReporter = (AchievementReporter)SafeComponent(t, "AchievementReporter");
		prizeManager		= (PrizeManager)SafeComponent (t, "PrizeManager");
		shopManager			= (ShopManager)SafeComponent (t, "ShopManager");
		rewardHandler		= (RewardHandler)SafeComponent (t, "RewardHandler");
		gameManager			= (GameManager)SafeComponent (t, "GameManager");
		coinManager			= (CoinManager)SafeComponent (t, "CoinManager");
		rewardsManager	    = (RewardsManager)SafeComponent (t, "RewardsManager");
		soundManager		= (SoundManager)SafeComponent (t, "SoundManager");
		powerupManager      = (PowerupManager)SafeComponent (t, "PowerupManager");

		pa_Leaderboards = (PA_Leaderboards)SafeComponent (t, "PA_Leaderboards");
        gameCenterController = (GameCenterController)SafeComponent (t, "GameCenterController");
	
        promoHandler = (PromoHandler)SafeComponent(t, "PromoHandler");
	}

	/// <summary>
	/// Touching any static member runs the static constructor, so calling this early forces lookup
	/// while the holder scene is loaded.
	/// </summary>
	public static void SayHello()
	{
		Debug.Log ("Confirming to developer that the Grid is working fine.");
	}

	private static GameObject SafeFind(string s)
	{
		GameObject g = GameObject.Find(s);

		if (g == null) {
			BigProblem ("The " + s + " game object is not in this scene. You're stuffed.");
		}

		return g;
	}

	/// <summary>
	/// Looks up by type name string, so renaming a component class breaks lookup without a compile
	/// error.
	/// </summary>
	private static Component SafeComponent(GameObject g, string s)
	{
		Component c = g.GetComponent (s);

		if (c == null) {
			BigProblem ("The " + s + " component is not there. You're stuffed.");
		}

		return c;
	}

	/// <summary>
	/// Repeats the errors so they stand out in the console; Debug.Break only pauses in the editor,
	/// so player builds carry on.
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
