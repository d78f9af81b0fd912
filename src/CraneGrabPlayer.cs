/*
 * Tracks which crane items sit inside the grab trigger. When a claw trip loses them, it plays a
 * drop sound and reports to a delegate. Trigger enter and exit maintain the grabbed list, and
 * DidBeginRoute and DidEndRoute bracket the trip through inTransit. UpdateCount reacts only while
 * inTransit is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class CraneGrabPlayer : MonoBehaviour {

	public List<CraneItem> grabbed;
	public AudioSource roll;
	public bool canPlayFail = false;
	public bool inTransit = false;
	public IPrizeCraneDrop prizeDropDelegate;

	void Start() {
		grabbed = new List<CraneItem> ();
		inTransit = false;
	}

	public void ClearContents() {
		grabbed.Clear ();
	}

	public List<CraneItem> Grabbed() {
		// Returns a copy, so the caller keeps its items after ClearContents empties the live list.
		return new List<CraneItem> (grabbed);
	}

	public bool HasGrabbed() {
		return grabbed.Count > 0;
	}

	public bool AllCoins() {
		// An empty grab counts as not all coins, so callers check HasGrabbed first to tell a miss
		// apart from a coin-only grab.
		if (grabbed.Count == 0) {
			return false;
		}
		foreach (var item in grabbed) {
			if (item.isPrize) {
				return false;
			}
		}
		return true;
	}

	void OnTriggerEnter(Collider collider) {
		CraneItem item = collider.GetComponent<CraneItem> ();
		if (item && !grabbed.Contains (item)) {
			grabbed.Add (item);
		}
	}

	void OnTriggerExit(Collider collider) {
		CraneItem item = collider.GetComponent<CraneItem> ();
		if (item && grabbed.Contains (item)) {
			grabbed.Remove (item);
			UpdateCount ();
		}
	}

	public void UpdateCount() {
		// Acts only while a trip is under way and the last item has just left the trigger.
		if (grabbed.Count == 0 && inTransit) {
			roll.Stop ();
			if (canPlayFail) {
				Grid.soundManager.PlaySingle (roll, "uc_drop", 1f);
			}
		}
	}

	public void DidBeginRoute() {
		inTransit = true;
		// An empty claw at route start means the grab missed, so the delegate is told at once.
		if (grabbed.Count > 0) {
		} else {
			if (canPlayFail) {
				Grid.soundManager.PlaySingle (roll, "uc_drop", 1f);
			}
			if (prizeDropDelegate != null) {
				prizeDropDelegate.NoMoreGrabbed ();
			}
		}
	}

	public void DidEndRoute() {
		inTransit = false;
		if (roll.isPlaying) {
			roll.Stop ();
		}
	}
}
