// Build index 7, the shop, loaded on top of the current scene.
using UnityEngine;

namespace Host
{
	static class ShopScene
	{
		public static void Build()
		{
		}
	}
}
