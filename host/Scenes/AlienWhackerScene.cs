// Build index 4, the alien whacker machine.
using UnityEngine;

namespace Host
{
	static class AlienWhackerScene
	{
		public static void Build()
		{
		}
	}
}
