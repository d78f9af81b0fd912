// Build index 0, the preload scene: the `_holder` object with the persistent managers, and the
// persistent UI that later scenes reach.
using System.Collections.Generic;
using System.Linq;
using Lanretor.Data;
using Lanretor.Monetization;
using Lanretor.PlayFab;
using Lanretor.Social;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	static class PreloadScene
	{
		/// The seconds that a modal's show and hide clips last before their OnShow and OnHide events.
		const float ModalClip = 0.3f;

		public static void Build()
		{
			Assets.Load("shopitems");
			Assets.Load("preload");
			Assets.Load("menu");

			var holder = Host.Build.Obj("_holder");
			holder.Add<Managers>();
			holder.Add<EventManager>();
			holder.Add<DataManager>().saveDataType = "PlayerData";
			holder.Add<PlayFabManager>();
			holder.Add<PlayFabSyncManager>();
			holder.Add<AccountManager>();

			// The persistent UI, each canvas kept across scene loads.
			var alerts = Canvas("AlertCanvas");
			var spinnerCanvas = Canvas("SpinnerCanvas");
			Host.Build.Image("Spinner", spinnerCanvas);
			spinnerCanvas.SetActive(false);
			var loading = LoadingScreen();
			var modalCanvas = Canvas("ModalCanvas");
			var credits = Host.Build.UI("Credits", modalCanvas).Inactive();

			holder.Add<Spinner>().spinnerCanvas = spinnerCanvas;
			var modalManager = holder.Add<ModalManager>();
			modalManager.modalCanvas = modalCanvas;
			modalManager.modalGroupList = new List<ModalGroup>();
			holder.Add<InitialRewardManager>();
			holder.Add<DailyRewardManager>(d =>
			{
				d.creditsObject = credits;
				d.dailyListData = Assets.Get<DailyRewardList>("DailyRewardList");
				d.rewardListData = Assets.Get<GameRewardList>("GameRewardList");
			});
			holder.Add<FacebookHandler>();
			holder.Add<CloudSyncManager>();
			holder.Add<LanguageController>();
			var permissionModal = Modal<GrantPermissionInfoModal>("PermissionInfoModal", alerts);
			holder.Add<GrantPermissionManager>().grantPermissionInfoModal = PermissionInfo(permissionModal);
			permissionModal.gameObject.SetActive(false);
			holder.Add<AchievementReporter>(a =>
			{
				a.achievementList = Assets.Get<AchievementList>("AchievementList");
				a._oneHourTimer = Timer(holder, "OneHourTimer", 3600f);
				a.minutesGracePeriod = 5;
			});
			holder.Add<PrizeManager>().prizeList = Assets.Get<WallListData>("WallListData");
			holder.Add<ShopManager>().shopItemData = Assets.Get<ShopItemListData>("ShopItemList");
			holder.Add<RewardHandler>();
			var gameManager = holder.Add<GameManager>();
			gameManager.bootSource = Host.Build.Obj("BootAudio", holder).Add<AudioSource>();
			gameManager.bgmClip = Assets.Clip("bgm_menu");
			gameManager.gameMusicList = new List<GameMusic>
			{
				new GameMusic { scene = GameScene.MainMenu, bgm = Assets.Clip("bgm_menu") },
				new GameMusic { scene = GameScene.CraneGame, bgm = Assets.Clip("bgm_crane") },
				new GameMusic { scene = GameScene.CoinPusher, bgm = Assets.Clip("bgm_pusher") },
				new GameMusic { scene = GameScene.AlienWhacker, bgm = Assets.Clip("bgm_whacker") },
				new GameMusic { scene = GameScene.HoopHero, bgm = Assets.Clip("bgm_hoop") },
			};
			Common.CoinPanel(modalCanvas, gameManager);
			holder.Add<CoinManager>(c =>
			{
				c.coinTimer = Timer(holder, "CoinTimer", 300f);
				c.startingCoins = 0;
				c.coinLimit = 50;
			});
			var membership = holder.Add<MembershipManager>();
			membership.shopItemData = Assets.Get<ShopItemListData>("ShopItemList");
			holder.Add<RewardsManager>(r =>
			{
				r.rewardList = Assets.Get<GameRewardList>("GameRewardList");
				r.membershipManager = membership;
				r.duplicatePrizeReward = 5;
				r.watchAdReward = 20;
				r.initialCoinReward = 100;
				r.fbLoginReward = 100;
			});
			holder.Add<SoundManager>(s =>
			{
				s.bgmSource = Host.Build.Obj("BGM", holder).Add<AudioSource>();
				s.sfxSource = Host.Build.Obj("SFX", holder).Add<AudioSource>();
				s.sfxList = Assets.Get<AudioList>("AudioList");
			});
			holder.Add<PowerupManager>();
			holder.Add<PA_Leaderboards>();
			holder.Add<GameCenterController>();
			holder.Add<PromoHandler>();
			holder.Add<FacebookManager>();
			holder.Add<PurchaseManager>().productIds = Assets.Get<ShopItemListData>("ShopItemList").shopItemList
				.Where(i => i.costType == CostType.Hard).Select(i => i.itemStoreCode).ToList();
			holder.Add<PA_AdManager>().adFailModal = AdFailed(alerts);
			holder.Add<PAAdManager>();
			holder.Add<LocalNotificationManager>();
			holder.Add<AndroidHandler>();
			holder.Add<ReviewHandler>(r =>
			{
				r.reviewModal = Review<ReviewModal>(alerts, "ReviewModal", r, "PositiveButton", "NegativeButton");
				r.reviewConfirmModal = Review<ReviewConfirmModal>(alerts, "ReviewConfirmModal", null, null, null);
				r.reviewCancelModal = Review<ReviewCancelModal>(alerts, "ReviewCancelModal", null, null, null);
				r.maxExitCount = 20;
			});

			modalCanvas.SetActive(false);

			var events = Host.Build.Obj("EventSystem");
			events.Add<EventSystem>();
			events.Add<DontDestroyOnLoad>();

			var splash = Host.Build.Obj("Splash");
			splash.Add<Splash>(s =>
			{
				s.loadTime = 4f;
				s.splashImage = Host.Build.Image("SplashImage", Canvas("SplashCanvas", false)).gameObject;
			});
			Session.ResetGrid();
		}

		static GameObject Canvas(string name, bool persistent = true)
		{
			var go = Host.Build.UI(name);
			go.Add<Canvas>();
			if (persistent)
				go.Add<DontDestroyOnLoad>();
			return go;
		}

		static CountdownTimer Timer(GameObject holder, string name, float seconds)
		{
			var timer = Host.Build.Obj(name, holder).Add<CountdownTimer>();
			timer.countdownTime = seconds;
			return timer;
		}

		/// The loading screen's doors, closed at the start: the door clip's events load the next
		/// scene once they have closed and report the load finished once they have opened again.
		static GameObject LoadingScreen()
		{
			var go = Canvas("LoadingScreen");
			var doors = go.Add<Animator>();
			doors.SetBool("isDoorOpen", false);
			doors.AddClipEvent("isDoorOpen", false, "OnDoorsOpenClose", 0.3f);
			doors.AddClipEvent("isDoorOpen", false, "OnLogoDrop", 0.4f);
			doors.AddClipEvent("isDoorOpen", false, "StartLoadAction", 0.5f);
			doors.AddClipEvent("isDoorOpen", true, "OnDoorsOpenClose", 0.2f);
			doors.AddClipEvent("isDoorOpen", true, "FinishLoadAction", 0.5f);
			go.Add<AudioSource>();
			var screen = go.Add<LoadingScreen>();
			screen.doorAnimator = doors;
			screen.audioSource = go.GetComponent<AudioSource>();
			return go;
		}

		/// A modal: its panel, hidden (scale zero) until the show clip grows it, and its Animator,
		/// whose show and hide clips end in the OnShow and OnHide events.
		static T Modal<T>(string name, GameObject parent) where T : BaseModal
		{
			var go = Host.Build.UI(name, parent);
			var modal = go.Add<T>();
			modal.panel = Host.Build.UI("Panel", go);
			modal.panel.transform.localScale = Vector3.zero;
			go.Add<PanelClip>().panel = modal.panel;
			modal.anim = Host.Build.Animator(go, ("showTrigger", null, "GrowPanel", 0f),
				("showTrigger", null, "OnShow", ModalClip), ("hideTrigger", null, "OnHide", ModalClip));
			return modal;
		}

		static GrantPermissionInfoModal PermissionInfo(GrantPermissionInfoModal modal)
		{
			var panel = modal.panel;
			modal.adPermissionDetails = Host.Build.Text("PermissionDetails", panel, "Videos need permission to save files on your device.");
			var allow = Host.Build.Button("AllowButton", panel, modal, "Allow");
			modal.allowText = Host.Build.Text("AllowText", allow.gameObject, "Allow");
			var deny = Host.Build.Button("DenyButton", panel, modal, "Deny");
			modal.denyText = Host.Build.Text("DenyText", deny.gameObject, "Cancel");
			return modal;
		}

		static AdFailedModal AdFailed(GameObject parent)
		{
			var modal = Modal<AdFailedModal>("AdFailedModal", parent);
			modal.titleText = Host.Build.Text("AdFailedTitle", modal.panel, "Video Unavailable");
			modal.descriptionText = Host.Build.Text("AdFailedDescription", modal.panel, "No videos are available right now.");
			Host.Build.Button("AdFailedOkButton", modal.panel, modal, "CloseModal");
			return modal;
		}

		/// The review prompt (yes and no go to the handler) and its two follow-ups (confirm, close).
		static T Review<T>(GameObject parent, string name, ReviewHandler handler, string yes, string no) where T : BaseModal
		{
			var modal = Modal<T>(name, parent);
			if (handler != null)
			{
				Host.Build.Text(name + "Text", modal.panel, "Enjoying the game?");
				Host.Build.Button(name + "YesButton", modal.panel, handler, yes);
				Host.Build.Button(name + "NoButton", modal.panel, handler, no);
			}
			else
			{
				Host.Build.Text(name + "Text", modal.panel, typeof(T) == typeof(ReviewConfirmModal) ? "Rate us on the store?" : "Send us your feedback?");
				Host.Build.Button(name + "ConfirmButton", modal.panel, modal, "Confirm");
			}
			Host.Build.Button(name + "CloseButton", modal.panel, modal, "Close");
			return modal;
		}

		/// The scale curve of a modal's show clip: the clip grows the panel from nothing to full size.
		class PanelClip : MonoBehaviour
		{
			public GameObject panel;

			void GrowPanel()
			{
				panel.transform.localScale = Vector3.one;
			}
		}
	}
}
