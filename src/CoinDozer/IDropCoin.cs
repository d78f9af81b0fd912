namespace CoinDozer
{
	/// <summary>
	/// Asked by the machine before each coin drop and told after it.
	/// </summary>
	public interface IDropCoin
	{
		bool CanDropCoin();
		void DidDropCoin();
	}
}
