/*
 * Opens the login modal group through the shared modal manager and routes a login result: a failed
 * result shows that same group again, and any other result goes to the hide step.
 */
using UnityEngine;
using PocketArcade;
using Lanretor.Util;
using Lanretor.Social;
using Lanretor.RESTful;

public class FacebookHandler : MonoBehaviour 
{
    void Start()
    {
    }

    public void ShowFacebookLoginModal()
    {
        Grid.modalManager.ShowModal(ModalGroupType.FacebookLogin);
    }

    void OnLoginResult(LoginResult loginResult)
    {
        // Only Failed reopens the group; Success, Cancelled and any other value take the hide
        // branch.
        if (loginResult == LoginResult.Failed) {
            ShowFacebookLoginErrorModal();
        } else {
            HideFacebookModal();
        }
    }

    void ShowFacebookLoginErrorModal()
    {
        Grid.modalManager.ShowModal(ModalGroupType.FacebookLogin);
    }

    void HideFacebookModal()
    {

    }

    void Close()
    {
        
    }
}
