/// <summary>
/// Receives a Cooldown's progress while it counts and its end.
/// </summary>
public interface ICooldown
{
    void OnCooldownTimer(float percentage);
    void OnCooldownFinished();
}
