// Stands in for the NoodlePermissionGranter plug-in: Android runtime permissions, answered from a
// state that a test can set (every permission granted by default); as on Android, the rationale
// shows after a refused request until the refusal is final. Requests and the settings redirect are
// printed.
using System.Collections.Generic;
using UnityEngine;

public static class NoodlePermissionGranter
{
	public enum NoodleAndroidPermission { WRITE_EXTERNAL_STORAGE }

	/// The permissions the player has not granted; empty unless a test adds some.
	public static readonly HashSet<NoodleAndroidPermission> Denied = new HashSet<NoodleAndroidPermission>();

	/// The permissions whose request the player refused, and those of them refused for good ("don't
	/// ask again"), which only a test adds.
	public static readonly HashSet<NoodleAndroidPermission> Refused = new HashSet<NoodleAndroidPermission>();
	public static readonly HashSet<NoodleAndroidPermission> RefusedForGood = new HashSet<NoodleAndroidPermission>();

	public static bool CheckPermission(NoodleAndroidPermission permission)
	{
		return !Denied.Contains(permission);
	}

	public static bool CanShowRationale(NoodleAndroidPermission permission)
	{
		return Refused.Contains(permission) && !RefusedForGood.Contains(permission);
	}

	public static void GrantPermission(NoodleAndroidPermission permission)
	{
		Debug.Log("[Permissions] the system asks the player for " + permission);
		if (Denied.Contains(permission)) Refused.Add(permission);
	}

	public static void RedirectToAppSettings()
	{
		Debug.Log("[Permissions] the app's settings screen opened");
	}
}
