/*
 * Serializable tab made of an ordered list of shop groups.
 */
using System.Collections.Generic;

[System.Serializable]
public class ShopTab {
	public List<ShopGroup> groups;
}
