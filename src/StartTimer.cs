/*
 * Runs the pre-round countdown display. The timer's start shows the image and plays a countdown
 * sound, each tick shows the sprite for the whole seconds value, and the finish hides the image,
 * plays a start sound and notifies OnFinishTimer listeners. StopTimer halts the timer, stops the
 * sound and hides the image. The event removes a handler before adding it, so each handler is
 * registered once.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartTimer : MonoBehaviour
{
    public CountdownTimer timer;
    public Image startTimerImage;
    public Sprite[] counters;
    public AudioSource audioSource;

    private System.Action _onFinishTimer;
    public event System.Action OnFinishTimer
    {
        add
        {
            _onFinishTimer -= value;
            _onFinishTimer += value;
        }
        remove
        {
            _onFinishTimer -= value;
        }
    }

    void Start()
    {
        // Replaces any AudioSource assigned in the inspector with the one on this object.
        audioSource = GetComponent<AudioSource>();
        
        timer.OnTimerStart += TimerStart;
        timer.OnTimerCount += TiemrCount;
        timer.OnTimerFinish += TimerFinish;
    }

    public void BeginTimer()
    {
        timer.ResetTimer();
        timer.StartTimer();
    }

    public void StopTimer()
    {
        timer.StopTimer();
        audioSource.Stop();
        HideTimer();
    }

    void HideTimer()
    {
        startTimerImage.gameObject.SetActive(false);
    }

    public void TimerStart()
    {
        Grid.soundManager.PlaySingle(audioSource, "aw_countdown", 1f);

        startTimerImage.gameObject.SetActive(true);
    }

    public void TiemrCount(float timer)
    {
        // Example: 2.7 floors to 2 and shows counters[2]; values outside the sprite array leave
        // the previous sprite in place.
        int timerInt = Mathf.FloorToInt(timer);
        if (timerInt >= 0 && timerInt < counters.Length)
        {
            startTimerImage.sprite = counters[timerInt];
            // Resizes the image to each sprite's own pixel size, so sprites of different sizes
            // display correctly.
            startTimerImage.SetNativeSize();
        }
    }

    public void TimerFinish()
    {
        HideTimer();

        Grid.soundManager.PlaySingle(audioSource, "aw_start_game", 1f);

        if (_onFinishTimer != null)
        {
            _onFinishTimer();
        }
    }
}
