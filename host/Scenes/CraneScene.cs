// Build index 2, the crane machine.
using UnityEngine;

namespace Host
{
	static class CraneScene
	{
		public static void Build()
		{
		}
	}
}
