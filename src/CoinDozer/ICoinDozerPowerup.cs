namespace CoinDozer
{
	/// <summary>
	/// Told when a power-up button has been used, to apply its effect.
	/// </summary>
	public interface ICoinDozerPowerup
	{
		void OnUsePowerup(CoinDozerPowerup powerup);
	}
}
