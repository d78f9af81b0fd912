/// <summary>
/// The steps of one crane round, in the order they run.
/// </summary>
public enum CranePhase
{
    Idle,
    MoveZ,
    MoveX,
    Open,
    Down,
    Grab,
    Up,
    ToDrop,
    Release,
    ToStart,
}
