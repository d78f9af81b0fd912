// Build index 3, the coin pusher machine.
using UnityEngine;

namespace Host
{
	static class CoinPusherScene
	{
		public static void Build()
		{
		}
	}
}
