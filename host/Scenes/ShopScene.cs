// Build index 7, the shop, loaded on top of the current scene: the two tabs, the scroller of rows
// with its cell prefabs, the close button and the coin panel. The rows come from data/shop.json, the
// items from data/shopitems.json (loaded by scene 0).
using System.Reflection;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	static class ShopScene
	{
		public static void Build()
		{
			Assets.Load("shop");
			var root = Host.Build.UI("Shop");
			var shop = root.Add<Shop>();

			var scrollerObj = Host.Build.UI("ShopScroller", root);
			scrollerObj.Add<EnhancedScroller>(s => s.scrollDirection = EnhancedScroller.ScrollDirectionEnum.Vertical);
			var controller = scrollerObj.Add<ShopScrollerController>();
			controller.shopRowData = Assets.Get<ShopRowData>("ShopRows");
			controller.myScroller = scrollerObj.GetComponent<EnhancedScroller>();
			controller.tabs = new[] { Tab("TabCoins", root, controller, 0, "Coins"), Tab("TabPowerups", root, controller, 1, "Power-Ups") };
			shop.coinsTab = controller.tabs[0].title;
			shop.powerUpsTab = controller.tabs[1].title;
			Host.Build.Button("CloseShop", root, shop, "CloseShop");
			// The shop is open already: its coin panel's buy button is off.
			Common.CoinPanel(root).GetComponent<CoinPanel>().buyButton.interactable = false;

			controller.shopHeaderCellViewPrefab = HeaderCell<ShopHeaderCellView>("HeaderCell", "");
			controller.specialPromoHeaderPrefab = HeaderCell<SpecialPromoHeaderCellView>("SpecialBundleHeaderCell", "Special Bundle");
			controller.shopHorizontalGridCellViewPrefab = Host.Build.Prefab(Host.Build.UI("GridCell").Add<ShopHorizontalGridCellView>(g =>
			{
				g.coinItemCellPrefab = CoinCell();
				g.chestItemCellPrefab = Host.Build.Prefab(ItemCell("ChestCell", false));
				g.memberhsipItemCellPrefab = MembershipCell();
			}));
			controller.shopPowerupCellViewPrefab = PowerupCell();
			controller.shopPromoCellViewPrefab = PromoCell();
			controller.specialPromoCellViewPrefab = BundleCell();
		}

		static ShopGroupTab Tab(string name, GameObject parent, ShopScrollerController controller, int index, string title)
		{
			var go = Host.Build.Button(name, parent, controller, "SelectTab", index).gameObject;
			return go.Add<ShopGroupTab>(t =>
			{
				t.title = Host.Build.Text(name + "Title", go, title);
				t.selectedColor = Color.white;
				t.normalColor = Color.grey;
				t.selectedGameObject = Host.Build.Image("Selected", go).gameObject;
				t.normalGameObject = Host.Build.Image("Normal", go).gameObject;
			});
		}

		static T HeaderCell<T>(string name, string text) where T : EnhancedScrollerCellView
		{
			var go = Host.Build.UI(name);
			var header = Host.Build.Text("Header", go, text);
			var cell = go.Add<T>();
			cell.Set("headerText", header);
			return Host.Build.Prefab(cell);
		}

		/// A grid row's cell: a button showing the item's picture, name, amount and price.
		static GameObject ItemCell(string name, bool amount)
		{
			var go = Host.Build.Button(name, null, null, null).gameObject;
			var cell = go.Add<ShopItemCell>(c =>
			{
				c.itemSprite = Host.Build.Image("Icon", go);
				c.nameText = Host.Build.Text("Name", go);
				c.amountText = amount ? Host.Build.Text("Amount", go) : null;
				c.priceText = Host.Build.Text("Price", go);
			});
			go.GetComponent<Button>().onClick.AddPersistentListener(cell, "SelectShopItem");
			go.Add<ItemButtonName>();
			return go;
		}

		static GameObject CoinCell()
		{
			var go = ItemCell("CoinCell", true);
			var cell = go.GetComponent<ShopItemCell>();
			go.Add<CoinShopItemCell>(c =>
			{
				c.price = cell.priceText;
				c.discountOverlay = Host.Build.Image("DiscountOverlay", go).gameObject.Inactive();
				c.oldPriceObject = Host.Build.UI("OldPrice", go).Inactive();
				c.oldPrice = Host.Build.Text("OldPriceText", c.oldPriceObject);
				c.bestValueBadge = Host.Build.Text("BestValue", go, "Best Value").gameObject.Inactive();
				c.mostPopularBadge = Host.Build.Text("MostPopular", go, "Most Popular").gameObject.Inactive();
			});
			return Host.Build.Prefab(go);
		}

		static GameObject MembershipCell()
		{
			var go = ItemCell("MembershipCell", false);
			var cell = go.GetComponent<ShopItemCell>();
			go.Add<MembershipShopItemCell>(c =>
			{
				c.shopButton = go.GetComponent<Button>();
				c.price = cell.priceText;
				c.timer = Host.Build.UI("Timer", go).Inactive();
				c.daysLeft = Host.Build.Text("DaysLeft", c.timer);
			});
			return Host.Build.Prefab(go);
		}

		/// A single row's cell: the whole row is the button.
		static T SingleCell<T>(GameObject go) where T : ShopSingleItemCellView
		{
			var button = go.Add<Image>().gameObject.Add<Button>();
			var cell = go.Add<T>(c =>
			{
				c.itemSprite = Host.Build.Image("Icon", go);
				c.itemName = Host.Build.Text("Name", go);
				c.itemPrice = Host.Build.Text("Price", go);
			});
			button.onClick.AddPersistentListener(cell, "SelectShopItem");
			go.Add<ItemButtonName>();
			return cell;
		}

		static PowerupCellView PowerupCell()
		{
			var go = Host.Build.UI("PowerupCell");
			var cell = SingleCell<PowerupCellView>(go);
			cell.powrupQtyGrp = Host.Build.UI("Owned", go).Inactive();
			cell.powerupQty = Host.Build.Text("OwnedQty", cell.powrupQtyGrp);
			return Host.Build.Prefab(cell);
		}

		static PromoCellView PromoCell()
		{
			var go = Host.Build.UI("PromoCell");
			var cell = SingleCell<PromoCellView>(go);
			cell.shopButton = go.GetComponent<Button>();
			return Host.Build.Prefab(cell);
		}

		/// The special bundle: its coins on the left, its power-ups on the right, a buy button with the
		/// price.
		static SpecialPromoCellView BundleCell()
		{
			var go = Host.Build.UI("BundleCell");
			var cell = go.Add<SpecialPromoCellView>();
			cell.itemCellPrefab = BundleItemCell("BundlePowerup");
			cell.randomItemCellPrefab = BundleItemCell("BundleRandomPowerup");
			cell.itemDescription1Text = Host.Build.Text("CoinsDescription", go);
			cell.coinAmout = Host.Build.Text("CoinsAmount", go);
			cell.coinIcon = Host.Build.Image("CoinsIcon", go);
			cell.itemDescription2Text = Host.Build.Text("PowerupsDescription", go);
			cell.powerupContainer = Host.Build.UI("Powerups", go).transform;
			var buy = Host.Build.Button("Buy", go, cell, "BuyItem");
			cell.buttonCostText = Host.Build.Text("BuyPrice", buy.gameObject);
			buy.gameObject.Add<ItemButtonName>();
			return Host.Build.Prefab(cell);
		}

		static ItemCell BundleItemCell(string name)
		{
			var go = Host.Build.UI(name);
			var cell = go.Add<ItemCell>();
			cell.Set("_icon", Host.Build.Image("Icon", go));
			cell.Set("_quantity", Host.Build.Text("Qty", go));
			return Host.Build.Prefab(cell);
		}

		/// Host only: the cells are copies of one prefab each, which the player tells apart by the
		/// item they show; this names each tappable cell after its item (its asset's name), so that
		/// `click` can reach it. Cells are filled and refilled by the scroller, so it looks each frame.
		class ItemButtonName : MonoBehaviour
		{
			void Update()
			{
				var item = Item();
				if (item != null && name != item.name)
					name = item.name;
			}

			ShopItem Item()
			{
				var gridCell = GetComponent<ShopItemCell>();
				if (gridCell != null)
					return gridCell.Item;
				var view = GetComponentInParent<EnhancedScrollerCellView>();
				for (var t = view.GetType(); t != typeof(EnhancedScrollerCellView); t = t.BaseType)
					foreach (var field in new[] { "item", "shopItem" })
					{
						var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
						if (f != null)
							return (ShopItem)f.GetValue(view);
					}
				return null;
			}
		}
	}
}
