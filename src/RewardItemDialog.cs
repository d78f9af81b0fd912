/*
 * One reward dialog. SetData copies a RewardItemData into whichever UI parts are assigned, and the
 * button reports the claim through didClaim before hiding. Plain dialogs play Hide and end in
 * DidHide. Chest dialogs play Open, spawn a particle in ChestOpen and end in DidAnimateChest. Both
 * endings shrink the dialog to zero scale and call didFinish.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardItemDialog : MonoBehaviour
{
    public GameObject grayOut;
    public Animator animator;
    public Text title;
    public Text body;
    public Text button;
    public Image image;

    public System.Action didFinish;
    public System.Action<RewardItemData> didClaim;

    public RewardItemData data;

    public bool isChest;

    public GameObject particleEffect;
    ParticleSystem currentParticle;

    public void SetData(RewardItemData data) {
        this.data = data;

        if (image != null) {
            image.sprite = data.sprite;
            image.SetNativeSize();
        }

        if (title != null) {
            title.text = data.titleText;
        }

        if (body != null) {
            body.text = data.bodyText;
        }

        if (button != null) {
            button.text = data.buttonText;
        }

    }

    public void Hide() {
        grayOut.SetActive(false);
        animator.SetTrigger("Hide");
    }

    public void DidHide() {
        this.transform.localScale = Vector3.zero;
        didFinish();
    }

    public void DidPressButton() {
        // didClaim and didFinish are invoked without a null check, so both must be assigned before
        // the button or an animation ending can fire. The claim is reported before any hiding
        // starts.
        didClaim(data);
        if (isChest) {
            AnimateHide();
        } else {
            Hide();
        }

    }

    public void AnimateHide() {
        animator.SetTrigger("Open");
    }

    public void ChestOpen() {

        currentParticle = GameObject.Instantiate(particleEffect).GetComponent<ParticleSystem>();
        currentParticle.transform.position = image.transform.position; 
        currentParticle.transform.localScale = new Vector3(0.292f, 0.364f, 0.2f);

    }

    public void DidAnimateChest() {
        this.transform.localScale = Vector3.zero;
        didFinish();
        currentParticle.Stop();
    }
}
