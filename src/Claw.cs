/*
 * Base for crane claws: it holds shared scene references, timings and bound markers, and declares
 * the movement and grab steps as virtual methods that do nothing here, so each claw type supplies
 * its own. Shared behaviour is the light toggle, the magnet switch and a default pick height taken
 * from the lowest allowed point. Many steps take an optional completion callback so they can be
 * chained.
 */
using UnityEngine;
using DG.Tweening;

public class Claw : MonoBehaviour
{
	protected bool isOpen;

	[SerializeField]
	protected CranePhase phase;
	protected bool isUp = true;

	public GameObject lightObject;
	public CraneMagnet magnet;

	[SerializeField]
	protected float raiseDuration = 3.0f;
	[SerializeField]
	protected float lowerDuration = -3.0f;
	[SerializeField]
	protected float movingSpeed = 3.0f;
	[SerializeField]
	protected float fastMovingSpeed = 3.0f;

	public GameObject armObj;
	private System.Action lastCallback;
	protected float pickHeight;
	public Transform clawCenter;
	public Transform maxHeight;
	public Transform minHeight;

	// new props
	[SerializeField]
	protected Transform minBounds;
	[SerializeField]
	protected Transform maxBounds;
	[SerializeField]
	protected Transform dropMarker;
	[SerializeField]
	protected Transform startMarker;

	public GameObject targetObject;

	public virtual void AnimateZAxis()
	{
	}
	public virtual void AnimateXAxis()
	{
	}
	public virtual void StopMovement()
	{
	}
	public virtual void CloseClaw(System.Action onComplete = null)
	{
	}
	public virtual void OpenClaw(System.Action onComplete = null, bool useFast = false)
	{
	}
	public virtual void GoToDrop(System.Action onComplete = null)
	{
	}
	public virtual void ReturnToStart(System.Action onComplete = null, bool useFast = false)
	{
	}
	public virtual void Lower(System.Action onComplete = null)
	{
	}
	public virtual void Raise(System.Action onComplete = null)
	{
	}

	/// <summary>
	/// The default lowering target is the y of minHeight. Subclasses can override this to stop
	/// higher.
	/// </summary>
	protected virtual float DetermineHeight()
	{
		return minHeight.position.y;
	}

	public void ActivateLight(bool isOn)
	{
		lightObject.SetActive(isOn);
	}

	public virtual void ActivateRays(bool activate)
	{
	}

	public virtual void ActivateMagnet(bool enabled)
	{
		// Magnet data is cleared on every toggle, on or off, before the flag changes.
		magnet.ClearData();
		magnet.isOn = enabled;

		if (enabled)
		{
			magnet.particles.Play();
		}
		else
		{
			magnet.particles.Stop();
		}
	}
}
