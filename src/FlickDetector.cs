/*
 * Turns touch input into ball throws. Update converts each touch to a world point at the HUD plane
 * distance plus one and routes it by phase, keeping one FlickData per finger id. On Began the
 * nearest free ball is grabbed and made kinematic. On Moved or Stationary the ball is dragged
 * toward the finger within four limit transforms, while the swipe's start point trails the finger
 * by holdDelay. On Ended or Canceled the swipe is checked for length, direction and duration
 * before the ball is shot at target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-finger swipe state: the start point and time are set at touch-down and can be moved later by
/// SetStartData, and SetEndData derives the swipe's duration and straight-line length from them.
/// </summary>
[System.Serializable]
public class FlickData : MonoBehaviour
{
    public Ball targetBall;

    public Vector3 inputPosition;
    public Vector3 startPosition, endPosition;
    public Vector3 previousPosition;
    public Vector3 targetYZ;

    public float flickDistance;
    public float startTime, endTime, flickTime;

    public FlickData(Ball targetBall, Vector3 inputPosition, float startTime)
    {
        this.targetBall = targetBall;
        this.inputPosition = inputPosition;
        this.startPosition = inputPosition;
        this.startTime = startTime;
    }

    public Vector3 BallPosition
    {
        get { return targetBall.transform.position; }
        set { targetBall.transform.position = value; }
    }

    public void SetStartData(Vector3 startPosition, float startTime)
    {
        inputPosition = startPosition;
        this.startPosition = startPosition;
        this.startTime = startTime;
    }

    public void SetEndData(Vector3 endPosition, float endTime)
    {
        this.endPosition = endPosition;
        this.endTime = endTime;

        flickTime = endTime - startTime;
        flickDistance = (endPosition - startPosition).magnitude;
    }

    public bool IsUpwardFlick
    {
        get
        {
            // Compares only the net rise from the start point to the end point, not the path taken
            // between them.
            return endPosition.y > startPosition.y;
        }
    }

    public Vector3 ApplyLimits(Transform top, Transform bottom, Transform left, Transform right, Canvas hud)
    {
        // Starts from the raw input point and overwrites only the axes that lie past a limit. The
        // comparisons are made in screen space, and a clamped axis takes the limit's world
        // coordinate at the same depth Update uses for touches.
        Vector3 result = inputPosition;

        var topOnScreen = Camera.main.WorldToScreenPoint(top.position);
        var bottomOnScreen = Camera.main.WorldToScreenPoint(bottom.position);
        var rightOnScreen = Camera.main.WorldToScreenPoint(right.position);
        var leftOnScreen = Camera.main.WorldToScreenPoint(left.position);

        if (topOnScreen.y < Camera.main.WorldToScreenPoint(inputPosition).y)
        {
            result.y = (Camera.main.ScreenToWorldPoint(new Vector3(topOnScreen.x, topOnScreen.y, hud.planeDistance + 1))).y;
        }

        if (bottomOnScreen.y > Camera.main.WorldToScreenPoint(inputPosition).y)
        {
            result.y = (Camera.main.ScreenToWorldPoint(new Vector3(bottomOnScreen.x, bottomOnScreen.y, hud.planeDistance + 1))).y;
        }

        if (leftOnScreen.x > Camera.main.WorldToScreenPoint(inputPosition).x)
        {
            result.x = (Camera.main.ScreenToWorldPoint(new Vector3(leftOnScreen.x, leftOnScreen.y, hud.planeDistance + 1))).x;
        }

        if (rightOnScreen.x < Camera.main.WorldToScreenPoint(inputPosition).x)
        {
            result.x = (Camera.main.ScreenToWorldPoint(new Vector3(rightOnScreen.x, rightOnScreen.y, hud.planeDistance + 1))).x;
        }

        return result;
    }

    public float AdjustHeightTrajectory(Transform target)
    {
        // Arc height is a fixed 4.5 above the ball, plus the climb to the target when the target
        // is higher; a ball at y 1 and a target at y 3 give 2 + 4.5 = 6.5.
        if (target.position.y > BallPosition.y)
        {
            return target.position.y - BallPosition.y + 4.5f;
        }

        return 4.5f;
    }
}

public class FlickDetector : MonoBehaviour
{
    public HoopManager hoopManager;
    public BallManager ballManager;
    public HoopMachine machine;
    public BallDetector detector;

    public Canvas hud;

    public Transform topLimit;
    public Transform bottomLimit;
    public Transform leftLimit;
    public Transform rightLimit;

    public Transform leftXLimit;
    public Transform rightXLimit;

    public Transform target;

    public float maxTime, minDistance;
    public int touchCount;
    public float holdDelay;
    public float moveSpeed;

    /// <summary>
    /// Indexed by touch fingerId, so each finger id must be below touchCount; a new touch replaces
    /// the entry, and release does not clear it.
    /// </summary>
    FlickData[] _flickData;

    /// <summary>
    /// _keys keeps the distances in the same order as _targetBalls while _distances is sorted, so
    /// the smallest distance can be mapped back to its ball.
    /// </summary>
    List<float> _distances;
    List<float> _keys;
    List<Ball> _targetBalls;

    void OnInputClick(FlickData data)
    {
        if (data.targetBall == null)
            return;

        data.targetBall.IsHeld = true;
        data.targetBall.GetComponent<Rigidbody>().isKinematic = true;
         
        // During a combo streak a grabbed ball is worth 3 and shows its effect; OnInputRelease
        // turns the effect off again if the swipe is rejected.
        if(detector.IsComboStreak)
        {
            data.targetBall.Score = 3;

            data.targetBall.ActivateEffect();
        }

        data.previousPosition = data.BallPosition;
    }

    void OnInputHold(FlickData data, Vector3 updatePosition)
    {
        if (ReferenceEquals(data, null) || data.targetBall == null)
            return;

        InterpolateMotion(data);
        // A new delayed coroutine starts on every frame the finger is down, so the start point
        // keeps trailing the finger by about holdDelay seconds.
        StartCoroutine(GetDelayPosition(data, updatePosition));
    }

    void OnInputRelease(FlickData data, Vector3 inputPosition)
    {
        if (ReferenceEquals(data, null) || data.targetBall == null)
            return;

        data.targetBall.IsHeld = false;
        data.targetBall.GetComponent<Rigidbody>().isKinematic = false;

        data.SetEndData(inputPosition, Time.time);

        // A throw needs a swipe at least minDistance long, ending higher than it started, and
        // lasting no longer than maxTime. Because the start point trails during a hold, these
        // checks measure roughly the last holdDelay seconds of movement rather than the whole
        // drag.
        if (data.flickDistance < minDistance || !data.IsUpwardFlick || data.flickTime > maxTime)
        {
            data.targetBall.DeactivateEffect();
            return;
        }

        // This is the slope of the swipe on screen. A perfectly vertical swipe makes the
        // denominator zero, and slope becomes infinity.
        var slope = (data.endPosition.y - data.startPosition.y) / (data.endPosition.x - data.startPosition.x);

        var targetPosition = target.position;

        // Projects the swipe line forward across the depth gap to the target: a slope of 2 and a
        // gap of 4 put the aim 2 to the side of the ball's x. A vertical swipe divides by
        // infinity, which gives no offset, so the aim is the ball's own x.
        var aimX = (targetPosition.z - data.BallPosition.z) / slope + data.BallPosition.x;

        if (aimX < leftXLimit.position.x)
        {
            aimX = leftXLimit.position.x;
        }
        if (aimX > rightXLimit.position.x)
        {
            aimX = rightXLimit.position.x;
        }

        data.targetYZ = new Vector3(aimX, targetPosition.y, targetPosition.z);

        float arcHeight = data.AdjustHeightTrajectory(target);

        data.targetBall.IsThrown = true;
        data.targetBall.ShootBall(data.targetYZ, arcHeight);

        // Integer Random.Range excludes its maximum, so one of three clips, numbered 1 to 3, is
        // played.
        Grid.soundManager.PlaySFX("hh_hoop" + Random.Range(1, 4), 1);
    }

    Ball FindNearestBall(Vector3 inputPosition)
    {
        _distances.Clear();
        _keys.Clear();
        _targetBalls.Clear();

        foreach (var ball in ballManager.balls)
        {
            // Held or already thrown balls are not candidates; if none are left, the method
            // returns null and each later handler for that finger returns early.
            if (ball.GetComponent<Ball>().IsHeld)
                continue;

            if (ball.GetComponent<Ball>().IsThrown)
                continue;

            var squareDistance = Vector3.SqrMagnitude(ball.transform.position - inputPosition);

            _distances.Add(squareDistance);

            _keys.Add(squareDistance);

            _targetBalls.Add(ball.GetComponent<Ball>());
        }

        if (_distances.Count == 0)
            return null;

        _distances.Sort();

        // Ties go to the earliest ball in list order, since the first key equal to the minimum
        // wins.
        for (int i = 0; i < _distances.Count; i++)
        {
            if (_keys[i] == _distances[0])
            {
                return _targetBalls[i];
            }
        }

        return null;
    }

    void InterpolateMotion(FlickData data)
    {
        // Moves the ball at most moveSpeed times the frame time toward the clamped finger point,
        // so a fast drag makes the ball lag the finger instead of jumping.
        data.BallPosition = Vector3.MoveTowards(data.BallPosition, data.ApplyLimits(topLimit, bottomLimit, leftLimit, rightLimit, hud), moveSpeed * Time.deltaTime);
    }

    IEnumerator GetDelayPosition(FlickData data, Vector3 inputPosition)
    {
        yield return new WaitForSeconds(holdDelay);

        // The reset is skipped if the ball was released or destroyed during the wait, so a late
        // coroutine cannot move the start of a swipe that has already ended.
        if (data.targetBall != null && data.targetBall.IsHeld)
        {
            data.SetStartData(inputPosition, Time.time);
        }
    }

    void Start()
    {
        _flickData = new FlickData[touchCount];

        _distances = new List<float>();
        _keys = new List<float>();
        _targetBalls = new List<Ball>();
    }

    void Update()
    {
        // No input is read until the machine starts, nor while the ball manager reports empty.
        if (!machine.IsStarted || ballManager.IsEmpty)
            return;

        if (Input.touchCount > 0)
        {
            foreach (var touch in Input.touches)
            {
                Vector3 inputPosition = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, hud.planeDistance + 1));

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        {
                            _flickData[touch.fingerId] = new FlickData(FindNearestBall(inputPosition), inputPosition, Time.time);

                            OnInputClick(_flickData[touch.fingerId]);
                        }
                        break;

                    case TouchPhase.Stationary:
                    case TouchPhase.Moved:
                        {
                            OnInputHold(_flickData[touch.fingerId], inputPosition);
                        }
                        break;

                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        {
                            OnInputRelease(_flickData[touch.fingerId], inputPosition);
                        }
                        break;
                }
            }
        }
    }
}
