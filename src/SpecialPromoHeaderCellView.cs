/*
 * Header cell that shows a row's header name; its language hook does nothing.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class SpecialPromoHeaderCellView : EnhancedScrollerCellView {

	public Text headerText;

	public void SetData (HeaderShopRow rowData) {
		headerText.text = rowData.headerName;
		ChangeLanguage();	
	}
	
	private void ChangeLanguage() {
	}
}
