/*
 * Serializable grouping of a header row with the rows listed under it.
 */
using System.Collections.Generic;

[System.Serializable]
public class ShopGroup {
	public ShopRow headerRow;
	public List<ShopRow> rows;
}
