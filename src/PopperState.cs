/// <summary>
/// States of a popper; Returned is 0, the default of new fields.
/// </summary>
public enum PopperState
{
    Returned,
    Popped,
    Floating,
}
