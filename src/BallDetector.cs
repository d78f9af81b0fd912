/*
 * Scores each ball that enters the hoop trigger. Regular balls add points, time balls add points
 * and time, and prize balls award a prize. Every entry also plays the net animation and sound and
 * records a stat. A per-detector counter of made shots turns on the fire lights from the fifth
 * shot, and only BreakStreak resets the counter.
 */
using UnityEngine;

public class BallDetector : MonoBehaviour
{
    public HoopGameManager gameManager;
    public BonusManager bonusManager;
    public BallManager ballManager;
    public LightManager lightManager;
    public Animator netAnim;

    int _ballOnStreak;
    bool _comboStreak;
    public void BreakStreak()
    {
        _comboStreak = false;
        _ballOnStreak = 0;
        lightManager.SetOff();
    }

    public void ActivateStreak()
    {
        _comboStreak = true;
        lightManager.SetToOnFire();
    }

    public bool IsComboStreak { get { return _comboStreak; } }
    void Start()
    {
        _ballOnStreak = 0;
        _comboStreak = false;
    }

    public void OnTriggerEnter(Collider hit)
    {
        // Each collider that enters this trigger must carry a Ball component, since its type and
        // score are read from it.
        switch (hit.GetComponent<Ball>().BallType)
        {
            case BallType.Regular:
                gameManager.AddScore(hit.GetComponent<Ball>().Score);
                Debug.Log("Points Added");
                break;
            case BallType.Time:
                gameManager.AddScore(hit.GetComponent<Ball>().Score);
                gameManager.AddTime();
                Debug.Log("Time Added.");
                break;
            case BallType.Prize:
                bonusManager.GivePrize();

                Grid.soundManager.PlaySFX("hh_score1", 1f);
                
                // When a prize ball scores, every ball that has not been thrown yet is marked as
                // thrown.
                foreach(GameObject ball in ballManager.balls)
                {
                    if(!ball.GetComponent<Ball>().IsThrown)
                    {
                        ball.GetComponent<Ball>().IsThrown = true;
                    }
                }
                Debug.Log("Selecting Prize.");
                break;
        }

        hit.GetComponent<Ball>().DidShoot = true;
        netAnim.SetTrigger("shoot");
        _ballOnStreak++;

        // The counter is not reset here, so the fifth made shot and every later one call
        // ActivateStreak again until BreakStreak runs.
        if (_ballOnStreak >= 5)
        {
            ActivateStreak();
        }

        Grid.soundManager.PlaySFX("hh_ball_goes_in", 1f);

        // The stat is incremented in the saved data first, so the achievement check that follows
        // sees the new count.
        Lanretor.Util.SingletonBehaviour<AccountManager>.Instance.SaveData.IncrementStat("HH_Balls_Shot", 1);
        Grid.achievementReporter.CheckStat("HH_Balls_Shot");
    }
}
