using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

using Lanretor;
using Lanretor.Util;


public class Splash : MonoBehaviour
{

    public float loadTime = 4f;
    public GameObject splashImage;
    public Color bgColor;

    // Splash clips for screens closer to 3:4
    public const string SPLASH_CLIP_3_4_SD = "Zalrora_Lanretor_Logo_600x800.mp4";
    public const string SPLASH_CLIP_3_4_HD = "Zalrora_Lanretor_Logo_1200x1600.mp4";

    // Splash clips for screens closer to 9:16
    public const string SPLASH_CLIP_9_16_SD = "Zalrora_Lanretor_Logo_360x640.mp4";
    public const string SPLASH_CLIP_9_16_HD = "Zalrora_Lanretor_Logo_1280x720.mp4";

    public const float ASPECT_RATIO_3_4 = 0.75f;
    public const float ASPECT_RATIO_9_16 = 0.56f;

    /// <summary>
    /// Caps the frame rate at 30 before yielding one frame.
    /// </summary>
    IEnumerator Start()
    {
        Application.targetFrameRate = 30; // Put Limitation Because Logo Video is 30 FPS

        yield return null;
    }

    void OnEnable()
    {
        SingletonBehaviour<EventManager>.Instance.AddListener<OnSyncManagerInitEvent>(OnInitUserData);
    }

    void OnDisable()
    {
        SingletonBehaviour<EventManager>.Instance.RemoveListener<OnSyncManagerInitEvent>(OnInitUserData);
    }

    /// <summary>
    /// The main menu loads loadTime seconds after the sync manager reports that user data is ready.
    /// </summary>
    void OnInitUserData(OnSyncManagerInitEvent aEvent)
    {
        Invoke("LoadMainMenu", loadTime);
    }

    // This is called to choose which clip to use depending on the device resolution
    string SelectSplashClip()
    {
        // Get the screen dimensions, sending in width and height like (720, 480) can cause a problem
        // since it can register as 16:9 instead of 3:2, so just use Mathf.Min and Mathf.Max to ensure we have
        // the proper values in this case
        float width = Mathf.Min(Screen.width, Screen.height);
        float height = Mathf.Max(Screen.width, Screen.height);
        // Taking height/width after min/max keeps the ratio above 1 in either orientation, for
        // example 1600/1200 ≈ 1.33 gives the 3:4 clip.
        float realAspectRatio = height / width;

        // Ratios above 1.222 and up to 1.5 count as near 3:4; everything else, including 16:9 at
        // 1.78, uses the 9:16 clips.
        if (realAspectRatio > 1.222f && realAspectRatio <= 1.5f)
        {
            if(width >= 1200)
            {
                return SPLASH_CLIP_3_4_HD;
            }
            else
            {
                return SPLASH_CLIP_3_4_SD;
            }
        }
        else
        {
            // Short side of 720 or more gets the HD 9:16 clip, for example 1080×1920.
            if(width >= 720)
            {
                return SPLASH_CLIP_9_16_HD;
            }
            else
            {
                return SPLASH_CLIP_9_16_SD;
            }
        }
    }

    // - Delay a bit before loading the game menu
    void LoadMainMenu()
    {
        // Loads by build index, so it depends on the scene order in the build settings.
        SceneManager.LoadScene((int)GameScene.MainMenu);
    }
}
