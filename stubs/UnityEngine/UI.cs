// Stands in for the Unity engine's UI, events and event system as plain state: texts, images,
// buttons, sliders and input fields, and UnityEvents with the persistent listeners that a scene's
// bindings are made of (copied and remapped by Instantiate) and the runtime ones.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[Serializable]
		internal class PersistentCall
		{
			public Object target;
			public string method;
			public string argument;
			public Object objectArgument;
		}

		[SerializeField] internal List<PersistentCall> m_Persistent = new List<PersistentCall>();
		[NonSerialized] internal readonly List<Delegate> m_Runtime = new List<Delegate>();

		/// Host: a listener saved with the scene, as the editor's UnityEventTools.AddPersistentListener
		/// makes; a method of a Unity object, by name, with an optional fixed argument (a Unity object
		/// is passed as itself, as the inspector's object argument).
		public void AddPersistentListener(Object target, string method, object argument = null)
		{
			m_Persistent.Add(new PersistentCall { target = target, method = method, objectArgument = argument as Object,
				argument = argument == null || argument is Object ? null : argument.ToString() });
		}

		protected void InvokeAll(object[] args)
		{
			foreach (var p in m_Persistent.ToArray())
			{
				if (p.target == null) continue;
				if (p.objectArgument != null)
				{
					var m = Engine.FindMethod(p.target.GetType(), p.method, 1);
					Call(() => m.Invoke(p.target, new object[] { p.objectArgument }));
				}
				else if (p.argument != null)
				{
					var m = Engine.FindMethod(p.target.GetType(), p.method, 1);
					var type = m.GetParameters()[0].ParameterType;
					object arg = type.IsEnum ? Enum.Parse(type, p.argument) : Convert.ChangeType(p.argument, type, System.Globalization.CultureInfo.InvariantCulture);
					Call(() => m.Invoke(p.target, new[] { arg }));
				}
				else
				{
					var m = Engine.FindMethod(p.target.GetType(), p.method, args.Length);
					Call(() => m.Invoke(p.target, m.GetParameters().Length == 0 ? null : args));
				}
			}
			foreach (var d in m_Runtime.ToArray()) Call(() => d.DynamicInvoke(args));
		}

		static void Call(Action a)
		{
			try { a(); }
			catch (System.Reflection.TargetInvocationException e) { Engine.Report(e.InnerException); }
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { m_Runtime.Add(call); }
		public void RemoveListener(UnityAction call) { m_Runtime.Remove(call); }
		public void Invoke() { InvokeAll(new object[0]); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		/// <summary>
		/// Unlike Unity's UnityEvent&lt;T0&gt;, this has no RemoveListener, so a runtime listener
		/// added here stays for the event's life.
		/// </summary>
		public void AddListener(UnityAction<T0> call) { m_Runtime.Add(call); }
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		/// <summary>
		/// Unlike Unity's UnityEvent&lt;T0, T1&gt;, this has no AddListener or RemoveListener, so
		/// only persistent listeners can be attached.
		/// </summary>
		public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		void OnEnable() { current = this; }
		/// Taps reach the UI through the host's click command, never through touches.
		public bool IsPointerOverGameObject() { return false; }
	}

	public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }

	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : UnityEvent { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		/// <summary>
		/// Nothing in this class runs the entries' callbacks, unlike Unity, where the trigger
		/// invokes them as pointer events reach its object.
		/// </summary>
		public List<Entry> triggers = new List<Entry>();
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		/// <summary>
		/// This does nothing, and Image does not override it, so sizeDelta is left as it is; in
		/// Unity, Image resizes its RectTransform to its sprite's size.
		/// </summary>
		public virtual void SetNativeSize() { }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public int fontSize = 14;
		public TextAnchor alignment;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_Value;
		public float minValue;
		public float maxValue = 1f;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float value
		{
			get { return m_Value; }
			set
			{
				var v = Mathf.Clamp(value, minValue, maxValue);
				if (v == m_Value) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		/// Setting a different text raises onValueChanged, as typing does.
		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? "";
				if (value == m_Text) return;
				m_Text = value;
				m_OnValueChanged.Invoke(value);
			}
		}
	}
}
