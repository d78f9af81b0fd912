/// <summary>
/// Hoop positions; movement patterns write them as digits, 0 for Left to 2 for Right.
/// </summary>
public enum Position
{
    Left,
    Center,
    Right,
}
