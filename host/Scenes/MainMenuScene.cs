// Build index 1, the main menu: the machines to choose from, the coin panel and the menu's buttons.
using System.Reflection;
using EnhancedUI.EnhancedScroller;
using PocketArcade.Menu;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
	static class MainMenuScene
	{
		public static void Build()
		{
			Host.Build.Obj("Main Camera", null, "MainCamera").Add<Camera>();
			var canvas = Host.Build.UI("MenuCanvas");
			canvas.Add<Canvas>();
			((RectTransform)canvas.transform).sizeDelta = new Vector2(720f, 1280f);

			var menu = Host.Build.Obj("GameMenu").Add<GameMenu>();
			menu.audioSources = new AudioSource[3];
			for (int i = 0; i < menu.audioSources.Length; i++)
				menu.audioSources[i] = Host.Build.Obj("ScrollAudio", menu.gameObject).Add<AudioSource>();

			// The scroller fills its canvas; each cell is as wide as the container, one machine a view.
			var scrollerCanvas = Host.Build.UI("ScrollerCanvas", canvas);
			((RectTransform)scrollerCanvas.transform).sizeDelta = new Vector2(720f, 1280f);
			var container = Host.Build.UI("ScrollerContainer", scrollerCanvas);
			((RectTransform)container.transform).sizeDelta = new Vector2(720f, 1280f);
			var scroller = Host.Build.UI("Scroller", container).Add<EnhancedScroller>();
			scroller.scrollDirection = EnhancedScroller.ScrollDirectionEnum.Horizontal;
			scroller.snapping = true;
			var swipe = scroller.gameObject.Add<MenuSwipe>();
			swipe.scroller = scroller;
			swipe.onValueChanged = new UnityEvent();

			var controller = scrollerCanvas.Add<MenuScrollerController>();
			controller.scroller = scroller;
			controller.scollerCanvas = (RectTransform)scrollerCanvas.transform;
			controller.scrollerContainer = (RectTransform)container.transform;
			controller._data = Assets.Get<MenuData>("MenuData");
			controller.menuCellViewPrefab = Cell("MachineCell");
			controller.menuShopCellViewPrefab = Cell("ShopCell");
			controller.leftButton = Host.Build.Button("LeftArrow", canvas, null, null);
			controller.leftButton.onClick.AddPersistentListener(controller, "MoveLeft", controller.leftButton);
			controller.rightButton = Host.Build.Button("RightArrow", canvas, null, null);
			controller.rightButton.onClick.AddPersistentListener(controller, "MoveRight", controller.rightButton);
			controller.OnMenuScroll = new GameMenu.MenuScrollEvent();
			controller.OnMenuScroll.AddPersistentListener(menu, "OnScroll");
			swipe.onValueChanged.AddPersistentListener(menu, "OnScroll");
			menu.scrollController = controller;

			var facebook = Host.Build.Button("FacebookLoginButton", canvas, menu, "OpenFacebookLogin").gameObject;
			facebook.Add<FacebookButton>(f =>
			{
				f.flipAnimator = facebook.Add<Animator>();
				f.sideA = Host.Build.UI("SideA", facebook);
				f.sideB = Host.Build.UI("SideB", facebook);
				f.connect = Host.Build.Text("FacebookConnect", f.sideA, "Connect");
			});
			menu.facebookLoginButton = facebook;

			var achievements = Host.Build.Button("AchievementsButton", canvas, null, null);
			var icon = achievements.gameObject.Add<AchievementsIcon>();
			icon.iconImage = achievements.GetComponent<Image>();
			icon.spriteAndroid = Assets.Sprite("achievements_android");
			icon.spriteIOS = Assets.Sprite("achievements_ios");
			achievements.onClick.AddPersistentListener(icon, "OpenAchievements");
			var leaderboards = Host.Build.UI("Leaderboards", canvas).Add<LeaderboardsIcon>();
			Host.Build.Button("AlienWhackerLeaderboardButton", leaderboards.gameObject, leaderboards, "ShowLeaderboard", PA_Leaderboards.AW_Leaderboard);
			Host.Build.Button("HoopHeroLeaderboardButton", leaderboards.gameObject, leaderboards, "ShowLeaderboard", PA_Leaderboards.HH_Leaderboard);
			Host.Build.Button("SettingsButton", canvas, menu, "OpenSettings");
			var badge = Host.Build.Button("MembershipBadge", canvas, null, null);
			badge.onClick.AddPersistentListener(badge.gameObject.Add<MembershipBadge>(), "LoadShop");
			Common.CoinPanel(canvas, menu);
		}

		/// A menu cell prefab: the machine's picture, whose tap selects it, and the blocker over it.
		static MenuItemCellView Cell(string name)
		{
			var go = Host.Build.UI(name);
			var cell = go.Add<MenuItemCellView>();
			cell.OnSelectMenuItem = new MenuItem.MenuItemEvent();
			cell.itemButton = Host.Build.Button("PlayButton", go, cell, "SelectMenuItem");
			cell.itemImage = cell.itemButton.GetComponent<Image>();
			cell.blocker = Host.Build.Image("Blocker", go);
			return Host.Build.Prefab(cell);
		}

		/// What the scroll view and the event system do with a finger on the menu: a drag across it
		/// scrolls the scroller by the drag when the finger lifts, and the scroll view's value change
		/// (bound to the menu's scroll sound) fires; and the cells the scroller lays out are named
		/// after their machines, so that the player can tap one by name (e.g. CoinPusherButton).
		class MenuSwipe : MonoBehaviour
		{
			public EnhancedScroller scroller;
			public UnityEvent onValueChanged;
			Vector2 _start;

			void Update()
			{
				foreach (var cell in scroller.GetComponentsInChildren<MenuItemCellView>())
				{
					var item = (MenuItem)typeof(MenuItemCellView).GetField("menuItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cell);
					if (item != null)
					{
						cell.name = item.gameType + "Cell";
						cell.itemButton.name = item.gameType + "Button";
					}
				}
				if (Input.touchCount == 0)
					return;
				var touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began)
					_start = touch.position;
				else if (touch.phase == TouchPhase.Ended && touch.position != _start)
				{
					scroller.Drag(touch.position - _start);
					onValueChanged.Invoke();
				}
			}
		}
	}
}
