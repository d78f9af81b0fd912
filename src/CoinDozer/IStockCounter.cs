namespace CoinDozer
{
	/// <summary>
	/// Told when a StockCounter spends a unit and when one comes back.
	/// </summary>
	public interface IStockCounter
	{
		void OnUseStock();
		void OnRestock();
	}
}
