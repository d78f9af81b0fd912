/*
 * Moves the claw arm by script rather than by physics. Horizontal aiming runs an open-ended axis
 * coroutine that StopMovement ends, while trips to the drop or start markers run AnimateMovement,
 * which stops at the target and calls its callback. Vertical travel uses GrabRoutine, guarded by
 * isUp so that Lower and Raise each act once per change of state. Steps use fixedDeltaTime and
 * wait for fixed updates so they keep pace with physics.
 */
using UnityEngine;
using System.Collections;
using System;

public class MovingClaw : Claw {

	Action lastCallback;
	protected bool animateMovement, animateHeight;
	public AudioSource movingAudio;

	Coroutine movementRoutine, animationRoutine;
	protected Coroutine grabRoutine;

	IEnumerator AnimateMovement(Vector3 targetVector, Action onComplete, float movingSpeed) {
		Grid.soundManager.PlaySingle(movingAudio, "uc_claw_move", 1, true);
		// delta is recomputed after each step. The loop ends within about 0.07 units (squared
		// distance 0.005), then snaps exactly to the target.
		Vector3 delta = targetVector - armObj.transform.position;
		while (Vector3.SqrMagnitude(delta) > 0.005f)
		{
			Vector3 vectorToTarget = delta.normalized * Time.fixedDeltaTime * movingSpeed;
			// ClampMagnitude cuts the last step short at the target instead of overshooting it.
			armObj.transform.position += Vector3.ClampMagnitude(vectorToTarget, delta.magnitude);
			yield return new WaitForFixedUpdate();
			delta = targetVector - armObj.transform.position;
		}
		armObj.transform.position = targetVector;
		movingAudio.Stop();
		if (onComplete != null) {
			onComplete();
		}
		// This is cleared on normal completion; StopMovement clears it when the trip is cancelled.
		movementRoutine = null;
	}

	public override void GoToDrop(Action onComplete) {
		base.GoToDrop (onComplete);
		// Any running axis or trip coroutine is stopped first, so only one coroutine writes the
		// arm position.
		StopMovement ();
		movementRoutine = StartCoroutine (AnimateMovement (dropMarker.position, onComplete, movingSpeed));
	}

	public override void ReturnToStart(Action onComplete, bool useFast = false) {
		base.GoToDrop (onComplete);
		StopMovement ();
		if (useFast) {
			movementRoutine = StartCoroutine (AnimateMovement (startMarker.position, onComplete, fastMovingSpeed));
		} else {
			movementRoutine = StartCoroutine (AnimateMovement (startMarker.position, onComplete, movingSpeed));
		}
	}

	public override void AnimateZAxis() {
		StopMovement ();
		// Axis 0 means z, with bounds taken from the min and max markers.
		animationRoutine = StartCoroutine (AnimateAxis(0, movingSpeed, new Vector2(minBounds.position.z, maxBounds.position.z)));
	}

	public override void AnimateXAxis() {
		StopMovement ();
		animationRoutine = StartCoroutine (AnimateAxis (1, movingSpeed, new Vector2(minBounds.position.x, maxBounds.position.x)));
	}

	public override void StopMovement() {
		// Both handles are nulled, so a repeat call does nothing.
		if (animationRoutine != null) {
			movingAudio.Stop ();
			StopCoroutine (animationRoutine);
			animationRoutine = null;
		}
		if (movementRoutine != null) {
			StopCoroutine (movementRoutine);
			movementRoutine = null;
		}
	}

	IEnumerator AnimateAxis(int axis, float speed, Vector2 bounds) {
		Grid.soundManager.PlaySingle (movingAudio, "uc_claw_move", 1, true);
		float min = bounds.x;
		float max = bounds.y;

		// Has no exit of its own and runs until StopMovement stops it.
		while (true) {
			var currentPosition = armObj.transform.position;
			float current = axis == 0 ? currentPosition.z : currentPosition.x;
			// With a positive speed the arm only moves toward max and then rests there. For
			// example, min 0, max 2, speed 1 and a 0.02 s step reach max after 100 steps.
			current = Mathf.Clamp (current + (Time.fixedDeltaTime * speed), min, max);
			// The exact comparison works because Clamp returns max itself once the limit is hit.
			if (current == max) {
				movingAudio.Stop ();
			}
			if (axis == 0) {
				currentPosition.z = current;
			} else {
				currentPosition.x = current;
			}
			armObj.transform.position = currentPosition;
			yield return new WaitForFixedUpdate ();
		}
	}

	public override void Lower(Action onComplete = null) {
		if (isUp) {
			if (grabRoutine != null) {
				StopCoroutine (grabRoutine);
				grabRoutine = null;
			}
			isUp = false;
			// The target height is worked out at the moment of lowering, so a subclass can aim at
			// whatever lies under the claw.
			pickHeight = DetermineHeight ();
			// lowerDuration is passed as the third argument, which this class reads as a speed and
			// a subclass reads as a duration.
			grabRoutine = StartCoroutine (GrabRoutine (armObj.transform.position.y, pickHeight, lowerDuration, onComplete));
		}
	}

	public override void Raise(Action onComplete = null) {
		if (!isUp) {
			if (grabRoutine != null) {
				StopCoroutine (grabRoutine);
				grabRoutine = null;
			}
			isUp = true;
			grabRoutine = StartCoroutine (GrabRoutine (armObj.transform.position.y, maxHeight.position.y, raiseDuration, onComplete));
		}
	}

	/// <summary>
	/// The third argument is the speed in units per second; the height moves toward the target
	/// whatever its sign, so a positive or a negative lowerDuration both lower the arm.
	/// </summary>
	protected virtual IEnumerator GrabRoutine(float startValue, float targetValue, float speed, Action callback = null) {
		float currentValue = startValue;
		float delta = targetValue - currentValue;
		// Stops within 0.05 units of the target.
		while (Mathf.Abs (delta) > 0.05f) {
			Vector3 currentPosition = armObj.transform.position;
			currentPosition.y = currentValue;
			armObj.transform.position = currentPosition;
			// The position is written before each step, so the arm trails one step behind; the
			// snap below sets the exact target.
			currentValue = Mathf.MoveTowards (currentValue, targetValue, Mathf.Abs (speed) * Time.fixedDeltaTime);
			delta = targetValue - currentValue;
			yield return new WaitForFixedUpdate ();
		}

		Vector3 position = armObj.transform.position;
		position.y = targetValue;
		armObj.transform.position = position ;
		grabRoutine = null;
		if (callback != null) {
			callback ();
		}
	}
}
