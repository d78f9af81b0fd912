/*
 * Drives a door-style loading overlay. The scene-change start and finish events from the
 * EventManager close and open the door through the animator. Methods called from the animation
 * raise the load start and finish events and play sounds. Listeners are added on enable and
 * removed on disable, so a disabled screen ignores scene changes.
 */
using DG.Tweening;
using Lanretor;
using Lanretor.Util;
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

    public Animator doorAnimator;
    public AudioSource audioSource;

	void Start() {
        // Both fields are overwritten from this GameObject's own components, replacing any
        // inspector values.
        audioSource = GetComponent<AudioSource>();
        doorAnimator = GetComponent<Animator>();
	}

    private void OnEnable()
    {
        SingletonBehaviour<EventManager>.Instance.AddListener<OnChangeSceneStartEvent>(StartLoading);
        SingletonBehaviour<EventManager>.Instance.AddListener<OnChangeSceneFinishEvent>(FinishLoading);
    }

    private void OnDisable()
    {
        SingletonBehaviour<EventManager>.Instance.RemoveListener<OnChangeSceneStartEvent>(StartLoading);
        SingletonBehaviour<EventManager>.Instance.RemoveListener<OnChangeSceneFinishEvent>(FinishLoading);
    }

    public void StartLoading(OnChangeSceneStartEvent aEvent)
    {
        // The animator's isDoorOpen flag is set false when a scene change starts and true when it
        // finishes.
        doorAnimator.SetBool("isDoorOpen", false);

    }

    public void FinishLoading(OnChangeSceneFinishEvent aEvent)
    {
        doorAnimator.SetBool("isDoorOpen", true);

    }

    public void StartLoadAction() // ue from animation
    {
        SingletonBehaviour<EventManager>.Instance.TriggerEvent(new OnLoadSceneStartEvent());
    }

    /// <summary>
    /// These two sound methods only pick a clip key. Playback goes through the shared sound manager
    /// on this object's AudioSource.
    /// </summary>
    public void OnLogoDrop() // ue from animation
    {
        Grid.soundManager.PlaySingle(audioSource, "common_logo_drop");
    }

    public void OnDoorsOpenClose() // ue from animation
    {
        Grid.soundManager.PlaySingle(audioSource, "common_open_close");
    }

    public void FinishLoadAction() // ue from animation
    {
        SingletonBehaviour<EventManager>.Instance.TriggerEvent(new OnLoadSceneFinishEvent());
    }
}
