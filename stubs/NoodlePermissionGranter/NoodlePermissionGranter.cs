// Stands in for the NoodlePermissionGranter plug-in: Android runtime permissions, answered from a
// state that a test can set (every permission granted by default). Requests and the settings
// redirect are printed.
using System.Collections.Generic;
using UnityEngine;

public static class NoodlePermissionGranter
{
	public enum NoodleAndroidPermission { WRITE_EXTERNAL_STORAGE }

	/// The permissions the player has not granted; empty unless a test adds some.
	public static readonly HashSet<NoodleAndroidPermission> Denied = new HashSet<NoodleAndroidPermission>();

	/// Whether the system would show its rationale for a permission request; false unless a test
	/// sets it.
	public static bool ShowsRationale;

	public static bool CheckPermission(NoodleAndroidPermission permission)
	{
		return !Denied.Contains(permission);
	}

	public static bool CanShowRationale(NoodleAndroidPermission permission)
	{
		return ShowsRationale;
	}

	public static void GrantPermission(NoodleAndroidPermission permission)
	{
		Debug.Log("[Permissions] the system asks the player for " + permission);
	}

	public static void RedirectToAppSettings()
	{
		Debug.Log("[Permissions] the app's settings screen opened");
	}
}
