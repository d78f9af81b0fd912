namespace CoinDozer
{
	/// <summary>
	/// A moving part whose position in its back-and-forth cycle can be saved and restored.
	/// </summary>
	public interface ILerpTime
	{
		void SetInitialTime(float initTime);
		float GetLerpTime();
	}
}
