// Build index 5, the hoop machine.
using UnityEngine;

namespace Host
{
	static class HoopHeroScene
	{
		public static void Build()
		{
		}
	}
}
