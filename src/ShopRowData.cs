/*
 * Asset holding the flat list of shop rows and the tab definitions.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class ShopRowData : ScriptableObject {
	public List<ShopRow> rowList;
	public List<ShopTab> tabs;
}
