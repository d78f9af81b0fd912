// The build settings: one builder per build index, as the Unity player's scene list.
using UnityEngine;

namespace Host
{
	static class Scenes
	{
		public static void Register()
		{
			Assets.Clear();
			Engine.RegisterScene(0, "Preload", PreloadScene.Build);
			Engine.RegisterScene(1, "_MainMenu", MainMenuScene.Build);
			Engine.RegisterScene(2, "CraneGame", CraneScene.Build);
			Engine.RegisterScene(3, "CoinPusher", CoinPusherScene.Build);
			Engine.RegisterScene(4, "AlienWhacker", AlienWhackerScene.Build);
			Engine.RegisterScene(5, "HoopHero", HoopHeroScene.Build);
			Engine.RegisterScene(7, "Shop", ShopScene.Build);
		}
	}
}
