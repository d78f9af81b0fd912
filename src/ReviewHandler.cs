using UnityEngine;
using Lanretor.Util;
using PocketArcade;
public class ReviewHandler : MonoBehaviour
{
    public ReviewModal reviewModal;
    public ReviewConfirmModal reviewConfirmModal;// happy with the game
    public ReviewCancelModal reviewCancelModal;// not happy with the game

    public int maxExitCount = 20;
    int _exitCounter = 0;
    // will be true if the user has reviewed or
    // clicked on Feedback.
    bool _didReview = false;

    /// <summary>
    /// Resets only after a review or feedback; otherwise the count keeps rising past maxExitCount.
    /// </summary>
    public void ResetCounter()
    {
        if (_didReview)
            _exitCounter = 0;
    }

    public const string PA_MO_FEEDBACK_TARGET = "feedback@lanretor.example";
    public const string PA_MO_FEEDBACK_SUBJECT = "Feedback for Pocket Arcade";
    public const string PA_MO_FEEDBACK_BODY = "";

    /// <summary>
    /// Escapes subject and body for the mailto query string.
    /// </summary>
    public void OnFeedback()
    {
        string subject = System.Uri.EscapeDataString(PA_MO_FEEDBACK_SUBJECT);
        string body = System.Uri.EscapeDataString(PA_MO_FEEDBACK_BODY);

        Application.OpenURL("mailto:" + PA_MO_FEEDBACK_TARGET + "?subject=" + subject + "&body=" + body);
    }

    /// <summary>
    /// Saving the app version marks this version as reviewed.
    /// </summary>
    public void DidReview()
    {
        _didReview = true;
        SingletonBehaviour<AccountManager>.Instance.SaveData.ReviewedVersion = Application.version;
    }

    public void PositiveButton()
    {
        reviewModal.Close();
        reviewConfirmModal.Show();
    }

    public void NegativeButton()
    {
        reviewModal.Close();
        reviewCancelModal.Show();
    }

    void Awake()
    {
        // Subscribe on exit event
        EventManager.Instance.AddListener<OnExitGameMachineEvent>(OnExitGameMachine);

        reviewModal.OnClose += ResetCounter;
        reviewConfirmModal.OnConfirm += DidReview;
        reviewCancelModal.OnConfirm += OnFeedback;

        // Closing either follow-up modal also counts as reviewed.
        reviewConfirmModal.OnClose += DidReview;
        reviewCancelModal.OnClose += DidReview;
    }

    void OnDestroy()
    {
        // Unsubscribe on exit event
        EventManager.Instance.RemoveListener<OnExitGameMachineEvent>(OnExitGameMachine);
    }

    void OnExitGameMachine(OnExitGameMachineEvent exit)
    {
        _exitCounter++;

        // Prompts only when the count equals maxExitCount exactly, so it does not fire again
        // unless ResetCounter sets it back to 0.
        if (_exitCounter != maxExitCount)
            return;

        // only ask for a review if no version of the game has been reviewed yet
        if (SingletonBehaviour<AccountManager>.Instance.SaveData.ReviewedVersion == string.Empty)
        {
            reviewModal.Show();
        }
    }
}
