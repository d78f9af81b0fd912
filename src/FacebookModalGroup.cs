/*
 * Pairs the login modal with its error modal. Showing the group shows the login modal. A Failed or
 * Cancelled result also shows the error modal, and the login modal's close or reward-finished
 * event closes the whole group.
 */
using UnityEngine;
using PocketArcade;

public class FacebookModalGroup : ModalGroup
{
    public FacebookLoginModal facebookLoginModal;
    public FacebookLoginErrorModal facebookLoginErrorModal;

    void Start()
    {
        facebookLoginModal.OnClose += OnClose;
        facebookLoginModal.OnRewardFinished += OnClose;
        facebookLoginModal.OnLoginResult += OnLoginResult;
    }

    public override void Show()
    {
        base.Show();
        facebookLoginModal.Show();
    }

    void OnLoginResult(LoginResult result)
    {
        if(result == LoginResult.Failed || result == LoginResult.Cancelled)
        {
            facebookLoginErrorModal.Show();
        }
    }

    void OnClose()
    {
        Close();
    }

    public override void OnBackPressed(OnBackPressedEvent _Event)
    {
        facebookLoginModal.Close();
        facebookLoginErrorModal.Close();
    }
}
