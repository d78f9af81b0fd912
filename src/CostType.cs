/// <summary>
/// Hard costs are paid with real money through the store, soft costs with coins.
/// </summary>
public enum CostType
{
    Soft,
    Hard,
}
