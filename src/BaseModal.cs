/*
 * Base modal driven by an Animator: Show and Hide only fire triggers and do nothing when no
 * animator is assigned. OnHide runs the close callback and then collapses the panel to zero scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseModal : ModalChild
{
    public GameObject panel;
    public Animator anim;

    public override void Confirm()
    {
    }

    public override void Cancel()
    {
        Hide();
    }

    public override void Close()
    {
        Hide();
    }

    public override void Show()
    {
        if (anim != null)
        {
            // Clearing every trigger first stops an unconsumed opposite trigger from firing
            // afterwards, for example a hide set just before this show.
            ResetTriggers();

            anim.SetTrigger("showTrigger");
        }
    }

    protected override void Hide()
    {
        if (anim != null)
        {
            ResetTriggers();

            anim.SetTrigger("hideTrigger");
        }
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnHide()
    {
        if (_onClose != null)
        {
            _onClose();
        }

        panel.transform.localScale = Vector3.zero;
    }

    protected virtual void ResetTriggers()
    {
        anim.ResetTrigger("showTrigger");
        anim.ResetTrigger("hideTrigger");
        anim.ResetTrigger("openRewardTrigger");
    }
}
