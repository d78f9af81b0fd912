/// <summary>
/// Picks the daily reward cell prefab: a normal CellItem or a CellItemLarge.
/// </summary>
public enum CellType
{
    Normal,
    Large,
}
