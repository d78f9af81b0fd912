// Stands in for the Unity engine's input: the touches, mouse and keys that the host sets for a frame,
// and the OnMouse* messages sent to the collider under the mouse.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
		static Vector3 s_Mouse;
		static GameObject s_MouseDownOn;

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Vector3 mousePosition { get { return s_Mouse; } }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

		/// Host: one finger's touch for the next frame; it also moves the mouse (Began presses the
		/// button, Ended releases it), as a phone's player does.
		public static void SetTouch(TouchPhase phase, Vector2 position)
		{
			s_Touches = new[] { new Touch { fingerId = 0, position = position, phase = phase } };
			s_Mouse = position;
		}

		/// Host: a key released in the next frame.
		public static void SetKeyUp(KeyCode key) { s_KeysUp.Add(key); }

		internal static void Clear() { s_Touches = new Touch[0]; s_KeysUp.Clear(); s_MouseDownOn = null; }

		internal static void EndFrame()
		{
			s_Touches = new Touch[0];
			s_KeysUp.Clear();
		}

		internal static void SendMouseEvents()
		{
			if (s_Touches.Length == 0) return;
			var phase = s_Touches[0].phase;
			if (phase == TouchPhase.Began)
			{
				s_MouseDownOn = null;
				var cam = Camera.main;
				if (cam != null && !EventSystem.current.IsPointerOverGameObject() &&
					Physics.Raycast(cam.ScreenPointToRay(s_Mouse), out RaycastHit hit, Mathf.Infinity, Physics.DefaultRaycastLayers))
					s_MouseDownOn = hit.collider.gameObject;
				if (s_MouseDownOn != null) Engine.SendToObject(s_MouseDownOn, "OnMouseDown");
			}
			else if (s_MouseDownOn != null && (phase == TouchPhase.Moved || phase == TouchPhase.Stationary))
				Engine.SendToObject(s_MouseDownOn, "OnMouseDrag");
			else if (s_MouseDownOn != null && phase == TouchPhase.Ended)
			{
				var target = s_MouseDownOn;
				s_MouseDownOn = null;
				if (target == null) return;
				Engine.SendToObject(target, "OnMouseUp");
				var cam = Camera.main;
				if (cam != null && Physics.Raycast(cam.ScreenPointToRay(s_Mouse), out RaycastHit hit, Mathf.Infinity, Physics.DefaultRaycastLayers) &&
					hit.collider.gameObject == target)
					Engine.SendToObject(target, "OnMouseUpAsButton");
			}
		}
	}
}
