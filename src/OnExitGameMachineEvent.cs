/*
 * GameEvent with no fields; receivers distinguish it solely by type.
 */
using UnityEngine;

public class OnExitGameMachineEvent : GameEvent
{
}
