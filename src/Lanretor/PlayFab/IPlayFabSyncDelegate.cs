using System;

namespace Lanretor.PlayFab
{
	/// <summary>
	/// Decides a sync conflict, where the data changed both on this device and in the cloud. The
	/// answer may come later, once the player has chosen.
	/// </summary>
	public interface IPlayFabSyncDelegate
	{
		void ResolveConflict(PlayFabData localData, PlayFabData cloudData, Action<PlayFabSyncResolution> resolution);
	}
}
