/*
 * Adds no members to CellItem and can be attached as its own component type.
 */
using UnityEngine;

public class CellItemLarge : CellItem {

	
}
