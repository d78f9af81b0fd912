/*
 * Plays the crane machine through the Game host with helpers that read its scene. Crane sets the
 * coins and powerup stock before entering, Drop steers and drops the claw with CraneButton
 * presses, and Tappable reads the buttons line of the screen dump. Item takes the first spawned
 * prize or asteroid, Marker reads named scene points, and VectorClose compares positions within
 * 0.05 units. Tests follow a round through its phases and cover the chute's payouts, the spawner's
 * stocking and saving, weighted picks and the powerups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// The crane machine (scene 2), entered from the main menu as the player does.
	public class CraneTests
	{
		/// A new player who took the welcome coins, then has the given coins and powerups, in the
		/// crane machine once its pile has been filled.
		static Game Crane(int coins, params PowerupType[] powerups)
		{
			var g = Game.Started();
			// Coins and stock are set in the main menu, before the machine is entered.
			Grid.coinManager.SetCoin(coins);
			foreach (var p in powerups)
				Grid.powerupManager.AddPowerup(p, 1);
			g.Do("click CraneGameButton", "wait 5");
			return g;
		}

		static CraneMachine Machine { get { return Object.FindObjectOfType<CraneMachine>(); } }
		static CraneSpawner Spawner { get { return Object.FindObjectOfType<CraneSpawner>(); } }
		static Vector3 Arm { get { return GameObject.Find("ClawArm").transform.position; } }
		static Vector3 Marker(string name) { return GameObject.Find(name).transform.position; }
		static GameObject Item(bool prize) { return Spawner.items.First(i => i.GetComponent<CraneItem>().isPrize == prize); }

		/// Moves the claw forward, then right, for a second each, then drops it; 4 s later the
		/// claw is down and closing.
		static string Drop(Game g)
		{
			// The screen is captured right after the drop, before the 4 s wait, so callers see the
			// spend's banner and any warning.
			return g.Do("press CraneButton", "wait 1", "release CraneButton", "press CraneButton", "wait 1", "release CraneButton",
				"press CraneButton", "release CraneButton", "screen", "wait 4");
		}

		static bool Tappable(Game g, string button)
		{
			// Takes the single line starting "buttons:", drops those 8 characters and splits the
			// rest on commas, e.g. "buttons: CraneButton, PowerupMenuButton" yields both names;
			// Single fails the test if there is no such line or several.
			return g.Screen.Split('\n').Single(l => l.StartsWith("buttons:")).Substring(8).Split(',').Select(b => b.Trim()).Contains(button);
		}

		[Fact]
		public void ARoundSpendsFiveCoinsLowersToThePileAndPaysTheGrabbedAsteroid()
		{
			var g = Crane(5);
			var start = Arm;
			var asteroid = Item(false);
			var value = asteroid.GetComponent<CraneItem>().coinValue;

			var shown = Drop(g);

			// The drop spends all five coins.
			Assert.Contains("BannerText: -5", shown);
			Assert.DoesNotContain("Each play costs", shown);
			Assert.Equal(CranePhase.Grab, Machine.CurrentPhase);
			Assert.False(Tappable(g, "CraneButton") || Tappable(g, "PowerupMenuButton"));
			// A second forward and a second right move the claw one unit along x and along z; y is
			// left out of the comparison.
			Assert.Equal(start + new Vector3(1f, 0f, 1f), new Vector3(Arm.x, start.y, Arm.z), new VectorClose());
			// The claw stops half a unit above the top of the item under it, not below its base.
			var under = Spawner.items.Where(i => i.layer == LayerMask.NameToLayer("Prize")).Select(i => i.GetComponent<Collider>().bounds)
				.Where(b => b.min.x <= Arm.x && Arm.x <= b.max.x && b.min.z <= Arm.z && Arm.z <= b.max.z).ToList();
			// E.g. a collider top at 1.2 under the claw gives 1.7, unless the ClawMinHeight marker
			// is higher.
			var height = Mathf.Max(Marker("ClawMinHeight").y, under.Count == 0 ? 0f : under.Max(b => b.max.y) + 0.5f);
			Assert.Equal(height, Arm.y, 3);

			// Grabbing the asteroid pays its coin value onto a balance of 0 and destroys it; a
			// destroyed Unity object compares equal to null.
			g.Do("trigger ClawGrab " + asteroid.name, "wait 3");
			Assert.Equal(value, Grid.coinManager.Coins);
			Assert.True(asteroid == null);
			Assert.DoesNotContain(asteroid, Spawner.items);
			g.Do("wait 3");
			Assert.Equal(CranePhase.Idle, Machine.CurrentPhase);
			// Six seconds after the grab the claw is back exactly at its start, with both buttons
			// usable.
			Assert.Equal(start, Arm);
			Assert.True(Tappable(g, "CraneButton") && Tappable(g, "PowerupMenuButton"));
		}

		[Fact]
		public void AGrabbedPrizeIsCarriedToTheChuteAndJoinsTheCollection()
		{
			var g = Crane(10);
			var prize = Item(true).GetComponent<CraneItem>();
			var key = prize.key;
			Drop(g);

			// Held 5.5 s, the prize has been carried to the ClawDrop marker and the machine is
			// releasing.
			g.Do("trigger ClawGrab " + prize.name, "wait 5.5");
			Assert.Equal(CranePhase.Release, Machine.CurrentPhase);
			Assert.Equal(Marker("ClawDrop"), Arm);
			// Leaving the claw's trigger and entering the collector completes the prize: it is
			// saved and counted, and 10 coins less the 5 play leaves 5.
			var shown = g.Do("trigger ClawGrab " + prize.name + " exit", "trigger PrizeCollector " + prize.name, "screen");

			Assert.Contains("PrizeCollectedText: Prize Collected!", shown);
			Assert.True(AccountManager.Instance.SaveData.HasCollectedPrize(key));
			Assert.Equal(1, AccountManager.Instance.SaveData.GetStat("UC_Prize_Earned"));
			Assert.Equal(5, Grid.coinManager.Coins);
			g.Do("wait 4");
			Assert.Equal(CranePhase.Idle, Machine.CurrentPhase);
			Assert.True(Tappable(g, "CraneButton"));
		}

		[Fact]
		public void TheChutePaysADuplicatePrizeAndAnAsteroidButNotANewPrize()
		{
			var g = Crane(0);
			var key = Item(true).GetComponent<CraneItem>().key;
			var twins = Spawner.items.Where(i => i.GetComponent<CraneItem>().key == key).Take(2).ToList();
			Assert.Equal(2, twins.Count);
			var asteroid = Item(false).GetComponent<CraneItem>();
			int prizes = Spawner.currentPrizes;

			// A prize enters the chute once: it is gone by a second contact.
			g.Do("trigger PrizeCollector " + twins[0].name, "trigger PrizeCollector " + twins[0].name);
			// The first twin is a new prize and pays nothing; the second is a duplicate and pays
			// the reward.
			Assert.Equal(0, Grid.coinManager.Coins);
			g.Do("trigger PrizeCollector " + twins[1].name);
			Assert.Equal(Grid.rewardsManager.duplicatePrizeReward, Grid.coinManager.Coins);
			Assert.Equal(2, AccountManager.Instance.SaveData.GetStat("UC_Prize_Earned"));
			// Each prize taken by the chute lowers currentPrizes by one.
			Assert.Equal(prizes - 2, Spawner.currentPrizes);
			g.Do("trigger PrizeCollector " + asteroid.name);
			// The asteroid adds its coinValue to the duplicate reward already paid.
			Assert.Equal(Grid.rewardsManager.duplicatePrizeReward + asteroid.coinValue, Grid.coinManager.Coins);
			Assert.Equal(1, AccountManager.Instance.SaveData.GetStat("UC_Asteroid"));
		}

		[Fact]
		public void WithFewerThanFiveCoinsTheWarningShowsAndNothingIsSpentOrMoved()
		{
			var g = Crane(4);
			var start = Arm;

			// With 4 coins a press shows the warning; the phase stays Idle and the claw stays put.
			var shown = g.Do("press CraneButton", "wait 1", "release CraneButton", "wait 1", "screen");

			Assert.Contains("modal: NoCoinsWarning", shown);
			Assert.Equal(4, Grid.coinManager.Coins);
			Assert.Equal(CranePhase.Idle, Machine.CurrentPhase);
			Assert.Equal(start, Arm);
		}

		[Fact]
		public void AnEmptyGrabReturnsTheClawWithoutADrop()
		{
			var g = Crane(5);
			Drop(g);
			// With nothing grabbed the claw is heading back 2.6 s later and is Idle within 3 more,
			// paying nothing.
			g.Do("wait 2.6");
			Assert.Equal(CranePhase.ToStart, Machine.CurrentPhase);
			g.Do("wait 3");
			Assert.Equal(CranePhase.Idle, Machine.CurrentPhase);
			Assert.Equal(0, Grid.coinManager.Coins);
		}

		[Fact]
		public void TheMachineStocksItselfAndReopensWithTheItemsItHad()
		{
			var g = Crane(0);
			var data = Spawner.prizeList;
			// The spawner fills to at least maxItemCount, keeps at least prizeRange.x prizes,
			// counts them exactly, and each item's key is in its prize list.
			Assert.True(Spawner.items.Count >= Spawner.maxItemCount);
			Assert.True(Spawner.currentPrizes >= Spawner.prizeRange.x);
			Assert.Equal(Spawner.items.Count(i => i.GetComponent<CraneItem>().isPrize), Spawner.currentPrizes);
			Assert.All(Spawner.items, i => Assert.NotNull(data.PrizeItemForKey(i.GetComponent<CraneItem>().key)));
			// Collected below the minimum (asteroids, which leave the prizes' top-up idle), the
			// machine refills to its item count.
			foreach (var item in Spawner.items.Where(i => !i.GetComponent<CraneItem>().isPrize).Take(Spawner.items.Count - Spawner.minItemCount + 1).ToList())
				g.Do("trigger PrizeCollector " + item.name);
			g.Do("wait 4");
			Assert.True(Spawner.items.Count >= Spawner.maxItemCount);
			// Keys with positions record the pile in order, to compare item by item after
			// reopening from the main menu.
			var had = Spawner.items.Select(i => i.GetComponent<CraneItem>().key + i.transform.position).ToList();

			g.Do("key back", "wait 4", "click CraneGameButton", "wait 3");

			Assert.Equal(had, Spawner.items.Select(i => i.GetComponent<CraneItem>().key + i.transform.position).ToList());
		}

		[Fact]
		public void WeightedPicksGiveEachItemItsChanceAndPrizePicksOnlyPrizes()
		{
			// Chances 3, 1, 0 and 1 total 5, and the prize chances 1, 0 and 1 total 2.
			var data = ScriptableObject.CreateInstance<PrizeItemData>();
			data.itemList = new List<PrizeItem>
			{
				new PrizeItem { key = "A", chance = 3 }, new PrizeItem { key = "B", chance = 1, isPrize = true },
				new PrizeItem { key = "C", chance = 0, isPrize = true }, new PrizeItem { key = "D", chance = 1, isPrize = true },
			};
			data.totalChance = 5;
			data.totalPrizeChance = 2;

			// Over 5000 picks A should come about 3/5 of the time (3000) and D 1/5 (1000); among
			// prizes D comes about half (2500), and C, with chance 0, never.
			var items = Enumerable.Range(0, 5000).Select(i => data.RandomItem().key).ToList();
			var prizes = Enumerable.Range(0, 5000).Select(i => data.RandomPrize().key).ToList();

			Assert.InRange(items.Count(k => k == "A"), 2800, 3200);
			Assert.InRange(items.Count(k => k == "D"), 850, 1150);
			Assert.DoesNotContain("C", items);
			Assert.InRange(prizes.Count(k => k == "D"), 2300, 2700);
			Assert.DoesNotContain("A", prizes);
			Assert.DoesNotContain("C", prizes);
		}

		[Fact]
		public void InstaPrizeTakesOneFromStockAndBeamsTheTappedPrizeToTheChute()
		{
			var g = Crane(0, PowerupType.UC_InstaPrize);
			// Using InstaPrize takes the only stock, shows the hint and locks the crane button.
			var shown = g.Do("click PowerupMenuButton", "wait 0.5", "click InstaPrizeButton", "screen");
			Assert.Equal(0, Grid.powerupManager.GetCount(PowerupType.UC_InstaPrize));
			Assert.Contains("InstaPrizeHint:", shown);
			Assert.False(Tappable(g, "CraneButton"));
			// The prize that the tap's ray meets first.
			var camera = Camera.main;
			// Screen points are rounded to whole pixels, and the first one whose ray meets a
			// CraneItem on the Prize layer within 100 units is chosen.
			var target = Spawner.items.Where(i => i.GetComponent<CraneItem>().isPrize).Select(i => camera.WorldToScreenPoint(i.transform.position))
				.Select(p => new Vector3(Mathf.Round(p.x), Mathf.Round(p.y)))
				.First(p => Physics.Raycast(camera.ScreenPointToRay(p), out var hit, 100f, LayerMask.GetMask("Prize")) && hit.collider.GetComponent<CraneItem>() != null);
			// The same ray is cast again to learn which object the tap reaches first, which can
			// differ from the prize whose centre was projected.
			Physics.Raycast(camera.ScreenPointToRay(target), out var tapped, 100f, LayerMask.GetMask("Prize"));

			g.Do("touch " + target.x + " " + target.y, "wait 4");

			// After 4 s that object sits exactly at the InstaPrizeDropPoint marker and the crane
			// is usable again.
			Assert.Equal(Marker("InstaPrizeDropPoint"), tapped.transform.position);
			Assert.True(Tappable(g, "CraneButton"));
			Assert.DoesNotContain("InstaPrizeHint:", g.Screen);
		}

		[Fact]
		public void BombAndMagnetTakeOneFromStockAndTheBombLocksTheCraneUntilItBlows()
		{
			var g = Crane(0, PowerupType.UC_Magnet, PowerupType.UC_Bomb);

			// The bomb locks the crane, the drawer and the magnet until it blows, within 3.1 s of
			// the click.
			g.Do("click PowerupMenuButton", "wait 0.5", "click BombButton", "wait 1");
			Assert.Equal(0, Grid.powerupManager.GetCount(PowerupType.UC_Bomb));
			Assert.NotNull(Object.FindObjectOfType<Bomb>());
			Assert.False(Tappable(g, "CraneButton") || Tappable(g, "PowerupMenuButton") || Tappable(g, "MagnetButton"));
			g.Do("wait 2.1");
			Assert.Null(Object.FindObjectOfType<Bomb>());
			Assert.True(Tappable(g, "CraneButton") && Tappable(g, "PowerupMenuButton"));

			g.Do("click PowerupMenuButton", "wait 0.5", "click MagnetButton");
			Assert.Equal(0, Grid.powerupManager.GetCount(PowerupType.UC_Magnet));
			// While the magnet is on the crane can be played but the powerup drawer cannot be
			// opened.
			Assert.True(Object.FindObjectOfType<CraneMagnet>().isOn);
			Assert.True(Tappable(g, "CraneButton"));
			Assert.False(Tappable(g, "PowerupMenuButton"));
		}

		[Fact]
		public void WithNoStockAPowerupShowsTheNoPowerupsWarningAndDoesNothing()
		{
			var g = Crane(0);

			var shown = g.Do("click PowerupMenuButton", "wait 0.5", "click BombButton", "wait 1", "screen");

			Assert.Contains("modal: NoPowerupsWarning", shown);
			// The warning's text, found after NoPowerupsText in the dump, names the bomb.
			Assert.Contains("Bomb", shown.Substring(shown.IndexOf("NoPowerupsText")));
			Assert.Equal(0, Grid.powerupManager.GetCount(PowerupType.UC_Bomb));
			Assert.Null(Object.FindObjectOfType<Bomb>());
		}

		[Fact]
		public void TheOpenPowerupDrawerShowsThePowerupsAndLocksTheCraneButton()
		{
			var g = Crane(5);
			// The powerup buttons are tappable only while the drawer is open, and the crane button
			// only while it is closed.
			Assert.False(Tappable(g, "BombButton"));

			g.Do("click PowerupMenuButton", "wait 0.5");
			Assert.True(Tappable(g, "BombButton"));
			Assert.False(Tappable(g, "CraneButton"));
			g.Do("click PowerupMenuButton", "wait 0.5");
			Assert.False(Tappable(g, "BombButton"));
			Assert.True(Tappable(g, "CraneButton"));
		}

		[Fact]
		public void APowerupGainedAfterLeavingTheMachineNoLongerReachesItsButtons()
		{
			var g = Crane(0);
			g.Do("click PowerupMenuButton", "wait 0.5");
			// The button's Quantity is taken while the drawer is open; after leaving, stock added
			// later leaves it at 0.
			var stock = GameObject.Find("BombButton").GetComponent<Quantity>();
			g.Do("key back", "wait 4");

			Grid.powerupManager.AddPowerup(PowerupType.UC_Bomb, 2);

			Assert.Equal(0, stock.quantity);
		}

		class VectorClose : IEqualityComparer<Vector3>
		{
			/// <summary>
			/// Vectors less than 0.05 units apart count as equal.
			/// </summary>
			public bool Equals(Vector3 a, Vector3 b) { return (a - b).magnitude < 0.05f; }
			/// <summary>
			/// A constant hash keeps close vectors from hashing apart; the comparer is only used by
			/// Assert.Equal here.
			/// </summary>
			public int GetHashCode(Vector3 v) { return 0; }
		}
	}
}
