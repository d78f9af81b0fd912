using System;
using System.IO;
using Host;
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
