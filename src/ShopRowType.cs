/// <summary>
/// Kinds of shop row: a header, an item grid, single or bundle.
/// </summary>
public enum ShopRowType
{
    Header,
    ItemGrid,
    ItemSingle,
    ItemBundle,
}
