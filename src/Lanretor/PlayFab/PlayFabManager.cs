using System;
using UnityEngine;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using Lanretor.Social;
using Lanretor.Util;

namespace Lanretor.PlayFab
{
	/// <summary>
	/// Signs the device in to PlayFab. It starts with the device's id; when the player is logged in
	/// to Facebook it then signs in as the PlayFab player of that Facebook account, or ties the
	/// account to the device's player when the account has none yet, so the same Facebook account
	/// reaches the same PlayFab player from any device.
	/// </summary>
	public class PlayFabManager : SingletonBehaviour<PlayFabManager>
	{
		/// <summary>
		/// The signed-in player's PlayFab id; null until sign-in succeeds.
		/// </summary>
		public string PlayFabId { get; private set; }

		public bool IsLoggedIn
		{
			get { return PlayFabId != null; }
		}

		/// <summary>
		/// Raised when the player is signed in, and again when Facebook changes who that is.
		/// </summary>
		public event Action<PlayFabManager> LoggedIn;

		void Start()
		{
			LoginWithCustomIDRequest request = new LoginWithCustomIDRequest();
			request.CustomId = SystemInfo.deviceUniqueIdentifier;
			request.CreateAccount = true;
			PlayFabClientAPI.LoginWithCustomID(request, OnDeviceLogin, OnError);

			SingletonBehaviour<FacebookManager>.Instance.LoggedInWithReadPermissions += OnFacebookLogin;
		}

		private void OnDeviceLogin(global::PlayFab.ClientModels.LoginResult result)
		{
			PlayFabId = result.PlayFabId;
			Print("Signed in with the device: " + PlayFabId + (result.NewlyCreated ? " (new player)" : ""));

			if (SingletonBehaviour<FacebookManager>.Instance.IsLoggedIn)
			{
				LogInWithFacebook();
			}
			else
			{
				RaiseLoggedIn();
			}
		}

		private void OnFacebookLogin(FacebookManager facebookManager, IResult result)
		{
			LogInWithFacebook();
		}

		private void LogInWithFacebook()
		{
			string accessToken = AccessToken.CurrentAccessToken.TokenString;

			LoginWithFacebookRequest request = new LoginWithFacebookRequest();
			request.AccessToken = accessToken;
			request.CreateAccount = false;
			PlayFabClientAPI.LoginWithFacebook(request, OnFacebookPlayerLogin, error =>
			{
				if (error.Error == PlayFabErrorCode.AccountNotFound)
				{
					LinkFacebookAccount(accessToken);
				}
				else
				{
					OnError(error);
				}
			});
		}

		private void OnFacebookPlayerLogin(global::PlayFab.ClientModels.LoginResult result)
		{
			PlayFabId = result.PlayFabId;
			Print("Signed in with Facebook: " + PlayFabId);
			RaiseLoggedIn();
		}

		private void LinkFacebookAccount(string accessToken)
		{
			LinkFacebookAccountRequest request = new LinkFacebookAccountRequest();
			request.AccessToken = accessToken;
			PlayFabClientAPI.LinkFacebookAccount(request, result =>
			{
				Print("Facebook account linked to " + PlayFabId);
				RaiseLoggedIn();
			}, OnError);
		}

		private void RaiseLoggedIn()
		{
			if (LoggedIn != null)
			{
				LoggedIn(this);
			}
		}

		private void OnError(PlayFabError error)
		{
			Print("PlayFab error: " + error.GenerateErrorReport());
		}
	}
}
