using UnityEngine;

/// <summary>
/// Offers a continue at game over. It does not charge the cost: the game does, in
/// OnContinueSuccess. ContinueCount counts the continues taken since the last game over that was
/// declined.
/// </summary>
public class ContinueHandler : MonoBehaviour
{
    public GameObject continuePanel;
    public int continueCost = 5;

    private IContinue _delegate;
    private IContinuePanel _contPanelDelegate;
    private int continueCount;

    public IContinue Delegate
    {
        get { return _delegate; }
        set { _delegate = value; }
    }

    /// <summary>
    /// Set by the panel itself when it is enabled, so it is known once Show has activated it.
    /// </summary>
    public IContinuePanel ContPanelDelegate
    {
        get { return _contPanelDelegate; }
        set { _contPanelDelegate = value; }
    }

    public int ContinueCount
    {
        get { return continueCount; }
    }

    public void Show()
    {
        continuePanel.SetActive(true);

        if (_contPanelDelegate != null)
        {
            _contPanelDelegate.UpdateInfo();
        }
    }

    /// <summary>
    /// The player takes the continue. Without enough coins the offer stays open and the game is
    /// told, so it can show the warning.
    /// </summary>
    public void Continue()
    {
        if (Grid.coinManager.Coins < continueCost)
        {
            _delegate.OnContinueFailedNoCoins();
            return;
        }

        continuePanel.SetActive(false);
        continueCount++;
        _delegate.OnContinueSuccess(continueCost);
    }

    /// <summary>
    /// The player declines, which ends the game.
    /// </summary>
    public void Decline()
    {
        continuePanel.SetActive(false);
        continueCount = 0;
        _delegate.OnContinueFailed();
    }
}
