/*
 * Asset listing the menu items that the menu scroller filters and shows.
 */
using UnityEngine;
using System.Collections.Generic;
using PocketArcade.Menu;

[CreateAssetMenu]
public class MenuData : ScriptableObject {
    public List<MenuItem> menuItemList;
}
