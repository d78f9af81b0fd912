/*
 * Singleton that, on Start, makes Google Play Games the active social platform and signs the local
 * user in. If sign-in succeeds, it loads the user's achievements.
 */
using GooglePlayGames;
using UnityEngine;
using Lanretor.Util;
using UnityEngine.SocialPlatforms;

public class GameCenterController : SingletonBehaviour<GameCenterController>
{
    protected override void SingleAwake()
    {
        Initialize();
    }

    private void Initialize()
    {
           }

	// Use this for initialization
	void Start ()
	{
        // Activation comes before Authenticate so that Social calls go to the Play Games
        // implementation.
        GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate( success =>
        {
            ProcessAuthentication( success );
        });
	}
    
    void ProcessAuthentication( bool success )
    {
        if ( success )
        {
            Social.LoadAchievements(ProcessLoadedAchievements);
        }
    }

    void ProcessLoadedAchievements( IAchievement[] achievements )
    {
    }
}
