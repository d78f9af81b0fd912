// Stands in for the Facebook account behind the SDK stand-in (FB.cs): the user who logs in, the
// calls a test makes to have the next login fail or be cancelled, and the token check that
// the PlayFab stand-in makes as PlayFab's server asks Facebook whose a token is.
namespace Facebook.Unity
{
	public static class FacebookStandIn
	{
		const string TokenPrefix = "stand-in-token-";

		/// The Facebook user that a login signs in as: the same on every device, so that two devices
		/// reach the same account.
		internal const string UserId = "100000000000001";

		internal static string NextLoginError { get; private set; }
		internal static bool NextLoginCancelled { get; private set; }

		/// The next login fails with this error.
		public static void FailNextLogin(string error)
		{
			NextLoginError = error;
			NextLoginCancelled = false;
		}

		/// The next login is cancelled by the player.
		public static void CancelNextLogin()
		{
			NextLoginError = null;
			NextLoginCancelled = true;
		}

		/// A login took place: the ones after it succeed again.
		internal static void LoginDone()
		{
			NextLoginError = null;
			NextLoginCancelled = false;
		}

		internal static string TokenOf(string userId)
		{
			return TokenPrefix + userId;
		}

		/// The user a token was issued to, or null when it is not a token of this stand-in.
		internal static string UserIdOfToken(string token)
		{
			if (token == null || !token.StartsWith(TokenPrefix)) return null;
			return token.Substring(TokenPrefix.Length);
		}
	}
}
