// One run of the game: the scenes are registered and scene 0 loaded, and each typed command does
// what the player's finger, the back key or the passing of time would do.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public class Session
	{
		/// <summary>
		/// Every command's reply goes here, and Start also routes the game's Debug output to it.
		/// </summary>
		readonly TextWriter _out;
		/// <summary>
		/// Static, so it outlives one Session: it is false only until the first ResetGrid call in
		/// the process.
		/// </summary>
		static bool _gridReady;

		/// <summary>
		/// Set only by the quit command, after OnApplicationQuit has been broadcast.
		/// </summary>
		public bool Quit { get; private set; }

		public Session(TextWriter output)
		{
			_out = output;
		}

		/// Starts the game as the player does, on a device set to US English: a fresh engine, the
		/// scenes registered, scene 0 loaded.
		public void Start()
		{
			// Both the current and the default thread culture are set, so that the game formats
			// numbers and text as on a US English device.
			CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
			Debug.Output = _out.WriteLine;
			Engine.Reset();
			Vungle.Reset();
			Social.Active = null;
			Scenes.Register();
			Engine.LoadFirstScene(0);
		}

		/// Grid resolves its managers once, in its static constructor, by type name on `_holder`; a
		/// new run in the same process looks them up again over the new preload scene, as Unity's
		/// reload of the scripts would.
		internal static void ResetGrid()
		{
			// The first call only sets the flag, because Grid's static constructor has just
			// resolved against the current holder. Each later call sets every public static field
			// of Grid to the holder's component named after the field's type, for example a
			// CoinManager field gets holder.GetComponent("CoinManager").
			if (_gridReady)
			{
				var holder = GameObject.Find("_holder");
				foreach (var f in typeof(Grid).GetFields(BindingFlags.Static | BindingFlags.Public))
					f.SetValue(null, holder.GetComponent(f.FieldType.Name));
			}
			_gridReady = true;
		}

		public void Run(string line)
		{
			// A null separator splits on any whitespace and empty entries are dropped, so "  click
			// Shop " gives ["click", "Shop"]. Blank lines and lines starting with # do nothing.
			var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return;
			try
			{
				Do(words[0], words.Skip(1).ToArray());
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				// Only these errors become a "?" reply: a missing argument indexes past a, a bad
				// number fails to parse, and Find or an unknown command throws ArgumentException.
				// Any other exception reaches the caller.
				_out.WriteLine("? " + line + ": " + e.Message + " (help lists the commands)");
			}
		}

		void Do(string command, string[] a)
		{
			switch (command)
			{
				case "help":
					_out.WriteLine(Help);
					break;
				case "screen":
					_out.Write(Screen());
					break;
				case "click":
					Click(Find(a[0]));
					break;
				case "press":
				case "release":
					Hold(Find(a[0]), command == "press" ? EventTriggerType.PointerDown : EventTriggerType.PointerUp);
					break;
				case "touch":
					// A tap is a swipe of zero length and zero seconds: Began, one step, no Moved
					// steps since frames is ceil(0) = 0, then Ended and one step.
					Swipe(Num(a[0]), Num(a[1]), Num(a[0]), Num(a[1]), 0f);
					_out.WriteLine("touched " + a[0] + " " + a[1]);
					break;
				case "swipe":
					Swipe(Num(a[0]), Num(a[1]), Num(a[2]), Num(a[3]), a.Length > 4 ? Num(a[4]) : 0.2f);
					_out.WriteLine("swiped " + string.Join(" ", a));
					break;
				case "type":
					var field = Find(a[0]).GetComponent<InputField>();
					// The words after the object name are joined with single spaces, so runs of
					// spaces in the typed line collapse to one.
					field.text = string.Join(" ", a.Skip(1));
					_out.WriteLine("typed '" + field.text + "' into " + a[0]);
					break;
				case "trigger":
					// Only a third word of exactly "exit" sends OnTriggerExit. The step afterwards
					// lets the game react before the reply.
					Engine.Trigger(Find(a[0]).GetComponent<Collider>(), Find(a[1]).GetComponent<Collider>(), a.Length > 2 && a[2] == "exit" ? "OnTriggerExit" : "OnTriggerEnter");
					Engine.Step();
					_out.WriteLine("contact " + a[0] + " with " + a[1]);
					break;
				case "collide":
					var speed = a.Length > 2 ? Num(a[2]) : 1f;
					// The relative velocity always points straight down, scaled by the optional
					// speed (1 when it is omitted).
					Engine.Collide(Find(a[0]).GetComponent<Collider>(), Find(a[1]).GetComponent<Collider>(), Vector3.down * speed);
					Engine.Step();
					_out.WriteLine("collision " + a[0] + " with " + a[1] + " at " + speed);
					break;
				case "key":
					if (a[0] != "back")
						throw new ArgumentException("only the back key is there");
					Input.SetKeyUp(KeyCode.Escape);
					Engine.Step();
					_out.WriteLine("back key");
					break;
				case "wait":
					Engine.Run(Num(a[0]));
					_out.WriteLine("waited " + a[0] + " s");
					break;
				case "pause":
				case "resume":
					Engine.Broadcast("OnApplicationPause", command == "pause");
					_out.WriteLine(command == "pause" ? "app paused" : "app resumed");
					break;
				case "quit":
					Engine.Broadcast("OnApplicationQuit");
					Quit = true;
					_out.WriteLine("app quit");
					break;
				default:
					throw new ArgumentException("unknown command");
			}
		}

		const string Help = @"commands:
  screen                          what the player sees: scenes, the modal, texts and buttons
  click <object>                  tap a button (only when active and interactable)
  press <object> / release <object>  hold and let go of a hold button
  touch <x> <y>                   tap the screen at a pixel (720 x 1280, origin bottom left)
  swipe <x1> <y1> <x2> <y2> [s]   drag a finger across the screen
  type <object> <text>            type into an input field
  trigger <object> <other> [exit] two objects touch (the physics contact)
  collide <object> <other> [speed]  two objects hit each other
  key back                        the Android back key
  wait <seconds>                  let time pass
  pause / resume / quit           the app goes to the background, comes back, is closed
Objects are named as in 'screen'; 'Parent/Child' picks one of several of the same name.";

		static float Num(string s)
		{
			// The invariant culture makes "0.5" parse the same whatever culture Start has set.
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		static GameObject Find(string name)
		{
			// GameObject.Find sees only active objects and accepts a "Parent/Child" path.
			var go = GameObject.Find(name);
			if (go == null)
				throw new ArgumentException("no active object '" + name + "'");
			return go;
		}

		void Click(GameObject go)
		{
			var button = go.GetComponent<Button>();
			// Mirrors the buttons line of Screen: a button is tapped only when it is enabled,
			// interactable and visible. Its onClick is invoked directly.
			if (button == null || !button.enabled || !button.interactable || !Visible(go))
			{
				_out.WriteLine(go.name + " is not a button that can be tapped now");
				return;
			}
			_out.WriteLine("clicked " + go.name);
			button.onClick.Invoke();
		}

		void Hold(GameObject go, EventTriggerType type)
		{
			var trigger = go.GetComponent<EventTrigger>();
			var button = go.GetComponent<Button>();
			// An EventTrigger is required, a Button is optional but must be interactable when
			// present, and every trigger entry whose eventID matches is invoked in list order.
			if (trigger == null || (button != null && !button.interactable) || !Visible(go))
			{
				_out.WriteLine(go.name + " cannot be held now");
				return;
			}
			_out.WriteLine((type == EventTriggerType.PointerDown ? "pressed " : "released ") + go.name);
			foreach (var entry in trigger.triggers.Where(t => t.eventID == type))
				entry.callback.Invoke();
		}

		static void Swipe(float x1, float y1, float x2, float y2, float seconds)
		{
			Input.SetTouch(TouchPhase.Began, new Vector2(x1, y1));
			Engine.Step();
			// For example, 0.25 s with a 0.1 s frame gives ceil(2.5) = 3 Moved steps, at fractions
			// 1/3, 2/3 and 1 of the way.
			int frames = Mathf.CeilToInt(seconds / Engine.FrameTime);
			for (int i = 1; i <= frames; i++)
			{
				// At i = frames the fraction is 1, so the last Moved position is exactly the end
				// point.
				Input.SetTouch(TouchPhase.Moved, (Vector2)Vector3.Lerp(new Vector2(x1, y1), new Vector2(x2, y2), (float)i / frames));
				Engine.Step();
			}
			Input.SetTouch(TouchPhase.Ended, new Vector2(x2, y2));
			Engine.Step();
		}

		static bool Visible(GameObject go)
		{
			// An object counts as hidden when it is inactive in the hierarchy or its world scale
			// is zero on x or y.
			if (!go.activeInHierarchy)
				return false;
			var s = go.transform.lossyScale;
			return s.x != 0f && s.y != 0f;
		}

		/// What the player would see: the loaded scenes, the modal shown, the visible texts and the
		/// buttons that can be tapped.
		public string Screen()
		{
			var w = new StringWriter();
			w.WriteLine("scenes: " + string.Join(", ", Engine.LoadedScenes.Select(s => s.buildIndex + " " + s.name)));
			var manager = UnityEngine.Object.FindObjectOfType<ModalManager>();
			// The private modalGroups queue is read by reflection, and its head is reported as the
			// modal on screen; without a ModalManager the line says none.
			var queue = manager == null ? null : typeof(ModalManager).GetField("modalGroups", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager) as System.Collections.Generic.Queue<ModalGroup>;
			w.WriteLine("modal: " + (queue != null && queue.Count > 0 ? queue.Peek().groupType.ToString() : "none"));
			w.WriteLine("texts:");
			// A text is listed only when it is enabled, not blank after trimming, and visible;
			// line breaks are shown as " / ".
			foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
				if (text.enabled && text.text.Trim() != "" && Visible(text.gameObject))
					w.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " / "));
			w.WriteLine("buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>()
				.Where(b => b.enabled && b.interactable && Visible(b.gameObject)).Select(b => b.name)));
			return w.ToString();
		}
	}
}
