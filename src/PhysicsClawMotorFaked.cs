/*
 * Adds the physical claw on top of the scripted arm. Hinge motors swing the fingers shut or open,
 * a downward ray chooses how far to lower, and a sphere cast highlights whatever prize or coin
 * lies beneath. Grab colliders forward trigger events here by index, and each index keeps its own
 * set of touching colliders. GrabRoutine is replaced by a duration-based, curve-eased lift that
 * tells the grab player its route has begun shortly after rising starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PhysicsClawMotorFaked : MovingClaw, ICollisionForwarder {
	public HingeJoint[] clawHinges;
	public float closeTargetVelocity = 500;
	public float closeForce = 2000;
	public float closeDuration = 1f;
	public float openTargetVelocity = 100;
	public float openForce = 200;
	public float openDuration = 1f;
	public float fastOpenDuration;
	public bool useLock = true;
	public float grabTriggerDuration = 1;
	public float breakForce = 200;
	public List<Collider> grabColliders;
	/// <summary>
	/// Holds one set per entry in grabColliders, aligned by index; it is built in Awake so it
	/// exists before Start wires up the forwarders.
	/// </summary>
	public List<HashSet<Collider>> colliderSets;
	public Transform rayStart;
	public GameObject magnetParent;
	FixedJoint magnetJoint;
	public Transform itemParent;
	public AnimationCurve upCurve, downCurve;
	[SerializeField]protected float grabOffset = 0.5f;
	public ParticleSystem pickUpParticle;
	public UFO ufo;
	public AudioSource grabAudio;
	public AudioSource magnetAudio;
	public AudioSource openAudio;
	public AudioSource laserAudio;

	public CraneGrabPlayer grabPlayer;

    public Coroutine highlightRoutine;
    public MeshRenderer previousObject;

	public override void ActivateMagnet(bool enabled) {
		if (enabled) {
			// The UFO tint shows the magnet state, red for on and green for off, and the magnet
			// hum loops while it is on.
			ufo.AnimateColor(Color.red, 0.1f);
			Grid.soundManager.PlaySingle (magnetAudio, "uc_magnet", 0.5f, true);
		} else {
			ufo.AnimateColor(Color.green, 0.2f);
			magnetAudio.Stop ();
		}
		base.ActivateMagnet (enabled);
	}
	public override void ActivateRays(bool isEnabled) {
		if (isEnabled) {
			pickUpParticle.Play ();
			Grid.soundManager.PlaySingle (laserAudio, "uc_laser", 0.5f, true);
		} else {
			pickUpParticle.Stop ();
			laserAudio.Stop ();
		}
	}

	void Awake() {
		colliderSets = new List<HashSet<Collider>> ();
		for (int i = 0; i < grabColliders.Count; i++) {
			colliderSets.Add (new HashSet<Collider> ());
		}
	}

	void Start() {
		foreach (Collider col in grabColliders) {
			CollisionForwarder forwarder = col.GetComponent<CollisionForwarder> ();
			// IndexOf returns the first match, so a collider listed twice would share one index.
			forwarder.index = grabColliders.IndexOf (col);
			forwarder.collisionDelegate = this;
		}
	}

	public void ReleaseGrab() {
		if (magnetJoint != null) {
			// The held body gets gravity back and leaves the claw's hierarchy for itemParent.
			magnetJoint.connectedBody.useGravity = true;
			magnetJoint.connectedBody.transform.SetParent (itemParent);
		}
	}

	public override void CloseClaw(Action onComplete = null) {
		// isOpen blocks repeat calls, so closing an already closed claw neither drives the hinges
		// nor calls onComplete.
		if (isOpen) {
			isOpen = false;
			StartCoroutine (CloseClawCoroutine (onComplete));
		}
	}

	protected IEnumerator CloseClawCoroutine(Action onComplete = null) {
		Grid.soundManager.PlaySingle (openAudio, "uc_claw_open");
		foreach(HingeJoint joint in clawHinges) {
			JointMotor motor = joint.motor;
			motor.targetVelocity = closeTargetVelocity;
			motor.force = closeForce;
			// JointMotor is a struct returned by value, so the edited copy must be written back
			// for the change to apply.
			joint.motor = motor;
			joint.useLimits = true;
		}
		// The callback fires after a fixed wait, not when the fingers actually stop.
		yield return new WaitForSeconds (closeDuration);

		if (onComplete != null) {
			onComplete ();
		}
	}

	public override void OpenClaw(Action onComplete = null, bool useFast = false) {
		if (!isOpen) {
			isOpen = true;
			if (useFast) {
				// fastOpenDuration has no default, so unless it is set in the inspector, a fast
				// open calls back as soon as the motors start.
				StartCoroutine (OpenClawCoroutine (onComplete, fastOpenDuration));
			} else {
				StartCoroutine (OpenClawCoroutine (onComplete, openDuration));
			}
		}
	}

	protected IEnumerator OpenClawCoroutine(Action onComplete, float openDuration) {
		// A half-second pause comes before the fingers begin to open.
		yield return new WaitForSeconds (0.5f);
		Grid.soundManager.PlaySingle (openAudio, "uc_claw_open");
		foreach(HingeJoint joint in clawHinges) {
			JointMotor motor = joint.motor;
			motor.targetVelocity = openTargetVelocity;
			motor.force = openForce;
			joint.motor = motor;
			joint.useLimits = true;
		}
		// The item is released through the joint before the joint is destroyed, while the joint
		// can still reach the connected body.
		ReleaseGrab ();
		if(magnetJoint != null) {
			Destroy (magnetJoint);
		}
		yield return new WaitForSeconds (openDuration);
		if (onComplete != null) {
			onComplete ();
		}
	}

	protected override IEnumerator GrabRoutine(float startValue, float targetValue, float duration, Action callback) {
		Grid.soundManager.PlaySingle (grabAudio, "uc_claw_grab", 1f, true);
		bool hasTriggered = false;
		// The direction picks the easing curve and decides whether the route start is reported.
		bool isGoingUp = startValue < targetValue;
		float waitTime = grabTriggerDuration;
		float currentValue = startValue;
		Vector3 startVector = armObj.transform.position;
		startVector.y = startValue;
		Vector3 endVector = armObj.transform.position;
		endVector.y = targetValue;
		// Here the third argument is a duration. Duration 2 adds 0.01 progress per 0.02 s step,
		// about 100 steps. Zero makes speedMult infinite, so the loop ends after one step.
		float speedMult = (1f / duration); 
		float progress = 0;
		while (progress <= 1) {
			float smoothedProgress;
			if (isGoingUp) {
				smoothedProgress = upCurve.Evaluate (progress);
			} else {
				smoothedProgress = downCurve.Evaluate (progress);
			}
			armObj.transform.position  = Vector3.Lerp (startVector, endVector, smoothedProgress);
			waitTime -= Time.fixedDeltaTime;
			if (isGoingUp) {
				// Reported once, after grabTriggerDuration seconds of lifting; lowering never
				// reports.
				if (waitTime < 0 && !hasTriggered) {
					hasTriggered = true;
					grabPlayer.DidBeginRoute ();
				}
			}
			yield return new WaitForFixedUpdate ();
			progress += speedMult * Time.fixedDeltaTime;
		}

		Vector3 position = armObj.transform.position;
		position.y = targetValue;
		armObj.transform.position = position ;
		grabAudio.Stop ();
		grabRoutine = null;
		if (callback != null) {
			callback ();
		}
	}

	protected override float DetermineHeight() {
		RaycastHit rayHit;
		Ray ray = new Ray (rayStart.position, Vector3.down);
		float baseHeight = base.DetermineHeight ();
		if (Physics.Raycast (ray, out rayHit, 100, LayerMask.GetMask("Prize"))) {
			// A floor hit means nothing to grab under the claw, so the base height is kept.
			if (rayHit.collider.tag == "CraneFloor") {
				Debug.DrawRay(ray.origin, ray.direction * 1000, Color.red, 5);
				return baseHeight;
			}
			Debug.DrawRay(ray.origin, ray.direction * rayHit.distance, Color.blue, 10);
			// Otherwise the claw stops grabOffset above the hit point but never below the base
			// height; for example, base 1, a hit at 0.8 and offset 0.5 give 1.3.
			return Mathf.Max (baseHeight, rayHit.point.y + grabOffset);
		}
		// A miss within 100 units falls back to the base height.
		return base.DetermineHeight ();
	}

	public void OnColliderTriggerEnter(CollisionPair pair) {
		// pair.index selects the set, and the HashSet ignores a collider that enters twice.
		colliderSets [pair.index].Add (pair.target);
	}

	public void OnColliderTriggerExit(CollisionPair pair) {
		colliderSets [pair.index].Remove (pair.target);
	}

	public void OnColliderTriggerStay(CollisionPair pair) {
		
	}

    public void Highlight(MeshRenderer renderer) {
        if (renderer != null) {
            // Renderer.materials hands back this renderer's own material instances, so only this
            // object's look changes.
            foreach (var material in renderer.materials) {
                material.EnableKeyword("_EMISSION");
                material.SetColor("_EmissionColor", Color.blue);
            }
        }
    }

    public void RemoveHighlight(MeshRenderer renderer) {
        if (renderer != null) {
            foreach (var material in renderer.materials) {
                material.DisableKeyword("_EMISSION");
                material.SetColor("_EmissionColor", Color.black);
            }
        }
    }

    public IEnumerator Highlight()
    {
        while (true)
        {
            var ray = new Ray(rayStart.position, Vector3.down);
            RaycastHit rayhit;
            if (Physics.SphereCast(ray, 0.5f, out rayhit, 100, LayerMask.GetMask("Prize", "Coin")))
            {
                var currentRenderer = rayhit.collider.gameObject.GetComponent<MeshRenderer>();
                // The old object is cleared and the new one lit only when the hit object changes,
                // not on every frame.
                if (previousObject != currentRenderer)
                {
                    RemoveHighlight(previousObject);
                    previousObject = null;

                    previousObject = currentRenderer;
                    Highlight(previousObject);
                }
            }
            else
            {
                // When nothing lies under the claw, any current highlight is removed.
                RemoveHighlight(previousObject);
                previousObject = null;
            }

            yield return null;
        }
    }

    public virtual void EnableHighlight(bool enabled) {
        if (enabled)
        {
            // The null check keeps at most one highlight loop running.
            if (highlightRoutine == null)
            {
                highlightRoutine = StartCoroutine(Highlight());
            }
        }
        else
        {
            if (highlightRoutine != null)
            {
                StopCoroutine(highlightRoutine);
            }
            highlightRoutine = null;

            // Turning highlighting off also clears the last lit object, so none stays blue.
            RemoveHighlight(previousObject);
            previousObject = null;
        }
    }
}
