/*
 * Drives one crane round as a state machine on CranePhase. Holding and releasing the button moves
 * the claw from Idle through MoveZ and MoveX. After that, each claw action starts with a callback
 * (DidOpen, DidLower, DidClose, DidRaise, DidGoToDrop, DidGoToStart) that checks the current phase
 * before advancing, so a callback that arrives in the wrong phase does nothing. The grab player
 * reports an empty claw mid-trip through NoMoreGrabbed.
 */
using UnityEngine;
using System.Collections;
using System;

public class CraneMachine : MonoBehaviour, IPrizeCraneDrop {

	public Claw claw;
	public CraneGrabPlayer grabPlayer;
	public CameraLookAt lookAt;
	CranePhase cranePhase;
	public CranePhase CurrentPhase
	{
		get 
		{
			return cranePhase;
		}
		set 
		{
			cranePhase = value;
			// Every assignment of Idle, including the one in Start, pushes the Forward button
			// state to the manager.
			if (cranePhase == CranePhase.Idle) {
				manager.UpdatePhase (CraneButton.CraneButtonState.Forward);
			}
		}
	}
	public CraneManager manager;
	public bool useMagnet;
	public void UseMagnet(bool shouldUse) {
		useMagnet = shouldUse;
		claw.ActivateMagnet (useMagnet);
	}
	public CraneGrabPlayer grabber;
    public CommonButton clawButton;

	void Start () {
		CurrentPhase = CranePhase.Idle;
		// Registering here makes the grab player call NoMoreGrabbed when the claw loses all its
		// items.
		grabber.prizeDropDelegate = this;
		grabber.canPlayFail = false;
	}

    public void DidHoldButton() {
        if (!manager.CanUseButton()) return;

        clawButton.OnClick();

        // Each hold advances one step: Idle starts Z movement if CanMove allows, MoveZ switches to
        // X, and MoveX commits and opens the claw.
        if (CurrentPhase == CranePhase.Idle) {
            if(manager.CanMove()) {
                CurrentPhase = CranePhase.MoveZ;
                claw.AnimateZAxis();
            }
            else {
                manager.ShowNoCoinsWarning();
            }

        } else if (CurrentPhase == CranePhase.MoveZ) {
            CurrentPhase = CranePhase.MoveX;
            claw.AnimateXAxis();
        }
        else if (CurrentPhase == CranePhase.MoveX)
        {
            // From here the round is committed; the button and powerups stay locked until
            // DidGoToStart re-enables them.
            manager.EnableCraneButton(false);
            manager.ActivatePowerupMenu(false);
            manager.Move();
            CurrentPhase = CranePhase.Open;
            claw.OpenClaw(DidOpen);
            claw.ActivateLight(true);
            claw.ActivateRays(true);
            // The camera follows the claw centre until ResetView is called on the way back.
            lookAt.targetTransform = claw.clawCenter;
        } 
    }
    
    public void DidReleaseButton() {
        if (!manager.CanUseButton()) return;

        // Release stops the axis movement and shows the next sprite, but leaves the phase
        // unchanged so the next hold moves on.
        if (CurrentPhase == CranePhase.MoveZ)
        {
            claw.StopMovement();
            manager.UpdatePhase(CraneButton.CraneButtonState.Right);
        }
        else if (CurrentPhase == CranePhase.MoveX)
        {
            claw.StopMovement();
            manager.UpdatePhase(CraneButton.CraneButtonState.Grab);
            // The fail sound is allowed only after the grab position is committed, and it is
            // cleared again at Idle.
            grabber.canPlayFail = true;
        }
    }

	void DidLower() {
		if (CurrentPhase == CranePhase.Down) {
			CurrentPhase = CranePhase.Grab;
			claw.CloseClaw (DidClose);
			claw.ActivateLight (false);
			claw.ActivateRays (false);
		}
	}

	void DidRaise() {
		if (CurrentPhase == CranePhase.Up) {
			// There are three outcomes: nothing grabbed returns home; coins only are claimed on
			// the spot and the claw returns home; any prize routes to the drop point.
			if (grabber.HasGrabbed ()) {
				if (grabber.AllCoins ()) {
					if (useMagnet) {
						UseMagnet (false);
					}
					// The copy from Grabbed is taken before ClearContents empties the live list.
					manager.ClaimItems (grabber.Grabbed ());
					grabber.ClearContents ();
					CurrentPhase = CranePhase.ToStart;
					lookAt.ResetView ();
					claw.ReturnToStart (DidGoToStart, true);
				} else {
					CurrentPhase = CranePhase.ToDrop;
					claw.GoToDrop (DidGoToDrop);
				}
			} else {
				CurrentPhase = CranePhase.ToStart;
				lookAt.ResetView ();
				claw.ReturnToStart (DidGoToStart, true);
			}
		}
	}

	void DidGoToDrop() {
		if (CurrentPhase == CranePhase.ToDrop) {
			grabPlayer.DidEndRoute ();
			CurrentPhase = CranePhase.Release;
			claw.OpenClaw (DidOpen, true);
			claw.ActivateMagnet (false);
			useMagnet = false;
		}
	}

	public void NoMoreGrabbed() {
		if (CurrentPhase == CranePhase.ToDrop) {
			claw.StopMovement ();
			// Halts the drop trip and sends the claw home after a one second wait.
			StartCoroutine(WaitRoutine(1f, MoveToStart));
		}
	}

	void MoveToStart() {
		CurrentPhase = CranePhase.ToStart;
		claw.ReturnToStart (DidGoToStart, true);
		lookAt.ResetView ();
	}

	public IEnumerator WaitRoutine(float wait, Action action) {
		yield return new WaitForSeconds(wait);
		if (action != null) {
			action ();
		}
	}

	void DidOpen() {
		if (CurrentPhase == CranePhase.Open) {
			CurrentPhase = CranePhase.Down;
			claw.Lower (DidLower);
		} else if (CurrentPhase == CranePhase.Release) {
			claw.CloseClaw (DidClose);
		}
	}

	void DidClose() {
		if (CurrentPhase == CranePhase.Grab) {
			CurrentPhase = CranePhase.Up;
			claw.Raise (DidRaise);
		} else if (CurrentPhase == CranePhase.Release) {
			CurrentPhase = CranePhase.ToStart;
			// The return from the drop uses normal speed, unlike the fast return after raising.
			claw.ReturnToStart (DidGoToStart);
			lookAt.ResetView ();
		}
	}

	void DidGoToStart() {
		if (CurrentPhase == CranePhase.ToStart) {
			CurrentPhase = CranePhase.Idle;
			grabber.canPlayFail = false;
			manager.EnableCraneButton (true);
			manager.ActivatePowerupMenu (true);
		}
	}

	public bool CanUsePowerup() {
		return CurrentPhase == CranePhase.Idle;
	}
}
