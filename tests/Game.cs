using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Host;
using PlayFab;
using PlayFab.ClientModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// One run of the game through the host, on a device of its own (a temporary GAME_DATA_DIR) and a
	/// cloud of its own unless one is shared; Do runs commands and returns what they printed.
	public sealed class Game
	{
		readonly StringWriter _out = new StringWriter();
		public readonly Session Session;
		public readonly string DataDir, CloudDir;

		public Game(string dataDir = null, string cloudDir = null)
		{
			DataDir = dataDir ?? NewDir();
			CloudDir = cloudDir ?? NewDir();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
			Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", CloudDir);
			Session = new Session(_out);
			Session.Start();
		}

		public static string NewDir()
		{
			var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// A run past the first start's welcome reward: the main menu with its coins.
		public static Game Started(string dataDir = null, string cloudDir = null)
		{
			var g = new Game(dataDir, cloudDir);
			g.Do("wait 6.5", "click WelcomeConfirmButton", "wait 6");
			return g;
		}

		/// Changes the save on the device between two runs.
		public static void EditSave(string dataDir, Action<PlayerData> edit)
		{
			var path = Path.Combine(dataDir, "save0.dat");
			var serializer = new DataContractSerializer(typeof(PlayerData));
			PlayerData data;
			using (var stream = File.OpenRead(path))
				data = (PlayerData)serializer.ReadObject(stream);
			edit(data);
			using (var stream = File.Create(path))
				serializer.WriteObject(stream, data);
		}

		/// The signed-in player's records in the cloud.
		public static Dictionary<string, UserDataRecord> Cloud()
		{
			Dictionary<string, UserDataRecord> data = null;
			PlayFabClientAPI.GetUserData(new GetUserDataRequest(), r => data = r.Data, e => { });
			return data;
		}

		public string Do(params string[] commands)
		{
			int start = _out.GetStringBuilder().Length;
			foreach (var c in commands)
				Session.Run(c);
			return _out.ToString().Substring(start);
		}

		public string Screen
		{
			get { return Session.Screen(); }
		}
	}
}
