// Build index 4, the alien whacker machine: six holes on a board under an orthographic camera (a
// touch at pixel (360 + 100 x, 640 + 100 z) reaches the hole at world (x, z)), whose poppers raise
// the round's items; the round and start timers, lives, the bonus rounds' prizes, three powerups,
// the start and continue panels and the coin panel.
using System.Collections.Generic;
using Lanretor.Recycler;
using Lanretor.Util;
using UnityEngine;
using B = Host.Build;

namespace Host
{
	static class AlienWhackerScene
	{
		// The item and prize prefabs of this run's data (data/whacker.json); Engine.Reset destroys them.
		static GameObject s_Loaded;

		static readonly Vector3 Popped = new Vector3(0f, 0.5f, 0f), Floating = new Vector3(0f, 1.5f, 0f), Down = new Vector3(0f, -1f, 0f);

		public static void Build()
		{
			LoadData();

			var cameraObject = B.Obj("Main Camera", null, "MainCamera");
			cameraObject.transform.position = new Vector3(0f, 12f, 0f);
			cameraObject.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			var camera = cameraObject.Add<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 6.4f;
			var gameCamera = cameraObject.Add<GameCamera>();
			gameCamera.gameCamera = camera;

			B.Obj("Recycler").Add<ObjectRecycler>().prefabs = new[] { Particles("whack_particles"), Particles("lucky_coin_particles"), Particles("gravity_particles"), Particles("prize_particles") };

			// The machine: its board with the holes, and the components that run the rounds.
			var machineObject = B.Obj("AlienWhacker");
			var whackamole = machineObject.Add<Whackamole>();
			var audio = machineObject.Add<AudioSource>();
			var board = B.Obj("Board", machineObject);
			board.transform.localPosition = new Vector3(0f, -0.5f, 0f);
			board.Add<BoxCollider>().size = new Vector3(10f, 1f, 10f);

			var popController = machineObject.Add<PopController>();
			popController.audioSource = audio;
			popController.poppers = new List<Popper>();
			popController.OnPopControllerPopEvent = new PopController.PopControllerEvent();
			popController.OnPopControllerPopEvent.AddPersistentListener(whackamole, "OnPopControllerPop");
			popController.OnPopControllerReturnEvent = new PopController.PopControllerEvent();
			popController.OnPopControllerReturnEvent.AddPersistentListener(whackamole, "OnPopControllerReturn");
			for (int i = 0; i < 6; i++)
				popController.poppers.Add(Hole(i, machineObject, whackamole));

			var moleSpawner = machineObject.Add<MoleSpawner>();
			moleSpawner.itemData = Assets.Get<WhackamoleItemData>("WhackerItems");

			var roundManager = machineObject.Add<RoundManager>();
			roundManager.roundData = Assets.Get<WhackamoleRoundData>("WhackerRounds");
			roundManager.roundTimer = machineObject.Add<CountdownTimer>();
			machineObject.Add<HitHandler>().roundManager = roundManager;

			var prizeManager = machineObject.Add<WhackamolePrizeManager>();
			prizeManager.prizeItemData = Assets.Get<PrizeItemData>("WhackerPrizes");
			prizeManager.roundManager = roundManager;
			prizeManager.singleCoinChance = new[] { 60f, 50f, 40f };
			prizeManager.coinBundleChance = new[] { 30f, 30f, 30f };
			prizeManager.prizeChance = new[] { 10f, 20f, 30f };
			var prizeHandler = machineObject.Add<PrizeHandler>();
			prizeHandler.prizeManager = prizeManager;
			prizeHandler.prizeContainer = B.Obj("PrizeContainer", machineObject).transform;
			prizeHandler.prizeContainer.localPosition = new Vector3(0f, 2f, 0f);
			prizeHandler.spawnPoint = prizeHandler.prizeContainer;
			prizeHandler.prizePrefab = Common.PrizeEffect();
			prizeHandler.audioSource = audio;
			prizeHandler.OnEndShowPrizeEvent = new PrizeHandler.PrizeHandleEvent();
			prizeHandler.OnEndShowPrizeEvent.AddPersistentListener(whackamole, "OnRoundEnd");

			var powerupHandler = machineObject.Add<WhackamolePowerupHandler>();
			powerupHandler.machine = whackamole;
			powerupHandler.gravityPowerTransform = machineObject.transform;

			var life = machineObject.Add<Life>();

			var startTimerObject = B.Obj("StartTimer");
			startTimerObject.Add<AudioSource>();
			var startTimer = startTimerObject.Add<StartTimer>();
			startTimer.timer = startTimerObject.Add<CountdownTimer>();
			startTimer.timer.countdownTime = 3f;
			startTimer.counters = new[] { Assets.Sprite("count_3"), Assets.Sprite("count_2"), Assets.Sprite("count_1") };

			var xMark = B.Obj("XMark");
			xMark.Add<TimedLife>();

			// The screen: the coin panel, the game's labels, the powerups and the start and continue panels.
			var managerObject = B.Obj("WhackamoleManager");
			var manager = managerObject.Add<WhackamoleManager>();
			var continueHandler = managerObject.Add<ContinueHandler>();
			var canvas = B.UI("WhackerCanvas");
			canvas.Add<Canvas>();
			var coinPanel = Common.CoinPanel(canvas, manager).GetComponent<CoinPanel>();
			B.Button("MenuButton", canvas, manager, "BackToMenu");
			startTimer.startTimerImage = B.Image("Countdown", canvas);
			startTimer.startTimerImage.gameObject.SetActive(false);
			var scoreCaption = B.Text("ScoreCaption", canvas, "Score");
			var scoreLabel = B.Text("Score", canvas, "0");
			life.lifeLabel = B.Text("Lives", canvas);

			var roundUI = machineObject.Add<RoundUI>();
			roundUI.roundGroup = B.UI("RoundGroup", canvas);
			var levelCaption = B.Text("LevelCaption", roundUI.roundGroup, "Level");
			roundUI.round = B.Text("Round", roundUI.roundGroup);
			roundUI.bonusGroup = B.UI("BonusGroup", canvas).Inactive();
			B.Image("BonusBanner", roundUI.bonusGroup);
			var bonusLabel = B.Text("BonusLabel", roundUI.bonusGroup, "Bonus");
			roundUI.roundTimerImage = B.Image("RoundTimer", canvas);
			roundManager.roundUI = roundUI;

			powerupHandler.powerups = new[] {
				Powerup("Mallet", "MightyMalletKey", PowerupType.AW_MightyMallet, "aw_mighty_mallet", 0f, canvas, powerupHandler),
				Powerup("Lucky", "LuckyWhackerKey", PowerupType.AW_LuckyWhacker, "aw_lucky_whacker", 0f, canvas, powerupHandler),
				Powerup("Gravity", "ZeroGravityKey", PowerupType.AW_ZeroGravity, "aw_zero_gravity", 5f, canvas, powerupHandler),
			};

			var gamePanel = B.UI("GamePanel", canvas);
			var startPanel = B.UI("StartPanel", gamePanel).Add<StartPanel>();
			var ready = B.Text("ReadyText", startPanel.gameObject, "Get ready to whack!");
			var highScoreCaption = B.Text("HighScoreCaption", startPanel.gameObject, "High Score");
			startPanel.highScoreText = B.Text("HighScore", startPanel.gameObject, "0");
			var startButton = B.Button("StartButton", startPanel.gameObject, manager, "StartGame");
			var startText = B.Text("StartText", startButton.gameObject, "Start");
			continueHandler.continuePanel = B.UI("ContinuePanel", gamePanel).Inactive();
			B.Button("ContinueButton", continueHandler.continuePanel, continueHandler, "Continue");
			B.Button("NoThanksButton", continueHandler.continuePanel, continueHandler, "Decline");

			whackamole.popController = popController;
			whackamole.moleSpawner = moleSpawner;
			whackamole.roundManager = roundManager;
			whackamole.prizeHandler = prizeHandler;
			whackamole.powerupHandler = powerupHandler;
			whackamole.gameCamera = gameCamera;
			whackamole.coinBannerPrefab = coinPanel.coinBannerPrefab;
			whackamole.bannerParent = (RectTransform)canvas.transform;
			whackamole.startTimer = startTimer;
			whackamole.life = life;
			whackamole.xMark = B.Prefab(xMark);
			whackamole.level = levelCaption;
			whackamole.readyToWhackText = ready;
			whackamole.score = scoreCaption;
			whackamole.bonusLabel = bonusLabel;
			whackamole.startText = startText;
			whackamole.highScoreText = highScoreCaption;
			// Lucky Whacker's payout per hit: 1, 2 or 3 coins, weighted 70, 20, 10 (the weights of the
			// code's own example; the multipliers are plain ones).
			whackamole.luckyWhackerProb = new[] {
				new Whackamole.LuckyWhackerChance { multiplier = 1, percentChance = 70f },
				new Whackamole.LuckyWhackerChance { multiplier = 2, percentChance = 20f },
				new Whackamole.LuckyWhackerChance { multiplier = 3, percentChance = 10f },
			};

			manager.scoreLabel = scoreLabel;
			manager.gamePanel = gamePanel;
			manager.startPanel = startPanel;
			manager.startTimer = startTimer;
			manager.continueHandler = continueHandler;
			manager.machine = whackamole;
			manager.whackamole = whackamole;
			manager.powerupHandler = powerupHandler;
			manager.coinPanel = coinPanel;
		}

		/// One hole: the popper, whose Animator raises and lowers its container (the item's collider
		/// and place) as the clips would, and calls the clips' events.
		static Popper Hole(int i, GameObject parent, Whackamole whackamole)
		{
			var hole = B.Obj("Hole" + (i + 1), parent);
			hole.transform.localPosition = new Vector3(-2.4f + 2.4f * (i % 3), 0f, -2f + 4f * (i / 3));
			var container = B.Obj("Container", hole);
			container.transform.localPosition = Down;
			container.transform.localScale = Vector3.zero;
			container.Add<BoxCollider>().size = new Vector3(2f, 1f, 2f);
			var floater = container.Add<Floater>();
			floater.OnReturnFloaterEvent = new Floater.FloaterEvent();
			floater.OnReturnFloaterEvent.AddPersistentListener(whackamole, "OnReturnFloaters");

			var anim = B.Animator(hole, ("returnTrigger", null, "OnReturnPopper", 0.3f));
			anim.AddClipEvent("returnFromFloatTrigger", null, "OnReturnFromFloat", 0.5f);
			anim.AddTransition("popTrigger", null, "Popped");
			anim.AddTransition("floatTrigger", null, "Floating");
			anim.AddTransition("returnFromFloatTrigger", "Floating", "Popped");
			anim.AddTransition("returnTrigger", null, "Returned");
			anim.AddClipPose("popTrigger", "Container", Popped, Vector3.one);
			anim.AddClipPose("floatTrigger", "Container", Floating, Vector3.one);
			anim.AddClipPose("returnFromFloatTrigger", "Container", Popped, Vector3.one);
			anim.AddClipPose("returnTrigger", "Container", Down, Vector3.zero);

			var popper = hole.Add<Popper>();
			popper.container = container;
			popper.anim = anim;
			popper.floater = floater;
			popper.OnHitPopperEvent = new Popper.PopperEvent();
			popper.OnHitPopperEvent.AddPersistentListener(whackamole, "OnHitPopper", popper);
			popper.BeforeReturnPopperEvent = new Popper.PopperEvent();
			popper.BeforeReturnPopperEvent.AddPersistentListener(whackamole, "OnBeforeReturnPopper", popper);
			popper.OnReturnPopperEvent = new Popper.PopperEvent();
			popper.OnReturnPopperEvent.AddPersistentListener(whackamole, "OnReturnPopper", popper);
			return popper;
		}

		/// A powerup button: its stock, cooldown and duration; tapping it asks the handler to use it.
		/// The icon's "enable" clip ends with the event that makes the powerup usable again.
		static WhackamolePowerup Powerup(string name, string textKey, PowerupType type, string audioKey, float duration, GameObject parent, WhackamolePowerupHandler handler)
		{
			var button = B.Button(name + "Button", parent, null, null);
			var go = button.gameObject;
			var sound = go.Add<AudioSource>();
			B.Animator(go, ("enable", null, "EnablePowerup", 0.5f));
			var quantity = go.Add<Quantity>();
			quantity.quantityPanel = B.UI(name + "Stock", go);
			quantity.quantityLabel = B.Text(name + "Count", quantity.quantityPanel, "0");
			quantity.buyButton = B.Image(name + "Buy", go).gameObject;
			var powerup = go.Add<WhackamolePowerup>();
			powerup.cooldown = go.Add<Cooldown>();
			powerup.powerupType = type;
			powerup.duration = duration;
			powerup.powerupTimer = go.Add<CountdownTimer>();
			powerup.quantity = quantity;
			powerup.enabledImage = B.Image(name + "Fill", go);
			powerup.buttonSource = sound;
			powerup.powerupSource = sound;
			powerup.pUpText = B.Text(name + "Name", go, textKey);
			powerup.audioKey = audioKey;
			button.onClick.AddPersistentListener(handler, "UsePowerup", powerup);
			return powerup;
		}

		static Recyclable Particles(string key)
		{
			var go = B.Obj(key);
			var recyclable = go.Add<Recyclable>();
			recyclable.poolKey = key;
			go.Add<ParticleGroup>().particles = new ParticleSystem[0];
			return B.Prefab(recyclable);
		}

		/// The items a popper raises and the prizes, as the data names them; loaded once a run.
		static void LoadData()
		{
			if (s_Loaded != null)
				return;
			foreach (var item in new[] { "Alien", "Human", "Gift", "Life" })
			{
				var go = B.Obj(item);
				var mole = go.Add<Mole>();
				mole.audioSource = go.Add<AudioSource>();
				mole.particleSpawnPos = go.transform;
				B.Text("Item", go, item);
				s_Loaded = Assets.Register(item, B.Prefab(go));
			}
			foreach (var prize in new[] { "WhackerCoin", "WhackerCoinStack", "AlienPlush", "RayGun", "SpaceHelmet" })
			{
				var go = B.Obj(prize);
				go.Add<Rigidbody>();
				Assets.Register(prize, B.Prefab(go));
			}
			Assets.Load("whacker");
		}
	}
}
