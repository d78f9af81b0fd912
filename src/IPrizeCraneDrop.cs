/// <summary>
/// Told by the grab detector when the claw no longer holds any prize.
/// </summary>
public interface IPrizeCraneDrop
{
    void NoMoreGrabbed();
}
