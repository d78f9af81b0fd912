// Stands in for the UnityThreadHelper asset's UnityThreading.Dispatcher. Everything here runs on the
// game's one thread, so an action dispatched to it runs at once.
using System;

namespace UnityThreading
{
	public class Dispatcher
	{
		public void Dispatch(Action action)
		{
			action();
		}
	}
}
