using System;
using Facebook.Unity;
using Lanretor.Util;

namespace Lanretor.Social
{
	/// <summary>
	/// The player's Facebook session: starts the SDK, logs in with read permissions and out, and
	/// tells listeners about both.
	/// </summary>
	public class FacebookManager : SingletonBehaviour<FacebookManager>
	{
		private static readonly string[] ReadPermissions = { "public_profile" };

		public event Action<FacebookManager, IResult> LoggedInWithReadPermissions;
		public event Action<FacebookManager> LoggedOut;

		public bool IsLoggedIn
		{
			get { return FB.IsLoggedIn; }
		}

		protected override void SingleAwake()
		{
			base.SingleAwake();

			FB.Init();
		}

		/// <summary>
		/// An error or a cancelled login goes to onError; a login goes to onSuccess and then to the
		/// LoggedInWithReadPermissions listeners.
		/// </summary>
		public void LogInWithReadPermissions(Action<FacebookManager, IResult> onSuccess, Action<FacebookManager, IResult> onError)
		{
			FB.LogInWithReadPermissions(ReadPermissions, result =>
			{
				if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
				{
					Print("Login " + (result.Cancelled ? "cancelled" : "failed: " + result.Error));
					if (onError != null)
					{
						onError(this, result);
					}
					return;
				}

				Print("Logged in as " + result.AccessToken.UserId);
				if (onSuccess != null)
				{
					onSuccess(this, result);
				}
				if (LoggedInWithReadPermissions != null)
				{
					LoggedInWithReadPermissions(this, result);
				}
			});
		}

		public void LogOut()
		{
			FB.LogOut();
			if (LoggedOut != null)
			{
				LoggedOut(this);
			}
		}
	}
}
