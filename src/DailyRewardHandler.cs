/*
 * Creates a reward modal under this object, sizes it, hands it the reward data and shows it, and
 * destroys the modal when it reports being hidden. CloseModal removes the whole handler half a
 * second after it is called.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DailyRewardHandler : MonoBehaviour
{
    public DailyRewardList dailyList;
    public GameRewardList rewardList;
    public GameObject dailyRewardModalPrefab;
    public GameObject rewardModalPrefab;

    DailyRewardModal dailyRewardModal;
    RewardData rewardData;

    private int currentRewardDay = 1;
    public int CurrentRewardDay { set { currentRewardDay = value; } }


    void Start()
    {
        
    }
    void ShowDailyRewardPanel()
    {
    }

    void ShowReward(GameRewardDataPair rewardPair)
    {
        
        GameObject rewardModalObject = Instantiate(rewardModalPrefab);
        rewardModalObject.transform.SetParent(transform);
        RectTransform rectTransform = (RectTransform)rewardModalObject.transform;
        Vector2 anchor = rectTransform.anchoredPosition;
        rectTransform.anchoredPosition3D = new Vector3(anchor.x, anchor.y, 0);
        // With the offsets at zero the modal fills the anchors first. sizeDelta is set afterwards,
        // so the final size is 440 by 689 relative to those anchors.
        rectTransform.offsetMax = Vector2.zero;
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.sizeDelta = new Vector2(440, 689);
        // The modal starts at zero scale, and Show is called only after its data is set.
        rectTransform.localScale = new Vector3(0, 0, 0);

        RewardModal rewardModal = rewardModalObject.GetComponent<RewardModal>();
        rewardModal.SetData(rewardPair, 1);

        // Destroying the modal in this hide callback means each shown reward cleans up its own
        // instance.
        rewardModal.OnHideRewardModal += delegate ()
        {
            Destroy(rewardModalObject);

        };

        rewardModal.Show();
    }

    public void CloseModal()
    {
        StartCoroutine(WaitThenDestroy(0.5f));
    }

    /// <summary>
    /// Waits waitTime seconds, then destroys this handler's whole GameObject along with any modals
    /// still under it.
    /// </summary>
    public IEnumerator WaitThenDestroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
    }
}
