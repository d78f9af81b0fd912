namespace Lanretor.Monetization
{
	/// <summary>
	/// The outcome of checking a purchase's receipt.
	/// </summary>
	public enum ValidationResult
	{
		Valid,
		Invalid
	}
}
