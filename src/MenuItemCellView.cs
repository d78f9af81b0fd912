/*
 * Scroller cell showing one menu item's image, with its button enabled only for selectable items.
 * Pressing it forwards the stored item to the scene's GameMenu through a UnityEvent wired up in
 * Start.
 */
using EnhancedUI.EnhancedScroller;
using PocketArcade.Menu;
using UnityEngine;
using UnityEngine.UI;

public class MenuItemCellView : EnhancedScrollerCellView {
    public MenuItem.MenuItemEvent OnSelectMenuItem;
    
    private MenuItem menuItem;

    public Button itemButton;
    public Image itemImage;
    public Image blocker;

    public void Start() {
        // Assumes a GameMenu exists in the scene when the cell starts; each cell adds its own
        // listener.
        GameMenu targetMenu = FindObjectOfType<GameMenu>();
        OnSelectMenuItem.AddListener(targetMenu.OnSelectMenuItem);
    }

    public void SetItem(MenuItem item) {
        menuItem = item;
        itemImage.sprite = item.menuItemImage;
        itemButton.enabled = item.isSelectable;
    }

    public void SelectMenuItem() {
        if(OnSelectMenuItem != null) {
            OnSelectMenuItem.Invoke(menuItem);
        }
    }
}
