// Stands in for the UnityThreadHelper asset: the dispatcher that runs actions on the game's thread.
using UnityThreading;

public static class UnityThreadHelper
{
	private static readonly Dispatcher _dispatcher = new Dispatcher();

	public static Dispatcher Dispatcher { get { return _dispatcher; } }
}
