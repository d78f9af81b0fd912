/*
 * Feeds the active menu items into an EnhancedScroller as one full-width cell each, using a
 * separate cell prefab for the shop. It tracks the data index the scroller last settled on. The
 * left and right buttons step from that index with wraparound and stay locked until the jump
 * finishes. On menu start it jumps toward the machine the game manager last loaded.
 */
using System.Collections;
using System.Collections.Generic;
using PocketArcade.Menu;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;
using UnityEngine.UI;
using System;

public class MenuScrollerController : MonoBehaviour, IEnhancedScrollerDelegate {
    public MenuItemCellView menuCellViewPrefab;
    public MenuItemCellView menuShopCellViewPrefab;
    public EnhancedScroller scroller;

    public RectTransform scollerCanvas;
    public RectTransform scrollerContainer;

    public Button leftButton;
    public Button rightButton;

    public MenuData _data;
    private List<MenuItem> menuItemList;
    private int menuItemCount;

    public GameMenu.MenuScrollEvent OnMenuScroll;

    private int currentDataIndex;

    private int menuIndexOffset = 2;

    private void Awake() {
        // Stretches the scroller to fill its parent rect exactly.
        RectTransform scrollerRT = scroller.GetComponent<RectTransform>();
        scrollerRT.anchorMin = Vector2.zero;
        scrollerRT.anchorMax = Vector2.one;
        scrollerRT.sizeDelta = Vector2.zero;
    }

    private void Start() {
        scroller.Delegate = this;
        scroller.scrollerSnapped = DidSnap;

        menuItemList = new List<MenuItem>(_data.menuItemList);
        // Inactive items are dropped from a copy, so the asset's list stays intact and every index
        // here refers to the filtered list.
        menuItemList.RemoveAll(x => !x.isActive);
        menuItemCount = menuItemList.Count;
        // The delegate is set before reloading because the scroller asks it for counts and cells.
        scroller.ReloadData();        
    }

    #region EnhancedScroller Handlers

    public int GetNumberOfCells(EnhancedScroller scroller) {
        return menuItemCount;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
        // Every cell is as wide as the container, so one item fills the view at a time.
        return scrollerContainer.rect.width;
    }

    public void DidSnap(EnhancedScroller scroller, int cellIndex, int dataIndex) {
        currentDataIndex = dataIndex;
    }

    public void ScrollToLastMachine() {
        // The enum value minus 2, clamped at 0: a value of 5 jumps to index 3, and values 0 to 2
        // go to index 0.
        int index = (int) Grid.gameManager.LoadedMenuItem - menuIndexOffset;
        index = Mathf.Max(0, index);

        StartCoroutine(ScrollRoutine(index));
    }

    private IEnumerator ScrollRoutine(int menuIndex) {
        // Defers the jump by a yield so it runs after this frame's Start calls, including the one
        // that loads the scroller data.
        yield return new WaitForSeconds(0f);

        scroller.JumpToDataIndex(menuIndex, onComplete: () => {
            DidSnap(scroller, menuIndex, menuIndex);
        });
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
        MenuItem item = menuItemList[dataIndex];

        switch (item.gameType) {
            case GameScene.Shop: {
                    MenuItemCellView cellView = scroller.GetCellView(menuShopCellViewPrefab) as MenuItemCellView;
                    cellView.SetItem(item);
                    return cellView;
                }
            default: {
                    MenuItemCellView cellView = scroller.GetCellView(menuCellViewPrefab) as MenuItemCellView;
                    cellView.SetItem(item);
                    return cellView;
                }
        }
    }

    #endregion

    #region EnhancedScroller Event Handlers

    public void MoveLeft(Button button) {
        // Adding menuItemCount keeps the result non-negative: from index 0 with 5 items, (0 - 1 +
        // 5) % 5 = 4. An empty list divides by zero.
        int index = (currentDataIndex - 1 + menuItemCount) % menuItemCount;
        ScrollToNextIndex(index);
    }

    public void MoveRight(Button button) {
        int index = (currentDataIndex + 1) % menuItemCount;
        ScrollToNextIndex(index);
    }

    #endregion

    private void ScrollToNextIndex(int index) {
        if(OnMenuScroll != null) OnMenuScroll.Invoke();

        // Both buttons stay locked until the completion callback, so taps cannot start a second
        // jump mid-tween.
        leftButton.interactable = false;
        rightButton.interactable = false;

        // Snapping is off during the tween and restored afterwards, and DidSnap is called by hand
        // to record the new index.
        scroller.snapping = false;
        scroller.JumpToDataIndex(index, tweenType: EnhancedScroller.TweenType.spring, tweenTime: 0.1f, onComplete: () => {
            leftButton.interactable = true;
            rightButton.interactable = true;

            scroller.snapping = true;
            DidSnap(scroller, index, index);
        });
    }
}
