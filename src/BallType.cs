/// <summary>
/// Names three ball kinds, Regular, Time and Prize, valued 0 to 2.
/// </summary>
public enum BallType
{
    Regular,
    Time,
    Prize,
}
