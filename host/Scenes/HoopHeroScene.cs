// Build index 5, the hoop machine: the game manager (on "GameManager", as Ball looks it up), the
// hoop with its net trigger and ring, the balls and their flick input, the bonus round, the three
// power-ups, the continue offer and the HUD. The data (levels, hoop patterns, prizes) is data/hoop.json.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	static class HoopHeroScene
	{
		public static void Build()
		{
			// Prefabs that the data refers to: the bonus round's prizes, each a body that spins in
			// the prize container.
			foreach (var prize in new[] { "HoopCoin", "HoopCoinStack", "HoopTrophy", "HoopSneaker", "HoopJersey" })
				Assets.Register(prize, Prefab(Body(prize)));
			Assets.Load("hoop");

			var camera = Obj("Main Camera", null, "MainCamera");
			At(camera, 0f, 2f, -10f).Add<Camera>();

			var gameObj = Obj("GameManager");
			var machine = Obj("HoopMachine").Add<HoopMachine>();
			var sfx = Obj("MachineSFX", machine.gameObject);
			sfx.Add<AudioSource>().playOnAwake = false;
			var game = gameObj.Add<HoopGameManager>();
			var hoopManager = Obj("HoopManager").Add<HoopManager>();
			var ballManager = Obj("BallManager").Add<BallManager>();
			var bonus = Obj("BonusManager").Add<BonusManager>();
			var powerUps = Obj("PowerUpManager").Add<PowerUpManager>();
			var flick = Obj("FlickDetector").Add<FlickDetector>();
			var continueHandler = Obj("ContinueHandler").Add<ContinueHandler>();

			// The machine: the hoop that HoopManager slides left and right, with its ring (the
			// "bighoop" animation) and the net's trigger that scores each ball through it.
			var hoop = At(Obj("Hoop"), 0f, 4f, 6f);
			var ring = Obj("ring", hoop);
			ring.Add<BoxCollider>().size = new Vector3(1f, 0.1f, 1f);
			var ringAnim = ring.Add<Animator>();
			var backboard = At(Obj("Backboard", hoop, "HoopWall"), 0f, 1f, 0.6f);
			backboard.Add<BoxCollider>().size = new Vector3(2f, 1.5f, 0.1f);
			var net = At(Obj("Net", hoop), 0f, -0.3f, 0f);
			net.Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(0.8f, 0.2f, 0.8f); });
			var detector = net.Add<BallDetector>();
			var lights = Obj("HoopLights").Add<LightManager>();
			var spot = Obj("Spotlight", lights.gameObject).Add<Light>();
			spot.intensity = 4f;
			var rim = Obj("RimLights", lights.gameObject).Add<MeshRenderer>();
			lights.mainLight = spot;
			lights.rends = new Renderer[] { rim };
			lights.normalMats = new[] { Material("RimNormal") };
			lights.emissiveMats = new[] { Material("RimOnFire") };
			lights.fadeSpeed = 4f;
			detector.gameManager = game;
			detector.bonusManager = bonus;
			detector.ballManager = ballManager;
			detector.lightManager = lights;
			detector.netAnim = net.Add<Animator>();
			var slide = At(Obj("slide"), 0f, -1f, -3f);
			slide.Add<BoxCollider>().size = new Vector3(4f, 0.1f, 2f);
			var spawn = At(Obj("BallSpawn"), 0f, -0.5f, -4f);
			var despawner = At(Obj("Despawner"), 0f, -3f, 0f).Add<Despawner>();
			despawner.gameObject.Add<BoxCollider>().size = new Vector3(10f, 0.5f, 20f);
			despawner.ballManager = ballManager;
			despawner.detector = detector;
			despawner.point = spawn.transform;

			machine.gravityCoeff = -20f;
			machine.sfxParent = sfx.transform;

			hoopManager.machine = machine;
			hoopManager.gameManager = game;
			hoopManager.bonusManager = bonus;
			hoopManager.moveList = Assets.Get<MovementList>("HoopMovements");
			hoopManager.hoop = hoop.transform;
			hoopManager.ringAnim = ringAnim;

			var ball = Obj("ball");
			ball.Add<SphereCollider>().radius = 0.25f;
			ball.Add<Rigidbody>();
			ball.Add<MeshRenderer>();
			ball.Add<Ball>().fireEffect = Obj("FireEffect", ball).Inactive();
			ballManager.machine = machine;
			ballManager.bonusManager = bonus;
			ballManager.regularBallPrefab = Prefab(ball);
			ballManager.regularMaterial = Material("BallRegular");
			ballManager.timeMaterial = Material("BallTime");
			ballManager.prizeMaterial = Material("BallPrize");
			ballManager.spawnPoint = spawn.transform;
			ballManager.balls = new List<GameObject>();

			// The HUD: a camera canvas whose plane the flick input is read on.
			var hud = UI("HUD");
			var canvas = hud.Add<Canvas>();
			canvas.worldCamera = camera.GetComponent<Camera>();
			canvas.planeDistance = 5f;

			flick.hoopManager = hoopManager;
			flick.ballManager = ballManager;
			flick.machine = machine;
			flick.detector = detector;
			flick.hud = canvas;
			flick.topLimit = At(Obj("TopLimit"), 0f, 1.5f, -4f).transform;
			flick.bottomLimit = At(Obj("BottomLimit"), 0f, -1f, -4f).transform;
			flick.leftLimit = At(Obj("LeftLimit"), -1.8f, 0f, -4f).transform;
			flick.rightLimit = At(Obj("RightLimit"), 1.8f, 0f, -4f).transform;
			flick.leftXLimit = At(Obj("LeftXLimit"), -3.2f, 4f, 6f).transform;
			flick.rightXLimit = At(Obj("RightXLimit"), 3.2f, 4f, 6f).transform;
			flick.target = At(Obj("ShotTarget"), 0f, 4f, 6f).transform;
			flick.maxTime = 0.5f;
			flick.minDistance = 0.5f;
			flick.touchCount = 5;
			flick.holdDelay = 0.1f;
			flick.moveSpeed = 20f;

			// The bonus round shows each prize spinning in the container, with an effect.
			bonus.machine = machine;
			bonus.ballManager = ballManager;
			bonus.gameManager = game;
			bonus.prizeData = Assets.Get<PrizeItemData>("HoopPrizes");
			bonus.prizeContainer = At(Obj("PrizeContainer"), 0f, 3f, 2f).transform;
			var effect = Obj("PrizeEffect");
			effect.Add<ParticleSystem>();
			bonus.prizePrefab = Prefab(effect);
			bonus.spawnPoint = At(Obj("PrizeEffectPoint"), 0f, 3f, 2f).transform;

			powerUps.timeValue = 5;
			powerUps.gameManager = game;

			// Labels, texts and the start button.
			game.machine = machine;
			game.hoopLevelData = Assets.Get<HoopLevelData>("HoopLevels");
			game.continueHandler = continueHandler;
			game.hoopManager = hoopManager;
			game.ballManager = ballManager;
			game.bonusManager = bonus;
			game.powerUpManager = powerUps;
			game.detector = detector;
			game.scoreLabel = Text("ScoreLabel", hud);
			game.scoreText = bonus.scoreText = Text("Score", hud);
			game.highScoreLabel = Text("HighScoreLabel", hud);
			game.highScoreText = Text("HighScore", hud);
			game.levelText = bonus.levelText = Text("Level", hud);
			game.timerText = bonus.timerText = Text("Timer", hud);
			game.roundScoreLabel = Text("RoundLabel", hud);
			game.roundScoreText = bonus.roundScoreText = Text("RoundScore", hud);
			game.targetScoreLabel = Text("TargetLabel", hud);
			game.targetNextText = bonus.targetNextText = Text("Target", hud);
			game.announcer = Text("Announcer", hud);
			game.announcer.gameObject.SetActive(false);
			var start = Button("StartButton", hud, game, "StartGame");
			game.startBtn = start.gameObject;
			game.startBtnLabel = Text("StartLabel", start.gameObject);
			game.startDescription = Text("StartDescription", start.gameObject);
			game.countDownHolder = UI("CountDownHolder", hud).Inactive();
			// The countdown shows index 2, then 1, then 0: the digits 3, 2, 1.
			game.countdownImages = new GameObject[3];
			for (int i = 0; i < 3; i++)
				game.countdownImages[i] = Text("Count" + (i + 1), game.countDownHolder, (i + 1).ToString()).gameObject.Inactive();
			Button("BackButton", hud, game, "BackToMenu");

			// The power-up menu: its button opens the panel of the three power-ups.
			var menuButton = Button("PowerupButton", hud, null, null);
			var menu = menuButton.gameObject.Add<PowerupMenu>();
			menuButton.onClick.AddPersistentListener(menu, "TogglePowerups");
			menuButton.gameObject.Add<AudioSource>().playOnAwake = false;
			menu.pUpText = Text("PowerupLabel", menuButton.gameObject);
			menu.canOpen = true;
			// Off until a round starts: the game enables the menu on each start and disables it
			// between rounds.
			menuButton.interactable = false;
			var panel = UI("PowerupsPanel", hud);
			// The panel starts hidden, as the animator controller's default.
			var panelAnim = panel.Add<Animator>();
			panelAnim.SetBool("isHidden", true);
			panelAnim.AddClipEvent("isHidden", true, "OnHidden", 0.3f);
			panelAnim.AddClipEvent("isHidden", false, "OnShown", 0f);
			panel.Add<PanelSlide>();
			panel.transform.localScale = Vector3.zero;
			menu.powerupsPanelAnimator = panelAnim;
			game.powerupBtn = menu;
			game.powerups = new[]
			{
				PowerUp("TimeBonus", PowerupType.HH_TimeBonus, panel, powerUps),
				PowerUp("DoublePoint", PowerupType.HH_DoublePoint, panel, powerUps),
				PowerUp("BigHoop", PowerupType.HH_BigHoop, panel, powerUps),
			};

			// The continue offer at game over.
			var offer = UI("ContinuePanel", hud);
			var offerPanel = offer.Add<HoopContinuePanel>();
			offerPanel.continueHandler = continueHandler;
			offerPanel.gameManager = game;
			Text("ContinueTitle", offer, "Game Over");
			offerPanel.levelText = Text("ContinueLevel", offer);
			offerPanel.highScoreText = Text("ContinueHighScore", offer);
			Text("ContinueCost", offer, continueHandler.continueCost.ToString());
			Button("ContinueButton", offer, continueHandler, "Continue");
			Button("DeclineButton", offer, continueHandler, "Decline");
			continueHandler.continuePanel = offer.Inactive();

			game.coinPanel = Common.CoinPanel(hud, game).GetComponent<CoinPanel>();
		}

		static GameObject At(GameObject go, float x, float y, float z)
		{
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		static GameObject Body(string name)
		{
			var go = Obj(name);
			go.Add<Rigidbody>();
			go.Add<MeshRenderer>();
			return go;
		}

		static Material Material(string name)
		{
			return new Material { name = name };
		}

		/// A power-up button: its tap asks PowerUpManager to use it, its use and the end of its
		/// cooldown (the power-up's duration) call Activate and Deactivate. After the cooldown the
		/// icon's "enable" clip re-enables it.
		static HoopPowerUp PowerUp(string name, PowerupType type, GameObject panel, PowerUpManager manager)
		{
			var button = Button(name + "Button", panel, null, null);
			var go = button.gameObject;
			go.Add<Cooldown>();
			Animator(go, ("enable", null, "EnablePowerup", 0.5f));
			var quantity = go.Add<Quantity>();
			quantity.quantityPanel = UI(name + "Stock", go);
			quantity.quantityLabel = Text(name + "Count", quantity.quantityPanel);
			quantity.buyButton = Image(name + "Buy", go).gameObject;
			var powerUp = go.Add<HoopPowerUp>();
			powerUp.powerupType = type;
			powerUp.quantity = quantity;
			powerUp.enabledImage = Image(name + "Icon", go);
			powerUp.label = Text(name + "Label", go);
			powerUp.OnUsePowerupEvent = new HoopPowerUp.WhackamolePowerupEvent();
			powerUp.OnUsePowerupEvent.AddPersistentListener(manager, "Activate", powerUp);
			powerUp.OnEndPowerupDurationEvent = new HoopPowerUp.WhackamolePowerupEvent();
			powerUp.OnEndPowerupDurationEvent.AddPersistentListener(manager, "Deactivate", powerUp);
			button.onClick.AddPersistentListener(manager, "UsePowerup", powerUp);
			return powerUp;
		}

		/// What the power-up panel's show and hide clips do: the panel slides on and off the
		/// screen, here shown at full or zero scale.
		class PanelSlide : MonoBehaviour
		{
			void OnShown() { transform.localScale = Vector3.one; }
			void OnHidden() { transform.localScale = Vector3.zero; }
		}
	}
}
