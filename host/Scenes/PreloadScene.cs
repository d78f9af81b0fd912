// Build index 0, the preload scene: the `_holder` object with the persistent managers, and the
// persistent UI that later scenes reach: the loading screen, the spinner, the modal canvas with
// every modal group and the coin panel, the alerts that managers show themselves, and the reward
// particles; and the splash.
using System.Collections.Generic;
using System.Linq;
using Lanretor.Data;
using Lanretor.Monetization;
using Lanretor.PlayFab;
using Lanretor.Social;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Holds only static builders: Build is the entry point, and each helper below creates one
	/// piece of the scene and hands back the component or object that Build then wires into a
	/// manager's fields.
	/// </summary>
	static class PreloadScene
	{
		/// The seconds that a modal's show and hide clips last before their OnShow and OnHide events.
		const float ModalClip = 0.3f;

		/// <summary>
		/// Order matters throughout: prefabs are registered and asset groups loaded before any
		/// lookup, managers are attached to the holder in the sequence the inline comments rely on,
		/// and manager fields that point at UI are filled only after that UI has been built.
		/// </summary>
		public static void Build()
		{
			// Both calendar cell prefabs are registered under their names before the asset loads
			// and before every Get, Clip or Sprite call in this method.
			DailyCell("DailyCell", false);
			DailyCell("DailyCellLarge", true);
			// All three groups are loaded before the first Assets.Get below reads from them.
			Assets.Load("shopitems");
			Assets.Load("preload");
			Assets.Load("menu");
			// One list serves three readers: the ShopManager, the MembershipManager and the
			// purchase product ids built further down.
			var shopItems = Assets.Get<ShopItemListData>("ShopItemList");

			// Every manager is a component on this single object, so the Add calls below attach
			// them in the order they are written.
			var holder = Host.Build.Obj("_holder");
			holder.Add<Managers>();
			holder.Add<EventManager>();
			// Its queue is ready before the save's first sync, which may find a conflict to show.
			var modalManager = holder.Add<ModalManager>();
			// The save type name is assigned right after the DataManager is attached, before any
			// later component is added.
			holder.Add<DataManager>().saveDataType = "PlayerData";
			holder.Add<PlayFabManager>();
			// Ahead of the sync manager, whose start checks the days played at once: Play Games is
			// activated and signed in first, so that the start's achievement reaches it.
			holder.Add<GameCenterController>();
			holder.Add<PlayFabSyncManager>();
			holder.Add<AccountManager>();
			// Kept in a local because its canvas is built only once every manager exists.
			var spinner = holder.Add<Spinner>();
			holder.Add<InitialRewardManager>();
			var dailyReward = holder.Add<DailyRewardManager>();
			holder.Add<FacebookHandler>();
			holder.Add<CloudSyncManager>();
			var language = holder.Add<LanguageController>();
			var permission = holder.Add<GrantPermissionManager>();
			// The callback form of Add fills the component's fields in place. The hour timer is a
			// child of the holder counting 3600 seconds, and minutesGracePeriod is 5.
			holder.Add<AchievementReporter>(a =>
			{
				a.achievementList = Assets.Get<AchievementList>("AchievementList");
				a._oneHourTimer = Timer(holder, "OneHourTimer", 3600f);
				a.minutesGracePeriod = 5;
			});
			// The prize list comes from the "WallListData" asset under that name.
			holder.Add<PrizeManager>().prizeList = Assets.Get<WallListData>("WallListData");
			holder.Add<ShopManager>().shopItemData = shopItems;
			// Kept for the daily reward group, whose close button also calls its RemoveRewards.
			var rewardHandler = holder.Add<RewardHandler>();
			// Ahead of the GameManager: on resume the promos begun show before the save syncs, whose
			// answer comes later on a device than from the stand-in.
			var promo = holder.Add<PromoHandler>();
			// Kept because the coin panel is built from it once the modal canvas exists.
			var gameManager = holder.Add<GameManager>(g =>
			{
				// The boot sound gets a child object and AudioSource of its own, apart from the
				// SoundManager's BGM and SFX sources.
				g.bootSource = Host.Build.Obj("BootAudio", holder).Add<AudioSource>();
				// The default clip and the MainMenu entry both load "bgm_menu".
				g.bgmClip = Assets.Clip("bgm_menu");
				// One entry for each of the five scenes listed, each pairing a GameScene with the
				// clip to play there.
				g.gameMusicList = new List<GameMusic>
				{
					new GameMusic { scene = GameScene.MainMenu, bgm = Assets.Clip("bgm_menu") },
					new GameMusic { scene = GameScene.CraneGame, bgm = Assets.Clip("bgm_crane") },
					new GameMusic { scene = GameScene.CoinPusher, bgm = Assets.Clip("bgm_pusher") },
					new GameMusic { scene = GameScene.AlienWhacker, bgm = Assets.Clip("bgm_whacker") },
					new GameMusic { scene = GameScene.HoopHero, bgm = Assets.Clip("bgm_hoop") },
				};
			});
			holder.Add<CoinManager>(c =>
			{
				// A child timer of 300 seconds, that is 5 minutes; the player starts at 0 coins
				// and coinLimit is 50.
				c.coinTimer = Timer(holder, "CoinTimer", 300f);
				c.startingCoins = 0;
				c.coinLimit = 50;
			});
			// Attached before the RewardsManager, which receives this reference in its callback.
			var membership = holder.Add<MembershipManager>();
			membership.shopItemData = shopItems;
			// Fixed amounts: 5 for a duplicate prize, 20 for a watched ad, 100 at the start and
			// 100 for a Facebook login. The Facebook modal's "Get 100 FREE coins" text is a
			// separate literal and does not follow fbLoginReward.
			holder.Add<RewardsManager>(r =>
			{
				r.rewardList = Assets.Get<GameRewardList>("GameRewardList");
				r.membershipManager = membership;
				r.duplicatePrizeReward = 5;
				r.watchAdReward = 20;
				r.initialCoinReward = 100;
				r.fbLoginReward = 100;
			});
			// Only the BGM source loops; the SFX source keeps the AudioSource defaults.
			holder.Add<SoundManager>(s =>
			{
				s.bgmSource = Host.Build.Obj("BGM", holder).Add<AudioSource>();
				s.bgmSource.loop = true;
				s.sfxSource = Host.Build.Obj("SFX", holder).Add<AudioSource>();
				s.sfxList = Assets.Get<AudioList>("AudioList");
			});
			holder.Add<PowerupManager>();
			holder.Add<PA_Leaderboards>();
			holder.Add<FacebookManager>();
			// Only shop items whose costType is Hard contribute their store codes, in list order.
			// For example, if two of four items are Hard, the list holds those two codes.
			holder.Add<PurchaseManager>().productIds = shopItems.shopItemList
				.Where(i => i.costType == CostType.Hard).Select(i => i.itemStoreCode).ToList();
			// Kept so that its ad-failed alert can be attached later; adMobInterval is set to 3.
			var ads = holder.Add<PA_AdManager>();
			ads.adMobInterval = 3;
			holder.Add<PAAdManager>();
			holder.Add<LocalNotificationManager>();
			holder.Add<AndroidHandler>();
			// Kept so that its three review alerts can be attached; maxExitCount is 20.
			var review = holder.Add<ReviewHandler>();
			review.maxExitCount = 20;

			// The loading screen's canvas is persistent, so later scenes reach the same doors.
			LoadingScreen(Canvas("LoadingScreen"));
			// The spinner's field points at the "Spinner" child, not at the canvas root, and that
			// child is switched off until the spinner shows it.
			spinner.spinnerCanvas = Host.Build.UI("Spinner", Canvas("SpinnerCanvas"));
			Host.Build.Image("SpinnerImage", spinner.spinnerCanvas);
			spinner.spinnerCanvas.SetActive(false);

			// The modals, shown by the ModalManager while a group is queued.
			var modalCanvas = Host.Build.UI("Modals", Canvas("ModalCanvas"));
			// Built first, because the shared rewarder and every modal group take the coin panel.
			var coinPanel = Common.CoinPanel(modalCanvas, gameManager);
			// The shared rewarder is handed only to the power-up purchase failure modal.
			var shared = Rewarder("ParticleRewarder", modalCanvas, coinPanel);
			// Credits is a plain object inside the modal canvas. Its close button calls SetActive
			// with false, and the settings group, settings modal, welcome modal and daily reward
			// manager all keep a reference to it.
			var credits = Host.Build.UI("Credits", modalCanvas);
			Host.Build.Text("CreditsTitle", credits, "Credits");
			Host.Build.Button("CreditsCloseButton", credits, credits, "SetActive", false);
			credits.SetActive(false);
			// The manager gets the "Modals" child that holds the groups, not the canvas root.
			modalManager.modalCanvas = modalCanvas;
			modalManager.modalGroupList = new List<ModalGroup>
			{
				Settings(modalCanvas, coinPanel, credits, language),
				CloudSync(modalCanvas, coinPanel),
				Facebook(modalCanvas, coinPanel),
				Daily(modalCanvas, coinPanel, rewardHandler),
				Initial(modalCanvas, coinPanel, credits),
				Promo(modalCanvas, coinPanel, promo),
				ShopItemInfo(modalCanvas, coinPanel, shared),
				NoCoins(modalCanvas, coinPanel),
				NoPowerups(modalCanvas, coinPanel),
				Group<GrantPermissionModalGroup>("GrantPermissionGroup", modalCanvas, ModalGroupType.GrantPermission, coinPanel, false,
					g => g.grantPermissionInfoModal = PermissionInfo("GrantPermissionModal", g.gameObject)),
			};
			// The daily reward manager is filled only after the groups exist. It reads
			// "GameRewardList", the same asset the RewardsManager holds.
			dailyReward.creditsObject = credits;
			dailyReward.dailyListData = Assets.Get<DailyRewardList>("DailyRewardList");
			dailyReward.rewardListData = Assets.Get<GameRewardList>("GameRewardList");
			// The modal tree is switched off only after every group inside it is built and wired.
			modalCanvas.SetActive(false);

			// The alerts that managers show by themselves, outside the modal queue.
			var alerts = Canvas("AlertCanvas");
			// Unlike the others, this alert's OK button calls CloseModal instead of Close.
			ads.adFailModal = Modal<AdFailedModal>("AdFailedModal", alerts, m =>
			{
				m.titleText = Host.Build.Text("AdFailedTitle", m.panel, "Video Unavailable");
				m.descriptionText = Host.Build.Text("AdFailedDescription", m.panel);
				Host.Build.Button("AdFailedOkButton", m.panel, m, "CloseModal");
			});
			// Same builder as the permission group's modal, but this instance belongs to the
			// GrantPermissionManager and is deactivated outright.
			permission.grantPermissionInfoModal = PermissionInfo("PermissionInfoModal", alerts);
			permission.grantPermissionInfoModal.gameObject.SetActive(false);
			// The yes and no buttons call the ReviewHandler itself, while only the close button
			// goes to the modal.
			review.reviewModal = Modal<ReviewModal>("ReviewModal", alerts, m =>
			{
				Host.Build.Text("ReviewText", m.panel, "Enjoying the game?");
				Host.Build.Button("ReviewYesButton", m.panel, review, "PositiveButton");
				Host.Build.Button("ReviewNoButton", m.panel, review, "NegativeButton");
				Host.Build.Button("ReviewCloseButton", m.panel, m, "Close");
			});
			// Rating and closing both go to the confirm modal, through its Confirm and Close.
			review.reviewConfirmModal = Modal<ReviewConfirmModal>("ReviewConfirmModal", alerts, m =>
			{
				Host.Build.Text("ReviewConfirmText", m.panel, "Please rate us on the store!");
				Host.Build.Button("ReviewRateButton", m.panel, m, "Confirm");
				Host.Build.Button("ReviewConfirmCloseButton", m.panel, m, "Close");
			});
			// The feedback button reuses the modal's Confirm, just as the rating alert does.
			review.reviewCancelModal = Modal<ReviewCancelModal>("ReviewCancelModal", alerts, m =>
			{
				Host.Build.Text("ReviewCancelText", m.panel, "Tell us how to make the game better.");
				Host.Build.Button("ReviewFeedbackButton", m.panel, m, "Confirm");
				Host.Build.Button("ReviewCancelCloseButton", m.panel, m, "Close");
			});

			// The reward particles fly over everything to the coin panel.
			var particles = Canvas("RewardParticleCanvas");
			// The spawner lives on its own persistent canvas, apart from the modal and alert
			// canvases.
			var spawner = particles.Add<PACurrencySpawner>();
			// A single sprite pair, keyed "coins", so only that currency has a particle sprite.
			spawner.pairs = new List<SpritePair> { new SpritePair("coins", Assets.Sprite("coin_particle")) };
			// The burst prefab is assigned by field name through Set rather than by a direct field
			// assignment.
			spawner.Set("burstPrefab", Burst());

			// The EventSystem is persistent, so UI input keeps working in the scenes loaded after
			// this one.
			var events = Host.Build.Obj("EventSystem");
			events.Add<EventSystem>();
			events.Add<DontDestroyOnLoad>();

			// The splash waits 4 seconds (loadTime). Its canvas is the only one here built without
			// DontDestroyOnLoad, so it does not carry into later scenes.
			Host.Build.Obj("Splash").Add<Splash>(s =>
			{
				s.loadTime = 4f;
				s.splashImage = Host.Build.Image("SplashImage", Canvas("SplashCanvas", false)).gameObject;
			});
			// Runs last, once the whole scene above has been built.
			Session.ResetGrid();
		}

		/// <summary>
		/// Makes a root UI object with a Canvas. Unless persistent is false, it also adds
		/// DontDestroyOnLoad, so the object outlives the scene change.
		/// </summary>
		static GameObject Canvas(string name, bool persistent = true)
		{
			var go = Host.Build.UI(name);
			go.Add<Canvas>();
			if (persistent)
				go.Add<DontDestroyOnLoad>();
			return go;
		}

		/// <summary>
		/// The timer is a child of the holder and shares its lifetime. Its countdownTime is the
		/// given seconds, so 300 means 5 minutes.
		/// </summary>
		static CountdownTimer Timer(GameObject holder, string name, float seconds)
		{
			var timer = Host.Build.Obj(name, holder).Add<CountdownTimer>();
			timer.countdownTime = seconds;
			return timer;
		}

		/// The loading screen's doors, closed at the start: the door clip's events load the next
		/// scene once they have closed and report the load finished once they have opened again.
		static void LoadingScreen(GameObject go)
		{
			// The closed-door clip fires its events in time order: OnDoorsOpenClose at 0.3 s,
			// OnLogoDrop at 0.4 s and StartLoadAction at 0.5 s. The load therefore starts after
			// the sound and the logo. The open clip fires OnDoorsOpenClose at 0.2 s and
			// FinishLoadAction at 0.5 s.
			var doors = go.Add<Animator>();
			doors.SetBool("isDoorOpen", false);
			doors.AddClipEvent("isDoorOpen", false, "OnDoorsOpenClose", 0.3f);
			doors.AddClipEvent("isDoorOpen", false, "OnLogoDrop", 0.4f);
			doors.AddClipEvent("isDoorOpen", false, "StartLoadAction", 0.5f);
			doors.AddClipEvent("isDoorOpen", true, "OnDoorsOpenClose", 0.2f);
			doors.AddClipEvent("isDoorOpen", true, "FinishLoadAction", 0.5f);
			// The LoadingScreen sits on the same object as the Animator and takes both a new
			// AudioSource and that Animator.
			var screen = go.Add<LoadingScreen>();
			screen.audioSource = go.Add<AudioSource>();
			screen.doorAnimator = doors;
		}

		/// A modal group on the modal canvas.
		static T Group<T>(string name, GameObject canvas, ModalGroupType type, GameObject coinPanel, bool usesCoinPanel, System.Action<T> fill) where T : ModalGroup
		{
			// The group is a UI child of the canvas. Type, coin panel and usesCoinPanel are set
			// before fill runs, so fill can build modals under group.gameObject.
			var group = Host.Build.UI(name, canvas).Add<T>();
			group.groupType = type;
			group.coinPanel = coinPanel;
			group.usesCoinPanel = usesCoinPanel;
			fill(group);
			return group;
		}

		/// A modal: its panel, and its Animator, whose show clip grows the panel from nothing and
		/// ends in the OnShow event, and whose hide clip shrinks it and ends in OnHide. The
		/// controller starts hidden: the show clip plays only from there, the hide clip only from the
		/// shown state (or the opened one, for a reward that opens).
		static T Modal<T>(string name, GameObject parent, System.Action<T> fill = null) where T : BaseModal
		{
			// The panel child is named name plus "Panel". Its clip poses target it by that name,
			// so the two must stay in step.
			var go = Host.Build.UI(name, parent);
			var modal = go.Add<T>();
			modal.panel = Host.Build.UI(name + "Panel", go);
			// Zero scale keeps the panel invisible until the show clip poses it from zero to one.
			modal.panel.transform.localScale = Vector3.zero;
			// Each of the two clips ends in its event after ModalClip, that is 0.3 seconds.
			modal.anim = Host.Build.Animator(go, ("showTrigger", null, "OnShow", ModalClip), ("hideTrigger", null, "OnHide", ModalClip));
			modal.anim.SetState("Hidden");
			modal.anim.AddTransition("showTrigger", "Hidden", "Shown");
			modal.anim.AddTransition("hideTrigger", "Shown", "Hidden");
			// This transition lets a reward modal that has played its open clip still hide.
			modal.anim.AddTransition("hideTrigger", "Opened", "Hidden");
			modal.anim.AddClipPose("showTrigger", modal.panel.name, Vector3.zero, Vector3.one);
			modal.anim.AddClipPose("hideTrigger", modal.panel.name, Vector3.zero, Vector3.zero);
			// Fill runs after the panel and Animator exist, so callers can build into m.panel and
			// add transitions and clip events, as Reward does.
			if (fill != null)
				fill(modal);
			return modal;
		}

		/// A particle rewarder: particles fly from its spawn point to the coin panel, which counts up.
		static ParticleRewarder Rewarder(string name, GameObject parent, GameObject coinPanel)
		{
			// The spawn point is the rewarder's own transform, and its panel is the CoinPanel
			// component read from the coin panel object.
			var rewarder = Host.Build.UI(name, parent).Add<ParticleRewarder>();
			rewarder.spawnPoint = rewarder.transform;
			rewarder.panel = coinPanel.GetComponent<CoinPanel>();
			// A new event with no listeners.
			rewarder.didCompleteAnim = new UnityEvent();
			return rewarder;
		}

		/// The modal that shows one reward: OK claims it (an openable one plays the open clip, whose
		/// events burst the particle effect and then hide the modal), and the watch-ad button doubles
		/// it where the group binds one.
		static T Reward<T>(string name, GameObject parent, GameObject coinPanel) where T : RewardModal
		{
			return Modal<T>(name, parent, m =>
			{
				// Only reward modals get the Shown to Opened transition. Its clip fires
				// OnRewardOpen at 0.5 s and OnRewardOpenFinished at 1.5 s, one second apart.
				m.anim.AddTransition("openRewardTrigger", "Shown", "Opened");
				m.anim.AddClipEvent("openRewardTrigger", null, "OnRewardOpen", 0.5f);
				m.anim.AddClipEvent("openRewardTrigger", null, "OnRewardOpenFinished", 1.5f);
				m.awesomeText = Host.Build.Text(name + "Title", m.panel, "Awesome!");
				// awesomeText and title refer to the same Text.
				m.title = m.awesomeText;
				m.image = Host.Build.Image(name + "Image", m.panel);
				m.message = Host.Build.Text(name + "Message", m.panel);
				var ok = Host.Build.Button(name + "OkButton", m.panel, m, "Confirm");
				// The button field holds the OK label's Text, not the Button component.
				m.button = Host.Build.Text(name + "OkText", ok.gameObject, "OK");
				// Built as a bare hidden object with no Button. Only the daily group adds an Image
				// and Button to it, so the promo and purchase rewards never get a working watch-ad
				// button.
				m.watchAdButton = Host.Build.UI(name + "WatchAdButton", m.panel);
				m.watchVideoToDouble = Host.Build.Text(name + "WatchAdText", m.watchAdButton, "Watch a video to double your rewards!");
				m.watchAdButton.SetActive(false);
				// Particles start from the reward image and fly through a rewarder owned by this
				// modal's panel, not the shared one.
				m.particleRewarderOrigin = m.image.transform;
				m.particleRewarder = Rewarder(name + "Rewarder", m.panel, coinPanel);
				// The open effect is built as a root object, then turned into a prefab for the
				// modal to hold.
				var effect = Host.Build.Obj("RewardOpenEffect");
				effect.Add<ParticleSystem>();
				m.particleEffect = Host.Build.Prefab(effect);
			});
		}

		static SettingsModalGroup Settings(GameObject canvas, GameObject coinPanel, GameObject credits, LanguageController language)
		{
			// usesCoinPanel is false here. The settings modal and both language modals are built
			// inside this one group.
			return Group<SettingsModalGroup>("SettingsGroup", canvas, ModalGroupType.Settings, coinPanel, false, g =>
			{
				g.creditsObject = credits;
				g.settingsModal = Modal<SettingsModal>("SettingsModal", g.gameObject, m =>
				{
					var p = m.panel;
					m.creditsObject = credits;
					m.settingsText = Host.Build.Text("SettingsTitle", p, "Settings");
					m.music = Host.Build.Text("MusicLabel", p, "Music");
					// Each switch routes its slider change to the modal method named here:
					// ToggleMusic or ToggleSFX.
					m.musicSlider = Switch("Music", p, m, "ToggleMusic");
					m.sfx = Host.Build.Text("SfxLabel", p, "Sound Effects");
					m.sfxSlider = Switch("Sfx", p, m, "ToggleSFX");
					// In both arrays index 0 is music and index 1 is sound effects, so the two
					// arrays must keep this order.
					m.onText = new[] { Host.Build.Text("MusicOn", p, "On"), Host.Build.Text("SfxOn", p, "On") };
					m.offText = new[] { Host.Build.Text("MusicOff", p, "Off"), Host.Build.Text("SfxOff", p, "Off") };
					m.languageLabelText = Host.Build.Text("LanguageLabel", p, "Language");
					// The starting label is the literal "ENGLISH".
					m.selectedLanguageText = Host.Build.Text("SelectedLanguage", p, "ENGLISH");
					m.moreGames = Host.Build.Text("MoreGamesText", Host.Build.Button("MoreGamesButton", p, m, "OpenMoreGames").gameObject, "More Games");
					m.creditsText = Host.Build.Text("CreditsText", Host.Build.Button("CreditsButton", p, m, "ShowCredits").gameObject, "Credits");
					m.privacyPolicy = Host.Build.Text("PrivacyPolicyText", Host.Build.Button("PrivacyPolicyButton", p, m, "PrivacyPolicy").gameObject, "Privacy Policy");
					m.dailyRewardsText = Host.Build.Text("DailyRewardsText", Host.Build.Button("DailyRewardsButton", p, m, "ShowDailyReward").gameObject, "Daily Rewards");
					Host.Build.Button("RestorePurchasesButton", p, m, "RestorePurchases");
					// One tap runs both listeners: OpenFacebookLogin first, then Close, in the
					// order they were added.
					Host.Build.Button("SettingsFacebookLoginButton", p, m, "OpenFacebookLogin").onClick.AddPersistentListener(m, "Close");
					m.facebookLogoutButton = Host.Build.Button("FacebookLogoutButton", p, m, "LogoutFromFacebook").gameObject;
					m.playFabId = Host.Build.Text("PlayFabId", p);
					m.applicationVersion = Host.Build.Text("GameVersion", p);
					// The button is a child of the version text, so tapping the version calls
					// ShowCheatPanel. The panel itself starts inactive.
					Host.Build.Button("GameVersionButton", m.applicationVersion.gameObject, m, "ShowCheatPanel");
					m.cheatPanel = CheatPanel(p);
					Host.Build.Button("SettingsCloseButton", p, m, "Close");

					// Built before the confirmation modal, because the confirm button closes this
					// modal too.
					m.languageModal = Modal<LanguageModal>("LanguageModal", g.gameObject);
					m.confirmationModal = Modal<LanguageModal>("LanguageConfirmModal", g.gameObject, c =>
					{
						// The confirmation reuses the LanguageModal type with an empty button
						// array, so it offers no language choices of its own.
						c.languageButtons = new LanguageButton[0];
						// The description text is stored on the LanguageController, not on the
						// modal.
						language.confirmationDescription = Host.Build.Text("LanguageConfirmText", c.panel);
						// Confirming calls SetLanguage, then closes the confirmation, then closes
						// the language list.
						var yes = Host.Build.Button("LanguageConfirmButton", c.panel, language, "SetLanguage");
						yes.onClick.AddPersistentListener(c, "Close");
						yes.onClick.AddPersistentListener(m.languageModal, "Close");
						m.confirmButtonText = Host.Build.Text("LanguageConfirmButtonText", yes.gameObject, "Confirm");
						m.denyButtonText = Host.Build.Text("LanguageDenyButtonText", Host.Build.Button("LanguageDenyButton", c.panel, c, "Close").gameObject, "Cancel");
					});
					// One button per SupportedLanguages value, named after it. Each tap first
					// calls SelectLanguage on its LanguageButton, then shows the confirmation,
					// which must already exist at this point.
					m.languageModal.languageButtons = System.Enum.GetValues(typeof(SupportedLanguages)).Cast<SupportedLanguages>().Select(l =>
					{
						// Built with no target or method; its listeners are added right after.
						var button = Host.Build.Button(l + "Button", m.languageModal.panel, null, null);
						var choice = button.gameObject.Add<LanguageButton>();
						choice.language = l;
						button.onClick.AddPersistentListener(choice, "SelectLanguage");
						button.onClick.AddPersistentListener(m.confirmationModal, "Show");
						return choice;
					}).ToArray();
					Host.Build.Button("LanguageCloseButton", m.languageModal.panel, m.languageModal, "Close");
					// The settings panel's language button opens the list modal.
					Host.Build.Button("LanguageButton", p, m.languageModal, "Show");
				});
			});
		}

		/// An on/off switch: tapping it flips the slider, whose change goes to the settings modal.
		static Switch Switch(string name, GameObject parent, SettingsModal modal, string toggle)
		{
			// A tap goes to the Switch's OnHandleClick, while the slider's value change goes to
			// the modal's toggle method.
			var button = Host.Build.Button(name + "Switch", parent, null, null);
			var sw = button.gameObject.Add<Switch>();
			button.onClick.AddPersistentListener(sw, "OnHandleClick");
			sw.slider = button.gameObject.Add<Slider>();
			sw.slider.onValueChanged.AddPersistentListener(modal, toggle);
			// The handle Image is read from the button object, and it swaps between the switch_on
			// and switch_off sprites.
			sw.handleImage = button.GetComponent<Image>();
			sw.handleOn = Assets.Sprite("switch_on");
			sw.handleOff = Assets.Sprite("switch_off");
			// Despite the field name offText, this is the Shade image object, not a Text.
			sw.offText = Host.Build.Image(name + "Shade", button.gameObject).gameObject;
			return sw;
		}

		/// <summary>
		/// A hidden panel inside settings. It holds a coin amount field and buttons for AddCoins,
		/// UnlockAllPrizes and ShowPermissionPanel, and is opened from the version text.
		/// </summary>
		static GameObject CheatPanel(GameObject parent)
		{
			var cheats = Host.Build.UI("CheatPanel", parent).Add<CheatPanel>();
			cheats.coinAmount = Host.Build.UI("CheatCoinAmount", cheats.gameObject).Add<InputField>();
			cheats.prizeItems = Assets.Get<PrizeItemData>("CheatPrizes");
			Host.Build.Button("CheatAddCoinsButton", cheats.gameObject, cheats, "AddCoins");
			Host.Build.Button("CheatUnlockPrizesButton", cheats.gameObject, cheats, "UnlockAllPrizes");
			Host.Build.Button("CheatPermissionButton", cheats.gameObject, cheats, "ShowPermissionPanel");
			cheats.gameObject.SetActive(false);
			return cheats.gameObject;
		}

		static CloudSyncModalGroup CloudSync(GameObject canvas, GameObject coinPanel)
		{
			// usesCoinPanel is false. The group holds three modals: conflict, confirmation and
			// success.
			return Group<CloudSyncModalGroup>("CloudSyncGroup", canvas, ModalGroupType.CloudSync, coinPanel, false, g =>
			{
				g.conflictModal = Modal<CloudSyncConflictModal>("CloudSyncConflictModal", g.gameObject, m =>
				{
					Host.Build.Text("CloudSyncConflictTitle", m.panel, "Choose the progress to keep");
					m.keepLocal = SyncItem("KeepLocal", m.panel);
					// Both choice buttons call OnSelectItem and pass their own data item as the
					// argument.
					Host.Build.Button("KeepLocalButton", m.keepLocal.gameObject, m, "OnSelectItem", m.keepLocal);
					m.loadCloud = SyncItem("LoadCloud", m.panel);
					Host.Build.Button("LoadCloudButton", m.loadCloud.gameObject, m, "OnSelectItem", m.loadCloud);
					Host.Build.Button("CloudSyncSelectButton", m.panel, m, "ConfirmSelection");
				});
				g.confirmationModal = Modal<CloudSyncConfirmationModal>("CloudSyncConfirmationModal", g.gameObject, m =>
				{
					m.syncDataItem = SyncItem("SelectedData", m.panel);
					m.confirmationText = Host.Build.Text("CloudSyncConfirmText", m.panel);
					m.confirmationText2 = Host.Build.Text("CloudSyncConfirmText2", m.panel);
					Host.Build.Text("CloudSyncTypeYes", m.panel, "Type YES to confirm");
					m.confirmationField = Host.Build.UI("CloudSyncConfirmField", m.panel).Add<InputField>();
					// CapitalizeResponse runs on every change to the typed confirmation.
					m.confirmationField.onValueChanged.AddPersistentListener(m, "CapitalizeResponse");
					Host.Build.Button("CloudSyncConfirmButton", m.panel, m, "ConfirmCloudSync");
					Host.Build.Button("CloudSyncCancelButton", m.panel, m, "Close");
				});
				g.successModal = Modal<CloudSyncSuccessModal>("CloudSyncSuccessModal", g.gameObject, m =>
				{
					Host.Build.Text("CloudSyncSuccessText", m.panel, "Your progress is synced.");
					// The OK label is stored on the group (g.ok), not on the success modal.
					g.ok = Host.Build.Text("CloudSyncOkText", Host.Build.Button("CloudSyncOkButton", m.panel, m, "Confirm").gameObject, "OK");
				});
			});
		}

		/// One side of a sync conflict: its coins and the time it was saved, with the selection mark.
		static CloudSyncDataItem SyncItem(string name, GameObject parent)
		{
			// A side's indicator swaps between two sprites. Its RadioButton has its own "Selected"
			// text, which starts hidden.
			var item = Host.Build.UI(name, parent).Add<CloudSyncDataItem>();
			item._selectedIndicator = Host.Build.Image(name + "Indicator", item.gameObject);
			item._selectedImage = Assets.Sprite("sync_selected");
			item._unselectedImage = Assets.Sprite("sync_unselected");
			item._button = item.gameObject.Add<RadioButton>();
			item._button._selectedIndicator = Host.Build.Text(name + "Selected", item.gameObject, "Selected").gameObject;
			item._button._selectedIndicator.SetActive(false);
			item.coinsText = Host.Build.Text(name + "Coins", item.gameObject);
			item.timestamp = Host.Build.Text(name + "Time", item.gameObject);
			return item;
		}

		static FacebookModalGroup Facebook(GameObject canvas, GameObject coinPanel)
		{
			// usesCoinPanel is true here, as for the daily, welcome, promo, shop, no-coins and
			// no-power-ups groups. It is false for settings, cloud sync and permission.
			return Group<FacebookModalGroup>("FacebookGroup", canvas, ModalGroupType.FacebookLogin, coinPanel, true, g =>
			{
				g.facebookLoginModal = Modal<FacebookLoginModal>("FacebookLoginModal", g.gameObject, m =>
				{
					var p = m.panel;
					m.connectToFB = Host.Build.Text("FacebookTitle", p, "Connect to Facebook");
					m.get100coinsforFREE = Host.Build.Text("FacebookReward", p, "Get 100 FREE coins");
					m.backupyourprogress = Host.Build.Text("FacebookBackup", p, "Back up your progress");
					m.layacrossmultipledevices = Host.Build.Text("FacebookDevices", p, "Play on multiple devices");
					m.loginButton = Host.Build.Button("FacebookModalLoginButton", p, m, "LoginToFacebook");
					m.loginWithFB = Host.Build.Text("FacebookLoginText", m.loginButton.gameObject, "Log in with Facebook");
					Host.Build.Button("FacebookCloseButton", p, m, "Close");
					// Reward particles start from the login button.
					m.particleRewarderOrigin = m.loginButton.transform;
					m.particleRewarder = Rewarder("FacebookRewarder", p, coinPanel);
				});
				g.facebookLoginErrorModal = Modal<FacebookLoginErrorModal>("FacebookLoginErrorModal", g.gameObject, m =>
				{
					m.facebookFail = Host.Build.Text("FacebookFailText", m.panel);
					Host.Build.Button("FacebookErrorOkButton", m.panel, m, "Confirm");
				});
			});
		}

		static DailyRewardModalGroup Daily(GameObject canvas, GameObject coinPanel, RewardHandler rewardHandler)
		{
			// The daily group holds the calendar modal, a reward modal and the ad handler that
			// doubles that reward.
			return Group<DailyRewardModalGroup>("DailyRewardGroup", canvas, ModalGroupType.DailyReward, coinPanel, true, g =>
			{
				g.dailyRewardModal = Modal<DailyRewardModal>("DailyRewardModal", g.gameObject, m =>
				{
					m.dailyRewardsText = Host.Build.Text("DailyRewardTitle", m.panel, "Daily Rewards");
					m.rewardPrefabs = Assets.Get<RewardPrefab>("RewardPrefab");
					// Range(1, 5) yields 1 through 5, so the rows are DailyRow1 to DailyRow5.
					// rowLimit is set to 6 on its own.
					m.rows = Enumerable.Range(1, 5).Select(i => Host.Build.UI("DailyRow" + i, m.panel)).ToList();
					m.rowLimit = 6;
					// Closing also drops the reward chain's hooks, left when the track had nothing to earn.
					Host.Build.Button("DailyRewardCloseButton", m.panel, m, "Close").onClick.AddPersistentListener(rewardHandler, "RemoveRewards");
				});
				g.rewardModal = Reward<RewardModal>("DailyPrize", g.gameObject, coinPanel);
				// The handler takes the reward modal and its watch-ad object, and multiplier 2
				// doubles the reward.
				g.adRewardHandler = g.gameObject.Add<AdRewardHandler>();
				g.adRewardHandler.rewardModal = g.rewardModal;
				g.adRewardHandler.watchAdButton = g.rewardModal.watchAdButton;
				g.adRewardHandler.multiplier = 2;
				// This is where the reward's watch-ad object gets its Image and Button, wired to
				// the handler's ShowAd.
				g.rewardModal.watchAdButton.Add<Image>();
				g.rewardModal.watchAdButton.Add<Button>().onClick.AddPersistentListener(g.adRewardHandler, "ShowAd");
			});
		}

		static InitialRewardModalGroup Initial(GameObject canvas, GameObject coinPanel, GameObject credits)
		{
			return Group<InitialRewardModalGroup>("InitialRewardGroup", canvas, ModalGroupType.InitialReward, coinPanel, true, g =>
			{
				// Confirm both accepts the welcome and serves as the origin for that modal's own
				// rewarder.
				g.initialRewardModal = Modal<InitialRewardModal>("InitialRewardModal", g.gameObject, m =>
				{
					m.creditsObject = credits;
					m.welcomeText = Host.Build.Text("WelcomeTitle", m.panel, "Welcome!");
					m.descriptionText = Host.Build.Text("WelcomeText", m.panel);
					var confirm = Host.Build.Button("WelcomeConfirmButton", m.panel, m, "Confirm");
					m.confirmText = Host.Build.Text("WelcomeConfirmText", confirm.gameObject, "Confirm");
					m.particleRewarderOrigin = confirm.transform;
					m.particleRewarder = Rewarder("WelcomeRewarder", m.panel, coinPanel);
				});
			});
		}

		static PromoModalGroup Promo(GameObject canvas, GameObject coinPanel, PromoHandler handler)
		{
			return Group<PromoModalGroup>("PromoGroup", canvas, ModalGroupType.PromoReward, coinPanel, true, g =>
			{
				// The PromoHandler is given this group's reward modal, so promos show inside the
				// queued group.
				g.promoModal = Reward<RewardModal>("PromoPrize", g.gameObject, coinPanel);
				handler.promoModal = g.promoModal;
			});
		}

		static ShopItemInfoModalGroup ShopItemInfo(GameObject canvas, GameObject coinPanel, ParticleRewarder shared)
		{
			// The group holds five modals: item info, power-up info, power-up failure, purchase
			// failure and a purchase reward.
			return Group<ShopItemInfoModalGroup>("ShopItemInfoGroup", canvas, ModalGroupType.PurchaseShopItem, coinPanel, true, g =>
			{
				g.shopItemInfoModal = Modal<ShopItemInfoModal>("ShopItemInfoModal", g.gameObject, m =>
				{
					ItemInfo(m, "ShopItem");
					m.buyButton = Host.Build.Button("ShopItemBuyButton", m.panel, m, "BuyItem");
					Host.Build.Button("ShopItemCloseButton", m.panel, m, "Close");
				});
				// named is true, so the shop's power-up info gets an item name text.
				g.powerupShopItemInfoModal = PowerupInfo("PowerupInfoModal", g.gameObject, true);
				g.purchasePowerupFailedModal = Modal<PurchasePowerupFailedModal>("PowerupFailedModal", g.gameObject, m =>
				{
					// This modal uses the shared rewarder from the modal canvas, with its own
					// panel as the particle origin.
					m.particleRewarder = shared;
					m.particleRewarderOrigin = m.panel.transform;
					m.powerupImage = Host.Build.Image("PowerupFailedImage", m.panel);
					m.needMoreCoinsText = Host.Build.Text("PowerupFailedTitle", m.panel, "Need More Coins!");
					m.dontHaveEnoughText = Host.Build.Text("PowerupFailedText", m.panel);
					m.rewardAmount = Host.Build.Text("PowerupFailedAdCoins", m.panel);
					m.watchVideo = Host.Build.Text("PowerupFailedWatchText", Host.Build.Button("PowerupFailedWatchAdButton", m.panel, m, "WatchAd").gameObject, "Watch a Video");
					Host.Build.Button("PowerupFailedCloseButton", m.panel, m, "Close");
				});
				g.purchaseFailedModal = Modal<PurchaseFailedModal>("PurchaseFailedModal", g.gameObject, m =>
				{
					Host.Build.Text("PurchaseFailedText", m.panel, "The purchase did not go through.");
					Host.Build.Button("PurchaseFailedOkButton", m.panel, m, "Close");
				});
				g.rewardModal = Reward<RewardModal>("PurchasePrize", g.gameObject, coinPanel);
			});
		}

		/// <summary>
		/// Fills the four fields that item info shows: image, name, description and cost, each
		/// named from the prefix.
		/// </summary>
		static void ItemInfo(ShopItemInfoModal m, string name)
		{
			m.itemSprite = Host.Build.Image(name + "Image", m.panel);
			m.itemName = Host.Build.Text(name + "Name", m.panel);
			m.itemDescription = Host.Build.Text(name + "Description", m.panel);
			m.itemCost = Host.Build.Text(name + "Cost", m.panel);
		}

		/// The power-up info modal: the quantity to buy (plus and minus) and its cost in coins. The
		/// shop's shows the item's name; the no-power-ups warning shares its object with the warning
		/// modal, which names the power-up instead.
		static PowerupShopItemInfoModal PowerupInfo(string name, GameObject parent, bool named)
		{
			// With named false, itemName is never assigned. The buy button is the particle origin,
			// but no rewarder is set here.
			return Modal<PowerupShopItemInfoModal>(name, parent, m =>
			{
				var p = m.panel;
				m.itemSprite = Host.Build.Image(name + "Image", p);
				if (named)
					m.itemName = Host.Build.Text(name + "Name", p);
				m.itemDescription = Host.Build.Text(name + "Description", p);
				m.gameNamePanel = Host.Build.UI(name + "GamePanel", p);
				m.gameLabel = Host.Build.Text(name + "GameLabel", m.gameNamePanel, "Game");
				m.gameName = Host.Build.Text(name + "GameName", m.gameNamePanel);
				m.itemQty = Host.Build.Text(name + "Qty", p);
				m.addButton = Host.Build.Button(name + "AddButton", p, m, "AddQty");
				m.subtractButton = Host.Build.Button(name + "SubtractButton", p, m, "SubtractQty");
				m.itemCost = Host.Build.Text(name + "Cost", p);
				m.buyButton = Host.Build.Button(name + "BuyButton", p, m, "BuyItem");
				Host.Build.Button(name + "CloseButton", p, m, "Close");
				m.particleRewarderOrigin = m.buyButton.transform;
			});
		}

		static NoCoinsWarningModalGroup NoCoins(GameObject canvas, GameObject coinPanel)
		{
			return Group<NoCoinsWarningModalGroup>("NoCoinsGroup", canvas, ModalGroupType.NoCoinsWarning, coinPanel, true, g =>
			{
				g.noCoinsWarningModal = Modal<NoCoinsWarningModal>("NoCoinsModal", g.gameObject, m =>
				{
					m.needMoreCoins = Host.Build.Text("NoCoinsTitle", m.panel, "Need More Coins!");
					m.notEnoughCoinsToPlay = Host.Build.Text("NoCoinsText", m.panel, "You don't have enough coins to play.");
					m.goToShop = Host.Build.Text("NoCoinsShopText", Host.Build.Button("NoCoinsShopButton", m.panel, m, "GoToShop").gameObject, "Go to Shop");
					Host.Build.Button("NoCoinsCloseButton", m.panel, m, "Close");
				});
			});
		}

		static NoPowerUpWarningModalGroup NoPowerups(GameObject canvas, GameObject coinPanel)
		{
			return Group<NoPowerUpWarningModalGroup>("NoPowerupsGroup", canvas, ModalGroupType.NoPowerupsWarning, coinPanel, true, g =>
			{
				g.powerupShopItemInfoModal = PowerupInfo("NoPowerupsModal", g.gameObject, false);
				// One object carries both modal components, and the warning reuses the info
				// modal's panel, Animator and image. So the warning's text and shop button share
				// the panel with the quantity and buy controls.
				var warning = g.powerupShopItemInfoModal.gameObject.Add<NoPowerupsWarningModal>();
				var p = g.powerupShopItemInfoModal.panel;
				warning.panel = p;
				warning.anim = g.powerupShopItemInfoModal.anim;
				warning.ohNoText = Host.Build.Text("NoPowerupsTitle", p, "Oh no!");
				warning.powerupImage = g.powerupShopItemInfoModal.itemSprite;
				warning.descriptionText = Host.Build.Text("NoPowerupsText", p);
				warning.gameNameText = Host.Build.Text("NoPowerupsGame", p);
				Host.Build.Button("NoPowerupsShopButton", p, warning, "GoToShop");
				g.noPowerupsWarningModal = warning;
			});
		}

		/// The storage permission prompt that an ad failure leads to: allow or deny.
		static GrantPermissionInfoModal PermissionInfo(string name, GameObject parent)
		{
			// Called twice, for the permission group and for the alert, with different names so
			// each gets its own child names.
			return Modal<GrantPermissionInfoModal>(name, parent, m =>
			{
				m.adPermissionDetails = Host.Build.Text(name + "Details", m.panel);
				m.allowText = Host.Build.Text(name + "AllowText", Host.Build.Button(name + "AllowButton", m.panel, m, "Allow").gameObject, "Allow");
				m.denyText = Host.Build.Text(name + "DenyText", Host.Build.Button(name + "DenyButton", m.panel, m, "Deny").gameObject, "Cancel");
			});
		}

		/// A day of the daily reward calendar, a prefab that RewardPrefab names: the picture, and the
		/// mark of an earned day ("Earned") that its Show clip grows.
		static void DailyCell(string name, bool large)
		{
			// The large flag picks CellItemLarge over CellItem. The Show clip poses the "Obtained"
			// child from zero to one, and the finished object is registered as a prefab under its
			// name.
			var go = Host.Build.UI(name);
			var cell = large ? go.Add<CellItemLarge>() : go.Add<CellItem>();
			cell.image = go.Add<Image>();
			cell.obtainedRoot = Host.Build.Text("Obtained", go, "Earned").gameObject;
			go.Add<Animator>().AddClipPose("Show", "Obtained", Vector3.zero, Vector3.one);
			Assets.Register(name, Host.Build.Prefab(go));
		}

		/// The currency burst: its particles (a coin image each) fly out, wait and home in on the
		/// coin panel, each landing counting the panel up.
		static GameObject Burst()
		{
			// The coin particle prefab: an Image, a CurrencyItem and the Animator that item holds.
			var particle = Host.Build.UI("CoinParticle");
			particle.Add<Image>();
			var item = particle.Add<CurrencyItem>();
			item.animator = particle.Add<Animator>();
			var burst = Host.Build.UI("CurrencyBurst");
			var b = burst.Add<PACurrencyBurst>();
			b.particlePrefab = Host.Build.Prefab(particle);
			// Both move curves rise linearly from 0 to 1 over the unit range.
			b.awayMoveCurve = b.towardMoveCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			// Linear(0, 0, 1, 0) holds the value 0 at both ends, so these four curves stay at 0
			// throughout.
			b.awayAnimCurve = b.towardAnimCurve = b.awayEaseCurve = b.towardEaseCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);
			// waitTime is 0.2 seconds.
			b.waitTime = 0.2f;
			return Host.Build.Prefab(burst);
		}
	}
}
