// Build index 3, the coin pusher machine: the board with its pusher, walls and collectors, the item
// prefabs that data/pusher.json lists, the drop button and counter, the four power-ups, and the
// cheat panel that only a debug build offers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using CoinDozer;
using Lanretor.Recycler;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class CoinPusherScene
	{
		public static void Build()
		{
			// The item prefabs: the coins (the cheat panel's "dozercoin" carries its DozerItem), the
			// giant coin and the prizes.
			Assets.Register("Coin", Item<DozerCoin>("Coin", new Vector3(1f, 0.2f, 1f)));
			var dozerCoin = Item<DozerCoin>("Coin", new Vector3(1f, 0.2f, 1f));
			dozerCoin.Add<DozerItem>(i => { i.key = "Coin"; i.value = 1; });
			Assets.Register("GiantCoin", Item<GiantCoin>("GiantCoin", new Vector3(2f, 0.4f, 2f)));
			foreach (var prize in new[] { "Idol", "Mask", "Calendar" })
				Assets.Register(prize, Item<DozerPrize>(prize, new Vector3(0.8f, 0.8f, 0.8f)));
			Assets.Load("pusher");
			var itemData = Assets.Get<PrizeItemData>("PusherItems");

			var recycler = Obj("Recycler").Add<ObjectRecycler>();
			recycler.prefabs = new[] { Particles("bonus_particles"), Particles("giant_coin_particles"), Particles("prize_particles") };

			var cameraObj = Obj("GameCamera", null, "MainCamera");
			cameraObj.transform.position = new Vector3(0f, 8f, 0f);
			var gameCamera = cameraObj.Add<GameCamera>(c => c.gameCamera = cameraObj.Add<Camera>());

			// The board: the pusher sweeps coins towards the front edge (low z), where the collector is.
			var machineObj = Obj("Machine");
			var items = Obj("Items", machineObj);
			var floor = Box("Floor", machineObj, new Vector3(0f, 0.24f, 9f), new Vector3(6f, 0.5f, 14f), "Floor");
			var walls = new[] { Box("WallLeft", machineObj, new Vector3(-3.5f, 1f, 9f), new Vector3(1f, 2f, 14f)), Box("WallRight", machineObj, new Vector3(3.5f, 1f, 9f), new Vector3(1f, 2f, 14f)) };
			var pusherObj = Box("Pusher", machineObj, new Vector3(0f, 0.75f, 15f), new Vector3(6f, 0.5f, 2f), "Pusher");
			pusherObj.Add<Rigidbody>(r => r.isKinematic = true);
			var pusher = pusherObj.Add<Pusher>(p => { p.minZ = 14f; p.maxZ = 16f; });
			var swiper = Obj("Swiper", machineObj).Add<Swiper>();
			var collector = Box("Collector", machineObj, new Vector3(0f, -1f, 1f), new Vector3(6f, 1f, 1f));
			collector.GetComponent<BoxCollider>().isTrigger = true;
			collector.Add<AudioSource>();
			var coinCollector = collector.Add<CoinDozerCollector>();
			var minimumHeight = Obj("MinimumHeight", machineObj);
			minimumHeight.transform.position = new Vector3(0f, 1f, 3f);

			// The coin wall rises on both sides for activeTime seconds; its clips toggle the colliders
			// and particles, and the lowering one ends with OnLowerWall.
			var coinWallObj = Obj("CoinWall", machineObj);
			coinWallObj.Add<AudioSource>();
			var coinWallAnim = Animator(coinWallObj,
				("isRaised", true, "OnRaiseWall", 0f), ("isRaised", true, "ToggleStreamParticles", 0f), ("isRaised", true, "ToggleColliders", 0.5f),
				("isRaised", false, "OnMoveWall", 0f), ("isRaised", false, "ToggleStreamParticles", 0f), ("isRaised", false, "ToggleColliders", 0.5f),
				("isRaised", false, "OnLowerWall", 1f));
			coinWallAnim.AddClipEvent("isRaised", true, "ToggleRippleParticles", 0.5f, 1);
			coinWallAnim.AddClipEvent("isRaised", false, "ToggleRippleParticles", 0f, 0);
			var coinWall = coinWallObj.Add<MovableWall>();
			coinWallObj.Add<CoinWall>(w =>
			{
				w.colliders = new[] { Box("CoinWallLeft", coinWallObj, new Vector3(-2.9f, 1f, 4f), new Vector3(0.2f, 1f, 4f)).GetComponent<Collider>(), Box("CoinWallRight", coinWallObj, new Vector3(2.9f, 1f, 4f), new Vector3(0.2f, 1f, 4f)).GetComponent<Collider>() };
				foreach (var c in w.colliders)
					c.enabled = false;
				w.rippleParticles = new[] { Obj("Ripple", coinWallObj).Add<ParticleSystem>() };
				w.streamParticles = new[] { Obj("Stream", coinWallObj).Add<ParticleSystem>() };
			});

			// The bonus dividers rise the same way and open the bonus collectors between them.
			var dividersObj = Obj("BonusDividers", machineObj);
			dividersObj.Add<AudioSource>();
			Animator(dividersObj,
				("isRaised", true, "OnMoveWall", 0f), ("isRaised", true, "ToggleColliders", 0.5f), ("isRaised", true, "ToggleBonusCollectors", 0.5f),
				("isRaised", false, "OnMoveWall", 0f), ("isRaised", false, "ToggleColliders", 0.5f), ("isRaised", false, "ToggleBonusCollectors", 0.5f),
				("isRaised", false, "OnLowerWall", 1f));
			var dividers = dividersObj.Add<MovableWall>();
			var bonusCollectors = Obj("BonusCollectors", dividersObj);
			foreach (var side in new[] { "Left", "Right" })
			{
				var bonus = Box("Bonus" + side, bonusCollectors, new Vector3(side == "Left" ? -1.5f : 1.5f, 0.8f, 3f), new Vector3(1f, 0.5f, 0.5f));
				bonus.GetComponent<BoxCollider>().isTrigger = true;
				bonus.Add<BonusCollector>(b => b.particlesSpawnPoint = bonus.transform);
			}
			bonusCollectors.Inactive();
			dividersObj.Add<BonusDivider>(d =>
			{
				d.colliders = new[] { Box("DividerLeft", dividersObj, new Vector3(-0.75f, 0.8f, 3f), new Vector3(0.2f, 0.5f, 1f)).GetComponent<Collider>(), Box("DividerRight", dividersObj, new Vector3(0.75f, 0.8f, 3f), new Vector3(0.2f, 0.5f, 1f)).GetComponent<Collider>() };
				foreach (var c in d.colliders)
					c.enabled = false;
				d.bonusCollectors = bonusCollectors;
			});

			// Prizes and the giant coin fall from above the board; dropped coins come down the chute.
			var spawnerObj = Obj("ItemSpawner", machineObj);
			spawnerObj.transform.position = new Vector3(0f, 1.5f, 9f);
			var itemSpawner = spawnerObj.Add<DozerItemSpawner>(s =>
			{
				s.itemData = itemData;
				s.itemParent = items;
				s.spawnMinPosition = new Vector3(-2f, 0f, -2f);
				s.spawnMaxPosition = new Vector3(2f, 0f, 2f);
				s.spawnMaxRotation = new Vector3(0f, 360f, 0f);
			});
			SpawnPairs(itemSpawner, "dozercoin", dozerCoin);
			var prizeManager = spawnerObj.Add<DozerPrizeManager>();
			var chute = Obj("Chute", machineObj);
			chute.transform.position = new Vector3(0f, 3f, 13f);
			var chuteSpawner = Obj("CoinChute", chute).Add<CoinChuteSpawner>(s => { s.coinDozerItemData = itemData; s.chuteObject = chute; s.itemParent = items.transform; });
			var initSpawner = Obj("InitSpawner", machineObj).Add<InitSpawner>(s => { s.itemData = itemData; s.itemSpawner = itemSpawner; s.itemParent = items; s.walls = Array.ConvertAll(walls, w => w.GetComponent<Collider>()); });

			var machine = machineObj.Add<CoinDozerMachine>(m =>
			{
				m.itemSpawner = itemSpawner;
				m.items = items;
				m.coinChuteSpawner = chuteSpawner;
				m.floorCollider = floor;
				m.coinWall = coinWall;
				m.bonusDividers = dividers;
				m.pusher = pusher;
				m.swiper = swiper;
			});

			var managerObj = Obj("CoinDozerManager");
			var manager = managerObj.Add<CoinDozerManager>();

			// The player's UI.
			var canvas = UI("Canvas");
			canvas.Add<Canvas>();
			Button("DropCoinButton", canvas, machine, "SpawnCoin");
			var counter = UI("DropCounter", canvas);
			var stock = counter.Add<StockCounter>();
			counter.Add<CoinDropCounter>(c => c.coinImages = new[] { Image("DropCoin1", counter), Image("DropCoin2", counter), Image("DropCoin3", counter) });
			var powerups = new List<CoinDozerPowerup>();
			foreach (var p in new[] { ("CoinWall", PowerupType.CP_CoinWall), ("Bonus", PowerupType.CP_Bonus), ("Shake", PowerupType.CP_Shake), ("GiantCoin", PowerupType.CP_GiantCoin) })
				powerups.Add(Powerup(canvas, manager, p.Item1, p.Item2));
			Button("BackButton", canvas, manager, "BackToMenu");
			Button("CheatButton", canvas, manager, "ToggleCheatPanel").gameObject.SetActive(Debug.isDebugBuild);
			var cheatPanel = UI("CheatPanel", canvas);
			Button("DropPrizesButton", cheatPanel, machine, "DropPrizes", 0);
			Button("DropCoinsButton", cheatPanel, machine, "DropCoins", 0);
			Button("FlushCoinsButton", cheatPanel, machine, "FlushCoins");
			Button("ResetMachineButton", cheatPanel, manager, "ResetMachine");
			cheatPanel.Inactive();
			var banners = UI("Banners", canvas);
			var prizePoint = UI("PrizeEffectPoint", canvas);
			var coinPanel = Common.CoinPanel(canvas, manager).GetComponent<CoinPanel>();

			manager.cheatPanel = cheatPanel;
			manager.coinCollector = coinCollector;
			manager.coinDropCounter = stock;
			manager.coinDozerMachine = machine;
			manager.prizeManager = prizeManager;
			manager.initialCoinSpawner = initSpawner;
			manager.powerups = powerups.ToArray();
			manager.gameCamera = gameCamera;
			manager.prizeEffectPrefab = Common.PrizeEffect();
			manager.spawnPoint = prizePoint.transform;
			manager.coinBannerPrefab = coinPanel.coinBannerPrefab;
			manager.bannerParent = (RectTransform)banners.transform;
			manager.minimumHeight = minimumHeight.transform;
			manager.earnPrefab = Prefab(Obj("EarnEffect"));
			manager.earnPrefab.Add<AudioSource>();
			manager.earnPrefab.Add<EarnEffect>();
			manager.earnPrefab.Add<TimedLife>();
			manager.uiCanvas = canvas.transform;
			manager.simultaneousCounter = managerObj.Add<CountdownTimer>(t => t.countdownTime = 2f);
		}

		/// An object with a box collider of the given world position and size.
		static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size, string layer = null)
		{
			var go = Obj(name, parent);
			go.transform.position = position;
			go.Add<BoxCollider>(b => b.size = size);
			if (layer != null)
				go.layer = LayerMask.NameToLayer(layer);
			return go;
		}

		/// A board item prefab: a body with a collider, a mesh whose size its scale gives, and its
		/// item behaviour.
		static GameObject Item<T>(string name, Vector3 size) where T : Component
		{
			var go = Obj(name);
			go.transform.localScale = size;
			go.Add<MeshRenderer>();
			go.Add<BoxCollider>();
			go.Add<Rigidbody>();
			go.Add<T>();
			return Prefab(go);
		}

		/// ItemSpawner's private list of prefabs by key, as its inspector holds it.
		static void SpawnPairs(ItemSpawner spawner, string key, GameObject prefab)
		{
			var pairType = typeof(ItemSpawner).GetNestedType("SpawnPair", BindingFlags.NonPublic);
			var pair = Activator.CreateInstance(pairType, true);
			pairType.GetField("key").SetValue(pair, key);
			pairType.GetField("obj").SetValue(pair, prefab);
			var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(pairType));
			list.Add(pair);
			spawner.Set("items", list);
		}

		/// A pooled particle effect: played when spawned, stopped and removed a second later.
		static Recyclable Particles(string poolKey)
		{
			var go = Obj(poolKey);
			var recyclable = go.Add<Recyclable>(r => r.poolKey = poolKey);
			go.Add<ParticleGroup>(g => g.particles = new[] { Obj("Particles", go).Add<ParticleSystem>() });
			return Prefab(recyclable);
		}

		/// A power-up button: its tap asks the manager to use it; its stock count, its label key
		/// (translated at Start) and a fill image for the cooldown. After the cooldown the icon's
		/// "enable" clip re-enables it.
		static CoinDozerPowerup Powerup(GameObject canvas, CoinDozerManager manager, string name, PowerupType type)
		{
			var button = Button(name + "Button", canvas, null, null);
			var go = button.gameObject;
			go.Add<Cooldown>();
			Animator(go, ("enable", null, "EnablePowerup", 0.5f));
			var quantity = go.Add<Quantity>(q => q.quantityLabel = Text(name + "Count", go));
			var powerup = go.Add<CoinDozerPowerup>(p =>
			{
				p.powerupType = type;
				p.enabledImage = Image(name + "Fill", go);
				p.powerupSource = go.Add<AudioSource>();
				p.pUpText = Text(name + "Label", go, name + "Key");
			});
			powerup.Set("quantity", quantity);
			button.onClick.AddPersistentListener(manager, "UsePowerup", powerup);
			return powerup;
		}
	}
}
