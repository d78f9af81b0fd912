/*
 * Scroller cell for a section header. SetData writes the row's header name, then replaces it with
 * localized text when it equals one of five known English headers.
 */
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class ShopHeaderCellView : EnhancedScrollerCellView {
	public Text headerText;

	public void SetData(HeaderShopRow rowData) {
		headerText.text = rowData.headerName;
		ChangeLanguage();
	}
	private void ChangeLanguage()
	{
		// All five strings are looked up on every call, though at most one is used.
		string free = Grid.languageController.GetText("shop_header_get_free_coins");
		string uc = Grid.languageController.GetText("uc_name");
		string cp = Grid.languageController.GetText("cp_name");
		string aw = Grid.languageController.GetText("aw_name");
		string hh = Grid.languageController.GetText("hh_name");

		// Matching is exact and case-sensitive. The Coin Pusher header must read "Mayan Coin
		// Pusher" to be translated.
		if (headerText.text.ToString() == "Get FREE Coins")
		{
			headerText.text = free;
		}
		else if (headerText.text.ToString() == "UFO Catcher")
		{
			headerText.text = uc;
		}
		else if (headerText.text.ToString() == "Mayan Coin Pusher")
		{
			headerText.text = cp;
		}
		else if (headerText.text.ToString() == "Alien Whacker")
		{
			headerText.text = aw;
		}
		else if (headerText.text.ToString() == "Hoop Hero")
		{
			headerText.text = hh;
		}
	}
}
