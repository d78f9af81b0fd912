// Stands in for the PlayFab client SDK's request and result models (PlayFab.ClientModels) of the
// calls that the maker's PlayFab library makes: logins by custom id and by Facebook, the Facebook
// link, and the player's user data with each record's value and last-updated time.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class LoginWithCustomIDRequest
	{
		public string CustomId;
		public bool? CreateAccount;
	}

	public class LoginWithFacebookRequest
	{
		public string AccessToken;
		public bool? CreateAccount;
	}

	public class LoginResult
	{
		public string PlayFabId;
		public bool NewlyCreated;
	}

	public class LinkFacebookAccountRequest
	{
		public string AccessToken;
	}

	public class LinkFacebookAccountResult
	{
	}

	public class GetUserDataRequest
	{
	}

	public class GetUserDataResult
	{
		public Dictionary<string, UserDataRecord> Data;
		public uint DataVersion;
	}

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
	}

	public class UpdateUserDataResult
	{
		public uint DataVersion;
	}

	public class UserDataRecord
	{
		public DateTime LastUpdated;
		public string Value;
	}
}
