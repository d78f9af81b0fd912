namespace Lanretor.PlayFab
{
	/// <summary>
	/// The side that a sync conflict keeps.
	/// </summary>
	public enum PlayFabSyncResolution
	{
		KeepLocalAndOverwriteCloud,
		OverwriteLocalAndKeepCloud
	}
}
