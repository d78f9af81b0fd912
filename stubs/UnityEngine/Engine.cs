// Stands in for the Unity player loop: the live objects, the messages called by name, coroutines,
// Invoke, deferred Destroy, fixed-step time and scene loading. The public members of Engine are the
// few calls that a host program or a test uses to drive it (scene builders, frames, input, contacts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal const int DontDestroyScene = -1, PrefabScene = -2;
		public const float FrameTime = 0.02f;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Component> s_PendingAwake = new List<Component>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> s_Builders = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static readonly List<int> s_Loaded = new List<int>();
		static readonly List<KeyValuePair<int, LoadSceneMode>> s_LoadQueue = new List<KeyValuePair<int, LoadSceneMode>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static int s_Defer, s_BuildScene = int.MinValue;
		internal static int s_ActiveScene;
		internal static int s_Frame;
		internal static float s_Time;

		/// Exceptions thrown by the game's code during messages, coroutines and events; Unity logs them
		/// and goes on, and so does this loop.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		class InvokeCall { public MonoBehaviour owner; public string method; public float at, repeat; }

		internal static int SceneForNewObjects { get { return s_BuildScene != int.MinValue ? s_BuildScene : s_ActiveScene; } }

		internal static IEnumerable<GameObject> Objects()
		{
			return s_Objects.Where(go => !go.m_Destroyed && go.m_Scene != PrefabScene).ToArray();
		}

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		// ---- host API ------------------------------------------------------------------------

		/// Registers the builder that creates scene <paramref name="index"/>'s objects when it loads.
		public static void RegisterScene(int index, string name, Action build)
		{
			s_Builders[index] = new KeyValuePair<string, Action>(name, build);
		}

		/// The scenes loaded now, in load order.
		public static IEnumerable<Scene> LoadedScenes { get { return s_Loaded.Select(i => new Scene(i)).ToArray(); } }

		/// Forgets every object, scene and pending call, so that a new run starts from nothing.
		public static void Reset()
		{
			foreach (var go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (var c in go.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_DestroyQueue.Clear();
			s_PendingAwake.Clear(); s_Loaded.Clear(); s_LoadQueue.Clear(); Exceptions.Clear();
			s_Defer = 0; s_BuildScene = int.MinValue; s_ActiveScene = 0; s_Frame = 0; s_Time = 0f;
			Input.Clear();
			Animator.Clear();
			// Each run draws the same random numbers, whatever earlier runs in the process drew.
			Random.InitState(12345);
		}

		/// Loads the first scene as the player does at start: no OnLevelWasLoaded.
		public static void LoadFirstScene(int index) { Load(index, LoadSceneMode.Single, false); }

		/// Makes a built hierarchy a prefab: outside every scene, never updated, only instantiated.
		public static T MakePrefab<T>(T obj) where T : Object
		{
			var go = obj as GameObject ?? ((Component)(Object)obj).gameObject;
			go.SetScene(PrefabScene);
			return obj;
		}

		/// Runs frames of FrameTime seconds each.
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}
		public static void Run(float seconds) { Step(Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime - 0.001f))); }

		/// Sends a message to every behaviour of every live object, as the player does for
		/// OnApplicationPause and OnApplicationQuit.
		public static void Broadcast(string message, params object[] args)
		{
			foreach (var go in Objects())
				if (go.activeInHierarchy) SendToObject(go, message, args);
		}

		/// A trigger contact between two colliders, sent to both sides as the physics step would.
		public static void Trigger(Collider a, Collider b, string message = "OnTriggerEnter")
		{
			SendContact(a, message, b);
			SendContact(b, message, a);
		}

		/// A collision between two colliders with the given relative speed, sent to both sides.
		public static void Collide(Collider a, Collider b, Vector3 relativeVelocity)
		{
			SendContact(a, "OnCollisionEnter", new Collision(b, relativeVelocity));
			SendContact(b, "OnCollisionEnter", new Collision(a, -relativeVelocity));
		}

		static void SendContact(Collider c, string message, object arg)
		{
			if (c == null || !c.gameObject.activeInHierarchy) return;
			SendToObject(c.gameObject, message, arg);
			var rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) SendToObject(rb.gameObject, message, arg);
		}

		/// Sends a message to every behaviour on one object, as an animation event does.
		public static void SendToObject(GameObject go, string message, params object[] args)
		{
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Awake) Send(mb, message, args);
		}

		// ---- messages --------------------------------------------------------------------------

		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.FullName + ":" + name + ":" + argc;
			lock (s_Methods)
			{
				if (s_Methods.TryGetValue(key, out var cached)) return cached;
				MethodInfo found = null;
				for (var t = type; t != null && found == null && t != typeof(Behaviour); t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
				if (found == null && argc > 0) found = FindMethod(type, name, 0);
				return s_Methods[key] = found;
			}
		}

		internal static object Send(Component target, string name, params object[] args)
		{
			args = args ?? new object[0];
			var m = FindMethod(target.GetType(), name, args.Length);
			if (m == null) return null;
			try
			{
				var result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
				if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine, null);
				return result;
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return null;
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- lifecycle -------------------------------------------------------------------------

		internal sealed class DeferScope : IDisposable
		{
			public void Dispose() { if (--s_Defer == 0) FlushAwake(); }
		}
		internal static IDisposable DeferAwake() { s_Defer++; return new DeferScope(); }

		internal static void ComponentAdded(Component c)
		{
			if (c is Behaviour b) s_PendingAwake.Add(b);
			if (s_Defer == 0) FlushAwake();
		}

		internal static void QueueAwake(GameObject go)
		{
			s_PendingAwake.AddRange(go.GetComponentsInChildren<Behaviour>(true));
		}

		static void FlushAwake()
		{
			while (s_PendingAwake.Count > 0)
			{
				var batch = s_PendingAwake.ToArray();
				s_PendingAwake.Clear();
				foreach (Behaviour b in batch)
				{
					if (b.m_Destroyed || b.m_Awake || b.gameObject.IsPrefab) continue;
					if (b.gameObject.activeInHierarchy) Wake(b);
				}
			}
		}

		static void Wake(Behaviour b)
		{
			b.m_Awake = true;
			Send(b, "Awake");
			if (b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			if (go.IsPrefab) return;
			if (s_Defer > 0)
			{
				foreach (var b in go.GetComponentsInChildren<Behaviour>()) s_PendingAwake.Add(b);
				return;
			}
			foreach (var b in go.GetComponentsInChildren<Behaviour>())
			{
				if (b.m_Destroyed || !b.gameObject.activeInHierarchy) continue;
				if (!b.m_Awake) Wake(b);
				else if (b.m_Enabled) Send(b, "OnEnable");
			}
		}

		internal static void Deactivate(GameObject go)
		{
			if (go.IsPrefab) return;
			foreach (var b in go.GetComponentsInChildren<Behaviour>())
			{
				if (b is MonoBehaviour mb) StopCoroutines(mb, c => true);
				if (b.m_Awake && b.m_Enabled && !b.m_Destroyed) Send(b, "OnDisable");
			}
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (wasActive && !now) Deactivate(go);
			else if (!wasActive && now) Activate(go);
		}

		internal static void QueueDestroy(Object obj, float delay) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, s_Time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				foreach (var child in go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray())
				{
					foreach (var c in child.m_Components.ToArray())
						if (c is Behaviour b && b.m_Awake) Send(b, "OnDestroy");
					foreach (var c in child.m_Components) c.m_Destroyed = true;
					child.m_Destroyed = true;
				}
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				s_Objects.RemoveAll(o => o.m_Destroyed);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is Behaviour b && b.m_Awake)
				{
					if (b.m_Enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
					if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
					Send(b, "OnDestroy");
				}
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		// ---- coroutines and Invoke -------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { m_Owner = owner, m_Name = name };
			if (routine == null || !owner.gameObject.activeInHierarchy)
			{
				co.m_Done = true;
				if (routine != null) Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return co;
			}
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				var e = co.m_Stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Report(ex); co.m_Done = true; return; }
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) co.m_Done = true;
					continue;
				}
				var cur = e.Current;
				if (cur is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = cur;
				co.m_WaitFrame = s_Frame;
				if (cur is WaitForSeconds ws) co.m_ResumeAt = s_Time + ws.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool fixedPhase)
		{
			var w = co.m_Wait;
			if (w is WaitForFixedUpdate) return fixedPhase;
			if (fixedPhase) return false;
			if (w is WaitForSeconds) return s_Time >= co.m_ResumeAt - 0.0001f;
			if (w is Coroutine other) return other.m_Done;
			return co.m_WaitFrame < s_Frame;
		}

		static void RunCoroutines(bool fixedPhase)
		{
			foreach (var co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
				if (Ready(co, fixedPhase)) Advance(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in s_Coroutines)
				if (co.m_Owner == (object)owner && which(co)) co.m_Done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeCall { owner = owner, method = method, at = s_Time + time, repeat = repeat });
		}

		static void RunInvokes()
		{
			foreach (var call in s_Invokes.ToArray())
			{
				if (call.owner.m_Destroyed) { s_Invokes.Remove(call); continue; }
				if (s_Time < call.at - 0.0001f) continue;
				if (call.repeat > 0f) call.at += call.repeat; else s_Invokes.Remove(call);
				Send(call.owner, call.method);
			}
		}

		// ---- the frame -------------------------------------------------------------------------

		static IEnumerable<MonoBehaviour> Running()
		{
			foreach (var go in Objects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.m_Components.ToArray())
					if (c is MonoBehaviour mb && mb.m_Awake && mb.m_Enabled && !mb.m_Destroyed) yield return mb;
			}
		}

		static void Frame()
		{
			s_Frame++;
			s_Time += FrameTime;
			foreach (var mb in Running().ToArray())
				if (!mb.m_Started && !mb.m_Destroyed && mb.m_Enabled) { mb.m_Started = true; Send(mb, "Start"); }
			// Each frame runs exactly one FixedUpdate pass and one fixed coroutine phase, because
			// the fixed step and the frame time are both FrameTime, whereas Unity can run zero or
			// several fixed steps in one frame.
			foreach (var mb in Running().ToArray()) if (mb.m_Started) Send(mb, "FixedUpdate");
			// No physics step runs in this loop, so OnTrigger and OnCollision messages arrive only
			// through Trigger and Collide, unlike Unity, which sends them after its own physics
			// simulation.
			RunCoroutines(true);
			Input.SendMouseEvents();
			foreach (var mb in Running().ToArray()) if (mb.m_Started && !mb.m_Destroyed) Send(mb, "Update");
			// No LateUpdate message is ever sent in this frame, while Unity calls LateUpdate after
			// Update each frame.
			RunCoroutines(false);
			RunInvokes();
			Animator.RunEvents();
			Input.EndFrame();
			foreach (var d in s_DestroyQueue.ToArray())
				if (s_Time >= d.Value - 0.0001f) { s_DestroyQueue.Remove(d); DestroyNow(d.Key); }
			var loads = s_LoadQueue.ToArray();
			s_LoadQueue.Clear();
			foreach (var l in loads) Load(l.Key, l.Value, true);
		}

		// ---- scenes ----------------------------------------------------------------------------

		internal static string SceneName(int index)
		{
			if (index == DontDestroyScene) return "DontDestroyOnLoad";
			return s_Builders.TryGetValue(index, out var b) ? b.Key : "";
		}

		internal static void QueueLoad(int index, LoadSceneMode mode)
		{
			s_LoadQueue.Add(new KeyValuePair<int, LoadSceneMode>(index, mode));
		}

		static void Load(int index, LoadSceneMode mode, bool notify)
		{
			if (!s_Builders.TryGetValue(index, out var builder))
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (var go in Objects().Where(o => o.m_Scene != DontDestroyScene && o.transform.parent == null).ToArray())
					DestroyNow(go);
				s_Loaded.Clear();
				s_ActiveScene = index;
			}
			s_Loaded.Remove(index);
			s_Loaded.Add(index);
			s_BuildScene = index;
			using (DeferAwake())
			{
				try { builder.Value(); }
				finally { s_BuildScene = int.MinValue; }
			}
			if (notify && mode == LoadSceneMode.Single) Broadcast("OnLevelWasLoaded", index);
		}

		internal static bool Unload(int index)
		{
			if (!s_Loaded.Remove(index)) return false;
			foreach (var go in Objects().Where(o => o.m_Scene == index && o.transform.parent == null).ToArray())
				DestroyNow(go);
			return true;
		}
	}
}
