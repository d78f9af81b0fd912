/*
 * Declares one call, SpawnPrize, which takes the number of prizes as qty.
 */
namespace CoinDozer
{
	public interface IPrizeManager
	{
		void SpawnPrize(int qty);
	}
}
