// Stands in for the Vungle plug-in's static API. An ad is there unless a test says otherwise:
// playing it raises its start, then its finish (the close) as a completed view unless a test has
// the player close it early, and then reports the next ad as playable. Every call is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Vungle
{
	public static event Action<bool> adPlayableEvent;
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	/// Whether the network has a video ad ready; true unless a test sets it to false.
	public static bool AdAvailable = true;

	/// Whether the player watches a video to the end; true unless a test sets it to false.
	public static bool WatchedToTheEnd = true;

	/// Forgets the subscribers and makes an ad available again, as a new start of the app does; for
	/// a test that starts the game again in the same process.
	public static void Reset()
	{
		adPlayableEvent = null;
		onAdStartedEvent = null;
		onAdFinishedEvent = null;
		AdAvailable = true;
		WatchedToTheEnd = true;
	}

	/// The network reports on its own whether an ad is ready, as it does when its cache changes; for
	/// a test.
	public static void ReportPlayable(bool isAdAvailable)
	{
		if (adPlayableEvent != null) adPlayableEvent(isAdAvailable);
	}

	public static void init(string androidAppId, string iosAppId, string winAppId)
	{
		Debug.Log("[Vungle] init " + androidAppId);
	}

	public static void onPause()
	{
		Debug.Log("[Vungle] onPause");
	}

	public static void onResume()
	{
		Debug.Log("[Vungle] onResume");
	}

	public static bool isAdvertAvailable()
	{
		return AdAvailable;
	}

	public static void playAdWithOptions(Dictionary<string, object> options)
	{
		Debug.Log("[Vungle] playing a video ad");
		if (onAdStartedEvent != null) onAdStartedEvent();
		Debug.Log(WatchedToTheEnd ? "[Vungle] the video ad was watched to the end and closed" : "[Vungle] the video ad was closed before the end");
		if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = WatchedToTheEnd });
		if (AdAvailable && adPlayableEvent != null) adPlayableEvent(true);
	}
}
