// The example that does the Unity player's part: it registers the scene builders, loads scene 0 and
// reads the player's commands from stdin until the input ends or the player quits.
using System;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			var session = new Session(Console.Out);
			session.Start();
			string line;
			while (!session.Quit && (line = Console.ReadLine()) != null)
				session.Run(line);
		}
	}
}
