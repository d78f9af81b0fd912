/*
 * Counts cooldownTime down each frame and reports progress to cooldownDelegate: with cooldownTime
 * 2 and 1.5 left, it reports 0.25.
 */
using UnityEngine;

public class Cooldown : MonoBehaviour
{
	public ICooldown cooldownDelegate;
	public float cooldownTime = 2.0f;
	
	private float cooldownTimer;
	private float cooldownPercent;
	private bool isOnCooldown;
	
	private void Update () {
		if (!isOnCooldown) {
			return;
		}
		
		// Completion is detected on the frame after the timer reaches zero, so the last progress
		// value can go slightly past 1; a cooldownTime of 0 finishes on the first frame without
		// dividing.
		if (cooldownTimer <= 0.0f) {
			FinishCooldown();
			return;
		}
		
		cooldownTimer -= Time.deltaTime;
		cooldownPercent = (cooldownTime - cooldownTimer) / cooldownTime;
		
		if (cooldownDelegate != null) {
			cooldownDelegate.OnCooldownTimer(cooldownPercent);
		}
	}
	
	public void StartCooldown () {
		cooldownTimer = cooldownTime;
		isOnCooldown = true;
	}
	
	public bool IsOnCooldown {
		get {
			return isOnCooldown;
		}
	}
	
	public void FinishCooldown () {
		isOnCooldown = false;
		if (cooldownDelegate != null) {
			cooldownDelegate.OnCooldownTimer(100.0f);
			cooldownDelegate.OnCooldownFinished();
		}
	}
}
