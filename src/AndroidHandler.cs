/*
 * Turns the Escape key, which Unity reports for the Android back button, into navigation. It is
 * ignored while the game manager is loading. Outside the root scene, or over a modal, it raises
 * the back event; at the root scene with no modal it sends the app to the background.
 */
using Lanretor.Util;
using UnityEngine;

public class AndroidHandler : MonoBehaviour
{
    private OnBackPressedEvent _event;

    void Start()
    {
        // Created once and reused for every back press.
        _event = new OnBackPressedEvent();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && !Grid.gameManager.isLoading)
            {
                if (Grid.gameManager.IsRootScene)
                {
                if (Grid.modalManager.IsShowingModal())
                {
                    SingletonBehaviour<EventManager>.Instance.TriggerEvent(_event);
                }
                else
                {
                    // These Java calls reach the current activity, and moveTaskToBack(true) puts
                    // the app in the background without finishing it. The using blocks release
                    // both Java references.
                    using (AndroidJavaClass unity3d = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    using (AndroidJavaObject activity = unity3d.GetStatic<AndroidJavaObject>("currentActivity"))
                        activity.Call<bool>("moveTaskToBack", true);
                }
                }
                else
                if (!Grid.gameManager.IsRootScene)
                {
                SingletonBehaviour<EventManager>.Instance.TriggerEvent(_event);
                }
            }
    }
}
