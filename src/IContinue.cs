/// <summary>
/// The game a ContinueHandler reports the player's choice to.
/// </summary>
public interface IContinue
{
    void OnContinueSuccess(int continueCost);
    void OnContinueFailed();
    void OnContinueFailedNoCoins();
}
