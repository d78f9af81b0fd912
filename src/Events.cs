using UnityEngine;

/// <summary>
/// Holds no logic.
/// </summary>
public class Events : MonoBehaviour {
}

/// <summary>
/// An event is something that "happens" in the game, and generally something about which we'd prefer the system to be
/// notified by custom events rather than direct method calls.
/// It's done this way so there's a single place (it's hard to find all the calls to a specific method, right?) that
/// will respond to key events.
/// 
/// Examples of events you might want include the start and end of a scene, or the start and end of a level within a scene, 
/// the start and end of gameplay on a per-level basis, when any powerup is acquired or earned, when a Game starts and experiences
/// various phases, and so on.
/// 
/// The only hard and fast rule to events is that you design them carefully (Hint: an event should never have a function on it) and
/// that all the events have exactly one argument: an object reference.
/// 
/// Event Hygene is Important: don't ever send an event that you don't need to. This will bog down the whole system. Think carefully
/// about which events should be transmitted using the event system, and which should be done with direct function calls.
/// </summary>
public class GameEvent
{
    //..........
    // Add anything here that the general any GameEvent object might need to carry.
    //..........
}
