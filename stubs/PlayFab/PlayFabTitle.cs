// Stands in for the game's PlayFab title on the server: its players, the custom ids and Facebook
// accounts tied to them, and each player's user data. It is kept in one file under the folder named
// by GAME_CLOUD_DIR, read afresh on every call, so that two devices (two GAME_DATA_DIRs) reach the
// same players.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using PlayFab.ClientModels;

namespace PlayFab
{
	internal sealed class PlayFabTitle
	{
		public Dictionary<string, string> CustomIds = new Dictionary<string, string>();
		public Dictionary<string, string> FacebookIds = new Dictionary<string, string>();
		public Dictionary<string, PlayFabPlayer> Players = new Dictionary<string, PlayFabPlayer>();

		static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		static string FilePath
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR") ??
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game", "cloud");
				return Path.Combine(folder, "title.json");
			}
		}

		public static PlayFabTitle Load()
		{
			string path = FilePath;
			if (!File.Exists(path)) return new PlayFabTitle();
			return JsonSerializer.Deserialize<PlayFabTitle>(File.ReadAllText(path), s_Options);
		}

		public void Save()
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(this, s_Options));
		}

		/// A new player with an id like PlayFab's: 16 hex digits.
		public string CreatePlayer()
		{
			string playFabId = (Players.Count + 1).ToString("X16");
			Players[playFabId] = new PlayFabPlayer();
			return playFabId;
		}
	}

	internal sealed class PlayFabPlayer
	{
		/// Counts the updates of the player's data, as PlayFab's DataVersion does.
		public uint DataVersion;
		public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
	}
}
