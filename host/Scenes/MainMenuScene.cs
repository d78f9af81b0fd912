// Build index 1, the main menu: the machines to choose from, the coin panel and the menu's buttons.
using UnityEngine;

namespace Host
{
	static class MainMenuScene
	{
		public static void Build()
		{
		}
	}
}
