// Build index 0, the preload scene: the `_holder` object with the persistent managers, and the
// persistent UI that later scenes reach.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
	static class PreloadScene
	{
		public static void Build()
		{
			var holder = Host.Build.Obj("_holder");
			holder.Add<Managers>();
			Host.Build.Obj("EventSystem").Add<EventSystem>();
			Session.ResetGrid();
		}
	}
}
