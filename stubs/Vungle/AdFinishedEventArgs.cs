// Stands in for the Vungle plug-in's AdFinishedEventArgs: how the closed video ad was watched.
using System;

public class AdFinishedEventArgs : EventArgs
{
	public bool IsCompletedView { get; set; }
}
