// Build index 2, the crane machine (UFO Catcher): the prize pile and its spawner, the claw rig with its
// grab trigger and markers, the chute's collector, the camera, the crane and powerup buttons, the
// help panel, and the prefabs that a round spawns (items, banners, effects, the bomb).
using UnityEngine;
using UnityEngine.UI;
using B = Host.Build;

namespace Host
{
	static class CraneScene
	{
		/// The item prefabs that data/crane.json lists: key, coin value, prize or asteroid, size.
		static readonly (string key, int coinValue, bool isPrize, float size)[] Items =
		{
			("Asteroid", 1, false, 0.5f), ("GoldAsteroid", 5, false, 0.5f),
			("Robot", 0, true, 0.7f), ("Rocket", 0, true, 0.7f), ("Alien", 0, true, 0.7f), ("Planet", 0, true, 0.7f), ("Satellite", 0, true, 0.7f),
		};

		public static void Build()
		{
			foreach (var item in Items)
				Assets.Register(item.key, ItemPrefab(item.key, item.coinValue, item.isPrize, item.size));
			Assets.Load("crane");

			var manager = B.Obj("CraneManager").Add<CraneManager>();
			var camera = MainCamera();

			// The machine: a floor the height ray stops on, the pile's spawner, the chute.
			var machine = B.Obj("Machine");
			var floor = B.Obj("Floor", machine, "CraneFloor");
			floor.layer = LayerMask.NameToLayer("Prize");
			floor.transform.localPosition = new Vector3(0f, -0.05f, 0f);
			floor.Add<BoxCollider>().size = new Vector3(5f, 0.1f, 5f);
			var spawner = B.Obj("Items", machine).Add<CraneSpawner>();
			spawner.prizeList = Assets.Get<PrizeItemData>("CranePrizes");
			spawner.maxItemCount = 30;
			spawner.minItemCount = 20;
			spawner.spawnTimerWait = 0.1f;
			spawner.minSpawn = Marker("SpawnMin", machine, new Vector3(-1.2f, 0.4f, -1f));
			spawner.maxSpawn = Marker("SpawnMax", machine, new Vector3(1.5f, 0.4f, 1.5f));
			var collector = B.Obj("PrizeCollector", machine);
			collector.transform.localPosition = new Vector3(-1.9f, 0.5f, -1.9f);
			collector.Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(0.8f, 1f, 0.8f); });
			manager.collectArea = collector.Add<CraneCollector>();
			manager.craneSpawner = spawner;

			var crane = Claw(machine, manager, spawner.transform, camera.GetComponent<CameraLookAt>());
			manager.craneMachine = crane;
			manager.instaprize = Instaprize(machine, manager, camera);
			Controls(manager, crane);
			manager.bombPrefab = BombPrefab();
			manager.earnPrefab = Effect("EarnEffect", 1f);
			manager.earnPrefab.Add<AudioSource>();
			manager.earnPrefab.Add<EarnEffect>();
			manager.coinParticleEffect = Effect("CoinParticles", 1f);
		}

		/// The camera that looks at the machine and turns toward the claw while it drops.
		static Camera MainCamera()
		{
			var view = Marker("CameraTarget", null, new Vector3(0f, 0.5f, 0f));
			var go = B.Obj("Main Camera", null, "MainCamera");
			go.transform.position = new Vector3(0f, 5f, -6f);
			go.transform.rotation = Quaternion.LookRotation(view.position - go.transform.position);
			go.Add<CameraLookAt>(c => { c.targetTransform = view; c.defaultTransform = view; c.shouldFollow = true; c.lerpValue = 1f; });
			return go.Add<Camera>();
		}

		/// The claw: the component and the round's phases on "Crane", the moving arm with its grab
		/// trigger, fingers, magnet, light and UFO, and the markers it moves between.
		static CraneMachine Claw(GameObject machine, CraneManager manager, Transform itemParent, CameraLookAt lookAt)
		{
			var go = B.Obj("Crane", machine);
			var arm = B.Obj("ClawArm", go);
			var start = new Vector3(-1.2f, 4f, -1f);
			arm.transform.position = start;
			var grab = B.Obj("ClawGrab", arm);
			grab.transform.localPosition = new Vector3(0f, -0.6f, 0f);
			grab.Add<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(0.6f, 0.6f, 0.6f); });
			var grabPlayer = grab.Add<CraneGrabPlayer>();
			grabPlayer.roll = grab.Add<AudioSource>();
			var magnet = B.Obj("ClawMagnet", arm);
			magnet.transform.localPosition = new Vector3(0f, -0.6f, 0f);
			magnet.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 1f; });
			var ufo = B.Obj("UFO", arm).Add<UFO>();
			ufo.lights = new UFOLight[4];
			for (int i = 0; i < ufo.lights.Length; i++)
			{
				var light = B.Obj("UFOLight" + (i + 1), ufo.gameObject);
				ufo.lights[i] = light.Add<UFOLight>(l => { l.lightMesh = light.Add<MeshRenderer>(); l.light = light.Add<Light>(); });
			}

			var claw = go.Add<PhysicsClawMotorFaked>(c =>
			{
				c.armObj = arm;
				c.lightObject = B.Obj("ClawLight", arm).Inactive();
				c.magnet = magnet.Add<CraneMagnet>(m => m.particles = magnet.Add<ParticleSystem>());
				c.clawCenter = Marker("ClawCenter", arm, new Vector3(0f, -0.6f, 0f));
				c.rayStart = Marker("RayStart", arm, new Vector3(0f, -0.2f, 0f));
				c.maxHeight = Marker("ClawMaxHeight", machine, new Vector3(0f, start.y, 0f));
				c.minHeight = Marker("ClawMinHeight", machine, new Vector3(0f, 1f, 0f));
				c.clawHinges = new HingeJoint[3];
				c.grabColliders = new System.Collections.Generic.List<Collider>();
				for (int i = 0; i < c.clawHinges.Length; i++)
				{
					var finger = B.Obj("ClawFinger" + (i + 1), arm);
					finger.transform.localPosition = Quaternion.Euler(0f, 120f * i, 0f) * new Vector3(0f, -0.7f, 0.3f);
					c.grabColliders.Add(finger.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(0.1f, 0.4f, 0.1f); }));
					finger.Add<CollisionForwarder>();
					c.clawHinges[i] = finger.Add<HingeJoint>();
				}
				c.itemParent = itemParent;
				c.upCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
				c.downCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
				c.pickUpParticle = B.Obj("PickUpRays", arm).Add<ParticleSystem>();
				c.ufo = ufo;
				c.grabPlayer = grabPlayer;
				c.movingAudio = go.Add<AudioSource>();
				c.grabAudio = go.Add<AudioSource>();
				c.magnetAudio = go.Add<AudioSource>();
				c.openAudio = go.Add<AudioSource>();
				c.laserAudio = go.Add<AudioSource>();
				c.fastOpenDuration = 0.5f;
			});
			claw.Set("movingSpeed", 1f).Set("fastMovingSpeed", 2f).Set("raiseDuration", 2f).Set("lowerDuration", 2f)
				.Set("minBounds", Marker("ClawMinBounds", machine, start))
				.Set("maxBounds", Marker("ClawMaxBounds", machine, new Vector3(1.5f, start.y, 1.5f)))
				.Set("startMarker", Marker("ClawStart", machine, start))
				.Set("dropMarker", Marker("ClawDrop", machine, new Vector3(-1.9f, start.y, -1.9f)));

			return go.Add<CraneMachine>(m => { m.claw = claw; m.grabPlayer = grabPlayer; m.grabber = grabPlayer; m.lookAt = lookAt; m.manager = manager; m.clawButton = go.Add<CommonButton>(); });
		}

		/// The InstaPrize beam: a touch layer over the machine that takes the tapped prize, its hint
		/// text, and the drop point above the chute.
		static CraneInstaprizePowerup Instaprize(GameObject machine, CraneManager manager, Camera camera)
		{
			var go = B.Obj("InstaPrize", machine);
			go.Add<AudioSource>();
			var touch = B.Obj("InstaPrizeTouchLayer", go);
			touch.transform.localPosition = new Vector3(0f, 1.5f, 0f);
			touch.Add<BoxCollider>().size = new Vector3(5f, 3f, 5f);
			var canvas = B.UI("InstaPrizeCanvas", go).Add<Canvas>();
			var instaprize = go.Add<CraneInstaprizePowerup>(p =>
			{
				p.particleEffectShrink = Effect("ShrinkParticles", 1f);
				p.particleEffectSpawn = Effect("SpawnParticles", 1f);
				p.manager = manager;
				p.touchLayer = touch;
				p.textLayer = B.Text("InstaPrizeHint", canvas.gameObject, "Tap any prize to beam it straight into the chute!").gameObject;
				p.instraDropPoint = Marker("InstaPrizeDropPoint", machine, new Vector3(-1.9f, 2f, -1.9f));
				p.scaleHideAnimation = AnimationCurve.Linear(0f, 1f, 1f, 0f);
				p.scaleShowAnimation = AnimationCurve.Linear(0f, 0f, 1f, 1f);
				p.abducter = B.Obj("Abducter", go);
				p.particles = p.abducter.Add<ParticleSystem>();
			});
			touch.Add<CraneSelectLayer>(s => { s.instaprize = instaprize; s.godRay = B.Obj("GodRay", go).Inactive(); s.camera = camera; });
			return instaprize;
		}

		/// The screen's UI: the crane button, the powerup drawer with its three powerups, the help
		/// panel, and the banner and effect prefabs the manager spawns on it.
		static void Controls(CraneManager manager, CraneMachine crane)
		{
			var canvas = B.UI("CraneCanvas").Add<Canvas>().gameObject;
			manager.uiCanvas = canvas.transform;
			manager.collectedPoint = B.UI("CollectedPoint", canvas).transform;
			manager.coinBannerSpendTarget = B.UI("CoinBannerTarget", canvas).transform;
			manager.coinBannerPrefab = Common.CoinPanel(canvas, manager).GetComponent<CoinPanel>().coinBannerPrefab;
			manager.collectedEffect = PrizeCollectedEffect();

			var button = B.Button("CraneButton", canvas, null, null);
			// A press moves the round on and, the first time, starts the game (the play stat and
			// the help panel's hiding).
			B.Hold(button.gameObject, crane, "DidHoldButton", "DidReleaseButton");
			var start = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = UnityEngine.EventSystems.EventTriggerType.PointerDown };
			start.callback.AddPersistentListener(manager, "StartGame");
			button.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Add(start);
			manager.button = button.gameObject.Add<CraneButton>(b =>
			{
				b.image = b.GetComponent<Image>();
				b.sprites = new[] { Assets.Sprite("crane_button_forward"), Assets.Sprite("crane_button_right"), Assets.Sprite("crane_button_grab"), Assets.Sprite("crane_button_wait") };
			});

			// The drawer: its button opens and closes the panel (Animator bool isHidden, hidden at
			// start) and tells the manager, which locks the crane button while it is open.
			var menuButton = B.Button("PowerupMenuButton", canvas, null, null);
			var panel = B.UI("PowerupPanel", canvas);
			panel.transform.localScale = Vector3.zero;
			panel.Add<DrawerClip>();
			var panelAnimator = B.Animator(panel, ("isHidden", false, "SlideIn", 0f), ("isHidden", true, "SlideOut", 0f));
			panelAnimator.SetBool("isHidden", true);
			manager.powerupMenu = menuButton.gameObject.Add<PowerupMenu>(m =>
			{
				m.powerupsPanelAnimator = panelAnimator;
				m.canOpen = true;
				m.audioSource = menuButton.gameObject.Add<AudioSource>();
				m.pUpText = B.Text("PowerupMenuLabel", menuButton.gameObject);
			});
			menuButton.onClick.AddPersistentListener(manager.powerupMenu, "TogglePowerups");
			menuButton.onClick.AddPersistentListener(manager, "DidOpenPowerup");
			Powerup("InstaPrize", PowerupType.UC_InstaPrize, panel, manager);
			Powerup("Magnet", PowerupType.UC_Magnet, panel, manager);
			Powerup("Bomb", PowerupType.UC_Bomb, panel, manager);

			// The help panel: the manager fills its two rows from the localized text.
			manager.helpPanel = B.UI("HelpPanel", canvas);
			manager.segments = new[] { B.UI("HelpRow1", manager.helpPanel), B.UI("HelpRow2", manager.helpPanel) };
			manager.textSegment = new[] { B.Prefab(B.Text("HelpText", null)), B.Prefab(B.Text("HelpCost", null)) };
		}

		/// A powerup button: a tap checks the stock (the no-powerups warning when there is none),
		/// then uses one, which triggers the manager's effect.
		static void Powerup(string name, PowerupType type, GameObject panel, CraneManager manager)
		{
			var button = B.Button(name + "Button", panel, null, null);
			var go = button.gameObject;
			go.Add<Cooldown>();
			go.Add<Animator>();
			var count = B.UI(name + "Count", go);
			var quantity = go.Add<Quantity>(q =>
			{
				q.quantityPanel = count;
				q.quantityLabel = B.Text(name + "CountText", count);
				q.buyButton = B.Image(name + "Buy", go).gameObject;
			});
			var powerup = go.Add<CranePowerup>(p =>
			{
				p.powerupType = type;
				p.enabledImage = button.GetComponent<Image>();
				p.buttonSource = go.Add<AudioSource>();
				p.pUpText = B.Text(name + "Label", go);
				p.OnPowerupTrigger = new CranePowerup.CranePowerupEvent();
				p.OnPowerupTrigger.AddPersistentListener(manager, "UsePowerup");
			});
			powerup.Set("quantity", quantity);
			button.onClick.AddPersistentListener(manager, "OnUsePowerup", powerup);
			button.onClick.AddPersistentListener(powerup, "Use", 1);
		}

		/// The "Prize Collected!" effect: its clip starts on willShowPrizeEffect and ends with the
		/// DidFinishAnimation event.
		static GameObject PrizeCollectedEffect()
		{
			var go = B.UI("PrizeCollectedEffect", null);
			B.Text("PrizeCollectedText", go, "Prize Collected!");
			go.Add<CollectedEffect>(e => e.particles = go.Add<ParticleSystem>());
			go.Add<CranePrizeEffect>(e =>
			{
				e.anim = B.Animator(go, ("willShowPrizeEffect", true, "DidFinishAnimation", 2f));
				e.prizeParticlesSpawnPoint = go.transform;
				e.prefab = Effect("PrizeParticles", 1f);
			});
			return B.Prefab(go);
		}

		/// The bomb the Bomb powerup drops: a fuse that burns down, then a blast and smoke.
		static GameObject BombPrefab()
		{
			var go = B.Obj("Bomb");
			go.Add<Bomb>(b =>
			{
				b.fuseRect = B.Obj("BombFuse", go);
				b.body = go.Add<Rigidbody>();
				b.fullFusePos = new Vector3(0f, 0.3f, 0f);
				b.smokePrefab = Effect("BombSmoke", 1f);
				b.audioSource = go.Add<AudioSource>();
			});
			return B.Prefab(go);
		}

		/// A crane item: a body with a collider and a mesh, on the Prize layer (prizes, which the
		/// height ray and the InstaPrize tap see) or the Coin layer (asteroids).
		static GameObject ItemPrefab(string key, int coinValue, bool isPrize, float size)
		{
			var go = B.Obj(key);
			go.layer = LayerMask.NameToLayer(isPrize ? "Prize" : "Coin");
			go.Add<Rigidbody>();
			go.Add<BoxCollider>().size = Vector3.one * size;
			go.Add<MeshRenderer>();
			go.Add<CraneItem>(i => { i.key = key; i.coinValue = coinValue; i.isPrize = isPrize; });
			return B.Prefab(go);
		}

		/// A particle effect prefab that removes itself after its duration.
		static GameObject Effect(string name, float duration)
		{
			var go = B.Obj(name);
			go.Add<ParticleSystem>();
			go.Add<TimedLife>().duration = duration;
			return B.Prefab(go);
		}

		static Transform Marker(string name, GameObject parent, Vector3 position)
		{
			var go = B.Obj(name, parent);
			go.transform.localPosition = position;
			return go.transform;
		}

		/// The drawer's clips: showing slides the powerup panel on screen, hiding slides it off.
		class DrawerClip : MonoBehaviour
		{
			void SlideIn()
			{
				transform.localScale = Vector3.one;
			}

			void SlideOut()
			{
				transform.localScale = Vector3.zero;
			}
		}
	}
}
