// Stands in for the Facebook SDK for Unity (Facebook.Unity): FB.Init, login with read permissions,
// logout, the access token and the results handed to callbacks. Login succeeds at once with the
// user id that FacebookStandIn names; the session is kept in the device's storage
// (Application.persistentDataPath), as the SDK keeps its token, so Init after a restart finds it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public class AccessToken
	{
		internal AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null)
		{
			string userId = File.Exists(SessionPath) ? File.ReadAllText(SessionPath).Trim() : null;
			AccessToken.CurrentAccessToken = string.IsNullOrEmpty(userId) ? null :
				new AccessToken(FacebookStandIn.TokenOf(userId), userId);
			IsInitialized = true;
			Debug.Log("[Facebook] Init" + (IsLoggedIn ? ", logged in as " + userId : ""));
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>
		/// Unlike the Facebook SDK, which opens Facebook's login screen and answers later, this
		/// ignores the permissions and calls back before it returns.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			StandInLoginResult result;
			if (FacebookStandIn.NextLoginCancelled)
			{
				result = new StandInLoginResult(null, null, true);
			}
			else if (FacebookStandIn.NextLoginError != null)
			{
				result = new StandInLoginResult(null, FacebookStandIn.NextLoginError, false);
			}
			else
			{
				string userId = FacebookStandIn.UserId;
				AccessToken.CurrentAccessToken = new AccessToken(FacebookStandIn.TokenOf(userId), userId);
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(SessionPath, userId);
				result = new StandInLoginResult(AccessToken.CurrentAccessToken, null, false);
			}
			FacebookStandIn.LoginDone();
			Debug.Log("[Facebook] Login " + (result.Cancelled ? "cancelled" : result.Error != null ? "failed: " + result.Error : "as " + FacebookStandIn.UserId));
			if (callback != null) callback(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			File.Delete(SessionPath);
			Debug.Log("[Facebook] Logout");
		}

		static string SessionPath { get { return Path.Combine(Application.persistentDataPath, "facebook_session"); } }
	}

	internal sealed class StandInLoginResult : ILoginResult
	{
		internal StandInLoginResult(AccessToken token, string error, bool cancelled)
		{
			AccessToken = token;
			Error = error;
			Cancelled = cancelled;
		}

		public AccessToken AccessToken { get; private set; }
		public string Error { get; private set; }
		public bool Cancelled { get; private set; }
	}
}
