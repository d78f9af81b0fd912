/*
 * Serializable pairing of a header name with the shop items listed under it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShopHeader {
	public string headerName;
	public List<ShopItem> items;
}
