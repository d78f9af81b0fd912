// Stands in for the PlayFab SDK's error report (PlayFab.PlayFabError and the PlayFabErrorCode
// values that the stand-in server answers with).
namespace PlayFab
{
	public enum PlayFabErrorCode
	{
		Success,
		AccountNotFound,
		LinkedAccountAlreadyClaimed,
		InvalidFacebookToken,
		NotAuthenticated
	}

	public class PlayFabError
	{
		public PlayFabErrorCode Error;
		public string ErrorMessage;

		public string GenerateErrorReport()
		{
			return Error + ": " + ErrorMessage;
		}
	}
}
