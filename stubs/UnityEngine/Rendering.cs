// Stands in for the Unity engine's camera, rendering, audio, particles and Animator as plain state:
// nothing is drawn or heard. The camera's projection is computed for real; an Animator keeps its
// parameters, and fires the animation events and sets the end poses that the host ties to a
// parameter change, from the states that the host's transitions allow.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		public static Camera main
		{
			get
			{
				foreach (var go in Engine.Objects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						var cam = go.GetComponent<Camera>();
						if (cam != null && cam.enabled) return cam;
					}
				return null;
			}
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }
		Vector2 HalfSize(float depth)
		{
			float h = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * Aspect, h);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			var half = HalfSize(v.z);
			return new Vector3((v.x / half.x + 1f) * 0.5f * Screen.width, (v.y / half.y + 1f) * 0.5f * Screen.height, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var s = WorldToScreenPoint(position);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var half = HalfSize(position.z);
			var v = new Vector3((position.x / Screen.width * 2f - 1f) * half.x, (position.y / Screen.height * 2f - 1f) * half.y, position.z);
			return transform.position + transform.rotation * v;
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			var near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}
	}

	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera;
		public float planeDistance = 100f;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
		readonly HashSet<string> m_Keywords = new HashSet<string>();
		public void SetColor(string propertyName, Color value) { m_Properties[propertyName] = value; }
		public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = { new Material() };
		public Material material { get { return sharedMaterials[0]; } set { sharedMaterials[0] = value; } }
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }

	public sealed class Sprite : Object { }

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public sealed class ParticleSystem : Component
	{
		bool m_Playing;
		public bool isPlaying { get { return m_Playing; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void Emit(int count) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public sealed class DynamicGI
	{
		public static void UpdateMaterials(Renderer renderer) { }
	}

	public sealed class AudioClip : Object
	{
		float m_Length;
		public float length { get { return m_Length; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, m_Length = (float)lengthSamples / frequency };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		float m_Start = -1f;

		public bool isPlaying
		{
			get { return m_Start >= 0f && clip != null && Time.time >= m_Start && (loop || Time.time < m_Start + clip.length); }
		}
		public void Play() { m_Start = Time.time; }
		public void PlayDelayed(float delay) { m_Start = Time.time + delay; }
		public void Stop() { m_Start = -1f; }
	}

	public class Animator : Behaviour
	{
		/// An animation event of the clip that a parameter change starts: when the parameter is set
		/// (a trigger) or changes to the value, the method is called after the delay on the
		/// behaviours of the animator's object.
		[Serializable]
		public class ClipEvent
		{
			public string parameter;
			public string value;
			public string method;
			public float delay;
			public string argument;
		}

		/// The pose that a clip's curves leave a transform in (its local position and scale), set
		/// when the parameter change starts the clip: the stand-in plays no frames in between.
		[Serializable]
		public class ClipPose
		{
			public string parameter;
			public string path;
			public Vector3 localPosition;
			public Vector3 localScale;
		}

		/// A transition of the animator's controller: the parameter plays its clip only from one
		/// state, and leaves the animator in another.
		[Serializable]
		public class Transition
		{
			public string parameter;
			public string from;
			public string to;
		}

		[SerializeField] List<ClipEvent> m_Events = new List<ClipEvent>();
		[SerializeField] List<ClipPose> m_Poses = new List<ClipPose>();
		[SerializeField] List<Transition> m_Transitions = new List<Transition>();
		[SerializeField] string m_State;
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		static readonly List<KeyValuePair<Animator, ClipEvent>> s_Due = new List<KeyValuePair<Animator, ClipEvent>>();
		static readonly Dictionary<KeyValuePair<Animator, ClipEvent>, float> s_At = new Dictionary<KeyValuePair<Animator, ClipEvent>, float>();

		/// Host: ties an animation event to a parameter change, as the scene's clip would.
		public void AddClipEvent(string parameter, object value, string method, float delay, object argument = null)
		{
			m_Events.Add(new ClipEvent { parameter = parameter, value = value == null ? null : value.ToString(), method = method, delay = delay, argument = argument == null ? null : argument.ToString() });
		}

		/// Host: ties the end pose of a clip on the child at path ("" for this object) to a parameter,
		/// as the scene's clip would animate it.
		public void AddClipPose(string parameter, string path, Vector3 localPosition, Vector3 localScale)
		{
			m_Poses.Add(new ClipPose { parameter = parameter, path = path, localPosition = localPosition, localScale = localScale });
		}

		/// Host: the controller's transitions and the state it starts in. A parameter with
		/// transitions plays its clip (and so its events) only from a state it leaves (any state where
		/// from is null); one without plays from any state.
		public void AddTransition(string parameter, string from, string to)
		{
			m_Transitions.Add(new Transition { parameter = parameter, from = from, to = to });
		}
		public void SetState(string state) { m_State = state; }

		public void SetTrigger(string name) { m_Parameters[name] = true; Fire(name, null); }
		public void ResetTrigger(string name) { m_Parameters.Remove(name); }
		public void SetBool(string name, bool value) { Set(name, value); }
		public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out var v) && v is bool b && b; }
		public void SetFloat(string name, float value) { Set(name, value); }

		void Set(string name, object value)
		{
			bool changed = !m_Parameters.TryGetValue(name, out var old) || !old.Equals(value);
			m_Parameters[name] = value;
			if (changed) Fire(name, value.ToString());
		}

		void Fire(string name, string value)
		{
			if (!isActiveAndEnabled) return;
			if (m_Transitions.Exists(t => t.parameter == name))
			{
				var transition = m_Transitions.Find(t => t.parameter == name && (t.from == null || t.from == m_State));
				if (transition == null) return;
				m_State = transition.to;
			}
			else if (!m_Events.Exists(e => e.parameter == name) && !m_Poses.Exists(p => p.parameter == name)) return;
			// The clip started leaves the one playing, whose events not yet reached never fire.
			s_Due.RemoveAll(k => k.Key == this);
			foreach (var p in m_Poses)
			{
				if (p.parameter != name) continue;
				var t = p.path == "" ? transform : transform.Find(p.path);
				t.localPosition = p.localPosition;
				t.localScale = p.localScale;
			}
			foreach (var e in m_Events)
			{
				if (e.parameter != name || (e.value != null && e.value != value)) continue;
				var key = new KeyValuePair<Animator, ClipEvent>(this, e);
				if (!s_Due.Contains(key)) s_Due.Add(key);
				s_At[key] = Time.time + e.delay;
			}
		}

		internal static void Clear() { s_Due.Clear(); s_At.Clear(); }

		internal static void RunEvents()
		{
			foreach (var key in s_Due.ToArray())
			{
				if (Time.time < s_At[key] - 0.0001f) continue;
				s_Due.Remove(key);
				var anim = key.Key;
				if (!anim || !anim.isActiveAndEnabled) continue;
				var e = key.Value;
				if (e.argument == null) Engine.SendToObject(anim.gameObject, e.method);
				else Engine.SendToObject(anim.gameObject, e.method, int.TryParse(e.argument, out int i) ? (object)i : e.argument);
			}
		}
	}
}
