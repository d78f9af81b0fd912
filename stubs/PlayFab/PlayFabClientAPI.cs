// Stands in for the PlayFab client SDK's API (PlayFab.PlayFabClientAPI): the calls that the maker's
// PlayFab library makes, answered at once by the stand-in title (PlayFabTitle). A login by custom id
// makes or finds a player; a login or link with a Facebook account finds or ties the player of that
// account; user data get and update read and write the logged-in player's records.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using PlayFab.ClientModels;

namespace PlayFab
{
	public static class PlayFabClientAPI
	{
		/// The player this client is logged in as; null until a login succeeds.
		static string s_PlayFabId;

		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabTitle title = PlayFabTitle.Load();
			LogIn(title, title.CustomIds, request.CustomId, request.CreateAccount, resultCallback, errorCallback);
		}

		public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			string facebookId = FacebookStandIn.UserIdOfToken(request.AccessToken);
			if (facebookId == null)
			{
				Fail(errorCallback, PlayFabErrorCode.InvalidFacebookToken, "Invalid Facebook token");
				return;
			}
			PlayFabTitle title = PlayFabTitle.Load();
			LogIn(title, title.FacebookIds, facebookId, request.CreateAccount, resultCallback, errorCallback);
		}

		public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (s_PlayFabId == null)
			{
				Fail(errorCallback, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
				return;
			}
			string facebookId = FacebookStandIn.UserIdOfToken(request.AccessToken);
			if (facebookId == null)
			{
				Fail(errorCallback, PlayFabErrorCode.InvalidFacebookToken, "Invalid Facebook token");
				return;
			}
			PlayFabTitle title = PlayFabTitle.Load();
			string owner;
			if (title.FacebookIds.TryGetValue(facebookId, out owner) && owner != s_PlayFabId)
			{
				Fail(errorCallback, PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This Facebook account is already linked to another player");
				return;
			}
			title.FacebookIds[facebookId] = s_PlayFabId;
			title.Save();
			resultCallback(new LinkFacebookAccountResult());
		}

		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (s_PlayFabId == null)
			{
				Fail(errorCallback, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
				return;
			}
			PlayFabPlayer player = PlayFabTitle.Load().Players[s_PlayFabId];
			resultCallback(new GetUserDataResult { Data = player.Data, DataVersion = player.DataVersion });
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (s_PlayFabId == null)
			{
				Fail(errorCallback, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
				return;
			}
			PlayFabTitle title = PlayFabTitle.Load();
			PlayFabPlayer player = title.Players[s_PlayFabId];
			DateTime now = DateTime.UtcNow;
			foreach (KeyValuePair<string, string> entry in request.Data)
			{
				player.Data[entry.Key] = new UserDataRecord { Value = entry.Value, LastUpdated = now };
			}
			player.DataVersion++;
			title.Save();
			resultCallback(new UpdateUserDataResult { DataVersion = player.DataVersion });
		}

		/// Logs in as the player tied to the id, making the player first where asked to.
		static void LogIn(PlayFabTitle title, Dictionary<string, string> ids, string id, bool? createAccount, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			string playFabId;
			bool created = false;
			if (!ids.TryGetValue(id, out playFabId))
			{
				if (createAccount != true)
				{
					Fail(errorCallback, PlayFabErrorCode.AccountNotFound, "User not found");
					return;
				}
				playFabId = title.CreatePlayer();
				ids[id] = playFabId;
				title.Save();
				created = true;
			}
			s_PlayFabId = playFabId;
			resultCallback(new LoginResult { PlayFabId = playFabId, NewlyCreated = created });
		}

		static void Fail(Action<PlayFabError> errorCallback, PlayFabErrorCode code, string message)
		{
			errorCallback(new PlayFabError { Error = code, ErrorMessage = message });
		}
	}
}
