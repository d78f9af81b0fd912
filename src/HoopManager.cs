/*
 * Moves the hoop sideways through a pattern of left, center and right x positions, chosen anew at
 * each round start. OnStartRound picks the pattern key: "Static" in a bonus round, a random
 * earlier key for "Randomized" levels, and otherwise the level's own type, which is also
 * remembered. Update moves the hoop toward the current target, waits at each stop through
 * DelayCounter, and then advances. Pausing or stopping the machine cancels the wait and puts the
 * hoop back at center.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class HoopManager : MonoBehaviour
{
    public HoopMachine machine;
    public HoopGameManager gameManager;
    public BonusManager bonusManager;
    public MovementList moveList;
    public Transform hoop;
    private string _moveType;
    private bool _start;
    private int _delay;
    private bool _goMove;
    private LevelData _currentLevel;

    private List<HoopMovement> patterns;
    private HoopMovement _currentPattern;
    private List<string> _availablePatterns;
    private List<float> xValues = new List<float>();
    /// <summary>
    /// Left is positive x and right is negative in the hoop's local space.
    /// </summary>
    private const float _left = 3.2f;
    private const float _center = 0f;
    private const float _right = -3.2f;
    /// <summary>
    /// Index into xValues of the stop the hoop is heading for.
    /// </summary>
    private int iter;

    public Animator ringAnim;

    #region Getters 
    public string HoopType { get { return _moveType; } }
    #endregion

    #region Custom Functions
    void ResetHoop()
    {
        // Cancels a pending DelayCounter, so iter is not advanced after the reset; _goMove is set
        // true so movement can start again.
        StopAllCoroutines();
        _start = false;
        _goMove = true;
        hoop.localPosition = new Vector3(0f, hoop.localPosition.y, hoop.localPosition.z);
    }
    #endregion

    #region Unity Functions
    // Use this for initialization
    void Start()
    {
        _start = false;
        _goMove = true;
        patterns = moveList.GetPatterns();
        _availablePatterns = new List<string>();
        machine.OnStartGame += OnStartRound;
        machine.OnPauseGame += ResetHoop;
        machine.OnStopGame += ResetHoop;
    }

    // Update is called once per frame
    void Update()
    {
        if (!machine.IsStarted) return;
        if (!_start) return;
        // Checks the level's type rather than _moveType.
        if (_currentLevel.hoopType == "Static") return;

        // At the end of the list the pattern starts over; a randomized level also draws a new
        // pattern, which rebuilds xValues.
        if (iter == xValues.Count)
        {
            iter = 0;
            if (_currentLevel.hoopType == "Randomized")
            {
                OnStartRound();
            }
        }

        hoop.localPosition = Vector3.MoveTowards(hoop.localPosition, 
            new Vector3(xValues[iter], hoop.localPosition.y, hoop.localPosition.z), 
            _currentLevel.hoopSpeed * Time.deltaTime);

        // MoveTowards lands exactly on the target once within one step, so the exact comparison is
        // met.
        if (hoop.localPosition.x == xValues[iter])
        {
            // _goMove blocks a second wait from starting on each frame spent at the stop.
            if (_goMove)
            {
                StartCoroutine(DelayCounter());
            }
        }
    }
    #endregion
    #region Custom Functions
    bool IsDelayRound()
    {
        // A key whose first character is a digit pauses that many seconds at each stop; only one
        // digit is read, so a key starting "12" waits 1 second.
        return char.IsNumber(_moveType.ToCharArray()[0]);
    }

    IEnumerator DelayCounter()
    {
        _goMove = false;
        yield return new WaitForSeconds(IsDelayRound() ? float.Parse(_moveType.ToCharArray()[0].ToString()) : 0f);
        _goMove = true;
        iter++;
    }

    HoopMovement GetCurrentPattern(string type)
    {
        foreach(HoopMovement move in patterns)
        {
            if (move.key == type)
                return move;
        }

        return null;
    }

    void SetXValues(HoopMovement pattern)
    {
        xValues.Clear();
        foreach (Position position in pattern.GetPattern())
        {
            switch (position)
            {
                case Position.Left:
                    xValues.Add(_left);
                    break;
                case Position.Center:
                    xValues.Add(_center);
                    break;
                case Position.Right:
                    xValues.Add(_right);
                    break;
            }
        }
    }

    void OnStartRound()
    {
        _currentLevel = gameManager.GetCurrentLevelData;

        if(bonusManager.IsActivated)
        {
            _moveType = "Static";
        }
        else
        {
            _moveType = CheckType(_currentLevel.hoopType);
        }

        _currentPattern = GetCurrentPattern(_moveType);

        // An unknown key leaves _start false, so the hoop stays where it is for the round.
        if (_currentPattern == null)
        {

            return;
        }

        SetXValues(_currentPattern);

        iter = 0;
        _start = true;
        
    }

    string CheckType(string type)
    {
        if(type == "Randomized")
        {
            // A "Randomized" level needs at least one other type to have started since
            // ResetMoveList; on an empty list the index is out of range.
            return _availablePatterns[UnityEngine.Random.Range(0, _availablePatterns.Count)];
        }
        else
        {
            if (!_availablePatterns.Contains(type))
            {
                _availablePatterns.Add(type);
            }
            return type;
        }
    }

    public void ResetMoveList()
    {
        // Called at each new session, so random levels draw only from types seen in that session.
        _availablePatterns.Clear();
    }

    public void AnimateRing(bool activate)
    {
        ringAnim.SetBool("bighoop", activate);
    }
    #endregion
}
