/*
 * Holds the game's state (stopped, started or paused) and relays each state change as an event to
 * the managers. StartGame, PauseGame, GameOver and StopGame invoke their event first and then set
 * the state. Each event's accessor removes a handler before adding it, so subscribing twice still
 * leaves one copy. AlterGravity switches global physics gravity between the game's value and the
 * default.
 */
using UnityEngine;
using System;

public class HoopMachine : MonoBehaviour
{
    public float gravityCoeff;
    public Transform sfxParent;

    /// <summary>
    /// Default earth gravity restored by AlterGravity(false).
    /// </summary>
    private static float _originalGravity = -9.81f;

    private HoopState _machineState;

    #region Delegates
    private Action _onStartGame;
    public event Action OnStartGame { add { _onStartGame -= value; _onStartGame += value; } remove { _onStartGame -= value; } }

    private Action _onPauseGame;
    public event Action OnPauseGame { add { _onPauseGame -= value; _onPauseGame += value; } remove { _onPauseGame -= value; } }

    private Action _onGameOver;
    public event Action OnGameOver { add { _onGameOver -= value; _onGameOver += value; } remove { _onGameOver -= value; } }

    private Action _onStopGame;
    public event Action OnStopGame { add { _onStopGame -= value; _onStopGame += value; } remove { _onStopGame -= value; } }

    private Action _onChangeHoopAnim;
    public event Action OnChangeHoopAnim { add { _onChangeHoopAnim -= value; _onChangeHoopAnim += value; } remove { _onChangeHoopAnim -= value; } }

    private Action _onDelayMovement;
    public event Action OnDelayMovement { add { _onDelayMovement -= value; _onDelayMovement += value; } remove { _onDelayMovement -= value; } }
    #endregion

    #region Machine State Awarenes
    public bool IsStarted { get { return _machineState == HoopState.Started; } }
    public bool IsPaused { get { return _machineState == HoopState.Paused; } }
    public HoopState MachineState { get { return _machineState; } }
    #endregion

    void Start()
    {
        _machineState = HoopState.Stopped;
        Grid.soundManager.InitializeSFXParent(sfxParent);
    }

    public void StartGame()
    {
        // With no subscribers nothing happens, including the state change, so IsStarted stays
        // false.
        if (_onStartGame != null)
        {
            // Handlers run before the state changes, so during OnStartGame IsStarted still reports
            // the earlier state.
            _onStartGame();
            _machineState = HoopState.Started;
            Debug.Log("Machine has started.");
        }
    }

    public void PauseGame()
    {
        if (_onPauseGame != null)
        {
            // Handlers run while the state still shows the earlier value.
            _onPauseGame();
            _machineState = HoopState.Paused;
            Debug.Log("Machine has paused.");
        }
    }

    public void GameOver()
    {
        if (_onGameOver != null)
        {
            _onGameOver();
            // Game over and stop both end in the Stopped state; only the event raised differs.
            _machineState = HoopState.Stopped;
            Debug.Log("Game over.");
        }
    }

    public void StopGame()
    {
        if (_onStopGame != null)
        {
            _onStopGame();
            _machineState = HoopState.Stopped;
            Debug.Log("Machine has stopped.");
        }
    }

    public void ChangeHoopAnimation()
    {
        if (_onChangeHoopAnim != null)
        {
            _onChangeHoopAnim();
            Debug.Log("Hoop Animation changed.");
        }
    }

    public void DelayHoop()
    {
        if (_onDelayMovement != null)
        {
            _onDelayMovement();
            Debug.Log("Hoop Delay.");
        }
    }

    public void AlterGravity(bool alter)
    {
        if (alter)
        {
            // gravityCoeff becomes the y component as given; a negative value pulls downward as
            // the default does.
            Physics.gravity = new Vector3(0f, gravityCoeff, 0f);
            Debug.Log("The gravity has been modified.");
        }
        else
        {
            Physics.gravity = new Vector3(0f, _originalGravity, 0f);
            Debug.Log("The gravity has been restored.");
        }
    }
}
