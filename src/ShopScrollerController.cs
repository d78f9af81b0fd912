/*
 * Feeds an EnhancedScroller with the rows of the selected shop tab. Selecting a tab deselects the
 * others, flattens that tab's groups into one row list, drops promo rows whose promo has been
 * claimed, and reloads the scroller. The scroller then asks this delegate for the cell count, each
 * row's height and a cell view that matches the row type.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class ShopScrollerController : MonoBehaviour, IEnhancedScrollerDelegate {
    public ShopRowData shopRowData;
    /// <summary>
    /// Flat list of rows for the current tab; its indices are the scroller's data indices.
    /// </summary>
    private List<ShopRow> _data;

    public EnhancedScroller myScroller;
    public SpecialPromoHeaderCellView specialPromoHeaderPrefab;
    public ShopHeaderCellView shopHeaderCellViewPrefab;
    public ShopHorizontalGridCellView shopHorizontalGridCellViewPrefab;
    public ShopSingleItemCellView shopPowerupCellViewPrefab;
    public ShopSingleItemCellView shopPromoCellViewPrefab;
    public ShopSingleItemCellView shopMembershipPromoCellViewPrefab;
    public SpecialPromoCellView specialPromoCellViewPrefab;

	private int rowCount;

	public int selectedTab;
	public ShopGroupTab[] tabs;
	private List<ShopItem> _items;

    void Start () {
		myScroller.Delegate = this;
        _data = new List<ShopRow>();

		// -1 matches no tab, so SelectTab(0) is not skipped by its same-tab check.
		selectedTab = -1;
		SelectTab(0);
    }

	public void UpdatePromoAvailable() {
		RemoveClaimedPromos(_data);
		myScroller.ReloadData();
	}

	private void RemoveClaimedPromos(List<ShopRow> rows) {
		// Matching rows are gathered first and removed afterwards, so the list is not changed
		// while it is being walked.
		List<ShopRow> promoRows = rows.FindAll(delegate(ShopRow x) {
			return x.rowType == ShopRowType.ItemSingle &&
			x is SingleShopRow && ((SingleShopRow)x).singleRowType == SingleRowType.Promo;
		});

		foreach(SingleShopRow row in promoRows) {
			// Promo rows are cast to PromoShopItem. A claimed row is removed from this list only;
			// the tab's group data keeps it.
			PromoShopItem item = (PromoShopItem) row.item;
			if (Grid.rewardsManager.HasClaimedPromoType(item.promoType)) {
				rows.Remove(row);
			} 
		}
	}

    public int GetNumberOfCells(EnhancedScroller scroller) {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
		// Each row type has a fixed pixel height, and any other type falls back to the header
		// height of 100.
		switch(_data[dataIndex].rowType) {
			case ShopRowType.Header:
				return 100f;
			case ShopRowType.ItemGrid:
				return 400f;
			case ShopRowType.ItemSingle:
				return 120f;
			case ShopRowType.ItemBundle:
				return 640f;
			default:
				return 100f;
		}

    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
		switch(_data[dataIndex].rowType) {
			case ShopRowType.Header:
				 // A header named "Special Bundle" gets the special header prefab and is returned
				 // without SetData, so its text comes from the prefab.
				 if(((HeaderShopRow) _data[dataIndex]).headerName == "Special Bundle") {
					return scroller.GetCellView(specialPromoHeaderPrefab) as SpecialPromoHeaderCellView;
				}
				else {
					ShopHeaderCellView cellView = scroller.GetCellView(shopHeaderCellViewPrefab) as ShopHeaderCellView;
					cellView.SetData((HeaderShopRow)_data[dataIndex]);
					return cellView;
				}
			case ShopRowType.ItemGrid:
				GridShopRow gridRow = (GridShopRow) _data[dataIndex];
				ShopHorizontalGridCellView cell = (ShopHorizontalGridCellView)scroller.GetCellView(shopHorizontalGridCellViewPrefab);
				cell.SetData(gridRow);	
				return cell;
			case ShopRowType.ItemSingle:
				SingleShopRow shopRow = (SingleShopRow) _data[dataIndex];
				switch(shopRow.singleRowType) {
					case SingleRowType.Promo:
						PromoCellView promoCell = scroller.GetCellView(shopPromoCellViewPrefab) as PromoCellView;
						promoCell.SetData(shopRow);
						return promoCell;
					case SingleRowType.MembershipPromo:
						ShopSingleItemCellView memberPromoCell = scroller.GetCellView(shopMembershipPromoCellViewPrefab) as ShopSingleItemCellView;
						memberPromoCell.SetData(shopRow);
						return memberPromoCell;
					case SingleRowType.Powerup:
						PowerupCellView powerupCell = scroller.GetCellView(shopPowerupCellViewPrefab) as PowerupCellView;
						powerupCell.SetData(shopRow);
						return powerupCell;
						// Single rows of any other type get no cell view.
						default:
							return null;
				}
			case ShopRowType.ItemBundle:
				SpecialPromoCellView specCell = scroller.GetCellView(specialPromoCellViewPrefab) as SpecialPromoCellView;
				specCell.SetData ((SpecialPromoRow)_data[dataIndex]);
				return specCell; 
			default:
				return null;
		}
    }

	public void SelectTab(int index) {
		// Reselecting the current tab does nothing. The tabs array and shopRowData.tabs are
		// indexed in parallel.
		if(selectedTab != index) {
			for(int i = 0; i < tabs.Length; i ++) {
				if(i != index) {
					tabs[i].Deselect();
				}
			}

			tabs[index].Select();
			selectedTab = index;
			LoadGroupTab(shopRowData.tabs[index]);
		}
	}

	public void LoadGroupTab(ShopTab tab) {
		_data.Clear ();
		// Each group adds its header, when set, and then its rows. For example, two groups with a
		// header and three rows each give eight cells.
		foreach(ShopGroup group in tab.groups) {
			if(group.headerRow != null) {
				_data.Add(group.headerRow);
			}
			foreach(ShopRow shopRow in group.rows) {
				_data.Add(shopRow);
			}
		}

		// Promo filtering and the scroller reload run here, after the list is rebuilt.
		UpdatePromoAvailable();
	}
}
