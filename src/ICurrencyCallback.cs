/// <summary>
/// Told by the currency particles as each one lands (with the running amount) and when a burst has
/// finished; type is the reward key.
/// </summary>
public interface ICurrencyCallback
{
    void DidEarnCurrency(string type, float amount);
    void DidFinishEarn(string type);
}
