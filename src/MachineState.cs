/// <summary>
/// Three run states of a machine; Stopped is 0, the default value.
/// </summary>
public enum MachineState
{
    Stopped,
    Started,
    Paused,
}
