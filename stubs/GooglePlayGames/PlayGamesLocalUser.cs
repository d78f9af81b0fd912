// Stands in for Google Play Games' PlayGamesLocalUser: the device's player, whose sign-in succeeds.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		private bool _authenticated;

		public string userName { get { return "Player"; } }
		public bool authenticated { get { return _authenticated; } }

		public void Authenticate(Action<bool> callback)
		{
			_authenticated = true;
			Debug.Log("[PlayGames] signed in as " + userName);
			callback(true);
		}
	}
}
